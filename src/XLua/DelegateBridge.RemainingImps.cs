/*
 * Each method forwards one C# call into the Lua function this bridge holds, converting the
 * arguments on the way in and the results on the way out. Every method runs the same sequence
 * under luaEnv.luaEnvLock. pcall_prepare returns a base index, the arguments are pushed in
 * parameter order, and PCall runs the function with the argument and result counts. Results are
 * then read from base + 1 upward, and lua_settop(base - 1) trims the stack. All methods share one
 * Lua state (luaEnv.rawL), its translator, and the errorFuncRef and luaReference fields, so the
 * lock keeps calls from different threads from interleaving pushes and reads on that stack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua
{
    public partial class DelegateBridge : DelegateBridgeBase
    {
        /// <summary>
        /// Zero arguments and no result: nothing is pushed between prepare and the call, and PCall
        /// is given 0 and 0.
        /// </summary>
        public void __Gen_Delegate_Imp2()
        {
            // The lock is taken before rawL is read and is released even if PCall throws, because
            // a C# lock statement releases in a finally.
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                // pcall_prepare is given errorFuncRef and luaReference; the index it returns is
                // passed to PCall and anchors every later read and the final trim in these
                // methods.
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                PCall(_L, 0, 0, oldTop);
                // Setting the top to oldTop - 1 removes the slot at oldTop and everything the call
                // left above it, so the stack ends one below that index.
                LuaAPI.lua_settop(_L, oldTop - 1);
            }
        }

        /// <summary>
        /// Two arguments and no result. Both go through PushAny, which chooses the Lua
        /// representation from the runtime value, and the 2 given to PCall matches the two pushes.
        /// </summary>
        public void __Gen_Delegate_Imp17(object p0, object p1)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.PushAny(_L, p0);
                translator.PushAny(_L, p1);
                PCall(_L, 2, 0, oldTop);
                LuaAPI.lua_settop(_L, oldTop - 1);
            }
        }

        /// <summary>
        /// Three arguments and no result. Lua receives them in push order, so p0 is the function's
        /// first parameter and p2 its third; reordering the PushAny calls reorders the Lua
        /// parameters.
        /// </summary>
        public void __Gen_Delegate_Imp19(object p0, object p1, object p2)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.PushAny(_L, p0);
                translator.PushAny(_L, p1);
                translator.PushAny(_L, p2);
                PCall(_L, 3, 0, oldTop);
                LuaAPI.lua_settop(_L, oldTop - 1);
            }
        }

        /// <summary>
        /// One-argument form of the no-result pattern: one PushAny, then PCall with 1 argument and
        /// 0 results, then the trim.
        /// </summary>
        public void __Gen_Delegate_Imp21(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.PushAny(_L, p0);
                PCall(_L, 1, 0, oldTop);
                LuaAPI.lua_settop(_L, oldTop - 1);
            }
        }

        /// <summary>
        /// Predicate call with one argument and one requested result. lua_toboolean applies Lua
        /// truthiness, so only nil and false give false; a Lua function returning 0 or an empty
        /// string yields true here.
        /// </summary>
        public bool __Gen_Delegate_Imp22(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.PushAny(_L, p0);
                PCall(_L, 1, 1, oldTop);
                // The result must be read before lua_settop, because trimming to oldTop - 1
                // discards the slot at oldTop + 1 that holds it.
                bool __gen_ret = LuaAPI.lua_toboolean(_L, oldTop + 1);
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
            }
        }

        /// <summary>
        /// Four arguments, all pushed with PushAny in parameter order, with PCall told 4 arguments
        /// and 0 results.
        /// </summary>
        public void __Gen_Delegate_Imp25(object p0, object p1, object p2, object p3)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.PushAny(_L, p0);
                translator.PushAny(_L, p1);
                translator.PushAny(_L, p2);
                translator.PushAny(_L, p3);
                PCall(_L, 4, 0, oldTop);
                LuaAPI.lua_settop(_L, oldTop - 1);
            }
        }

        /// <summary>
        /// Float in, string out. lua_pushnumber widens p0 to a Lua number, so 0.5f arrives as
        /// exactly 0.5. lua_tostring also accepts a numeric result and turns it into its text form.
        /// </summary>
        public string __Gen_Delegate_Imp32(float p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                LuaAPI.lua_pushnumber(_L, p0);
                PCall(_L, 1, 1, oldTop);
                string __gen_ret = LuaAPI.lua_tostring(_L, oldTop + 1);
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
            }
        }

        /// <summary>
        /// TankRarity in, Color32 out. The argument goes through the translator's typed Push rather
        /// than PushAny, and the struct result is filled from oldTop + 1 through the out overload
        /// of translator.Get.
        /// </summary>
        public Color32 __Gen_Delegate_Imp33(TankRarity p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.Push(_L, p0);
                PCall(_L, 1, 1, oldTop);
                // The out variable is declared and filled on one line; it is returned only after
                // the trim, and the trim does not affect the copied struct value.
                Color32 __gen_ret;translator.Get(_L, oldTop + 1, out __gen_ret);
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
            }
        }

        /// <summary>
        /// TankType in, string out: the typed Push sends the argument, one result is requested, and
        /// it is read as text from oldTop + 1.
        /// </summary>
        public string __Gen_Delegate_Imp34(TankType p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.Push(_L, p0);
                PCall(_L, 1, 1, oldTop);
                string __gen_ret = LuaAPI.lua_tostring(_L, oldTop + 1);
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
            }
        }

        /// <summary>
        /// int in, Color out. xlua_pushinteger sends p0 as a Lua integer directly, without the
        /// translator, and the Color comes back through translator.Get's out overload.
        /// </summary>
        public Color __Gen_Delegate_Imp35(int p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                LuaAPI.xlua_pushinteger(_L, p0);
                PCall(_L, 1, 1, oldTop);
                Color __gen_ret;translator.Get(_L, oldTop + 1, out __gen_ret);
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
            }
        }

        /// <summary>
        /// Any object in, string out. Whatever PushAny produces for p0 is the function's only
        /// argument, and the single result at oldTop + 1 is returned as text.
        /// </summary>
        public string __Gen_Delegate_Imp36(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.PushAny(_L, p0);
                PCall(_L, 1, 1, oldTop);
                string __gen_ret = LuaAPI.lua_tostring(_L, oldTop + 1);
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
            }
        }

        /// <summary>
        /// AvatarType in, string out, with the argument pushed by the typed translator.Push and one
        /// result requested from PCall.
        /// </summary>
        public string __Gen_Delegate_Imp37(AvatarType p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.Push(_L, p0);
                PCall(_L, 1, 1, oldTop);
                string __gen_ret = LuaAPI.lua_tostring(_L, oldTop + 1);
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
            }
        }

        /// <summary>
        /// TerrainName in, string out, following the same typed-Push, one-result, read-then-trim
        /// steps as the other enum-style callers here.
        /// </summary>
        public string __Gen_Delegate_Imp38(TerrainName p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.Push(_L, p0);
                PCall(_L, 1, 1, oldTop);
                string __gen_ret = LuaAPI.lua_tostring(_L, oldTop + 1);
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
            }
        }

        /// <summary>
        /// int in, string out. For p0 = 3 the Lua function is called with the integer 3, and its
        /// first result becomes the returned string.
        /// </summary>
        public string __Gen_Delegate_Imp39(int p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                LuaAPI.xlua_pushinteger(_L, p0);
                PCall(_L, 1, 1, oldTop);
                string __gen_ret = LuaAPI.lua_tostring(_L, oldTop + 1);
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
            }
        }

        /// <summary>
        /// TankRarity in, string out. The argument type is shared with the Color32 and Color
        /// callers, but this one reads the result as text.
        /// </summary>
        public string __Gen_Delegate_Imp40(TankRarity p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.Push(_L, p0);
                PCall(_L, 1, 1, oldTop);
                string __gen_ret = LuaAPI.lua_tostring(_L, oldTop + 1);
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
            }
        }

        /// <summary>
        /// CostType in, string out, pushed with the typed Push overload and read with lua_tostring
        /// before the stack is trimmed.
        /// </summary>
        public string __Gen_Delegate_Imp41(CostType p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.Push(_L, p0);
                PCall(_L, 1, 1, oldTop);
                string __gen_ret = LuaAPI.lua_tostring(_L, oldTop + 1);
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
            }
        }

        /// <summary>
        /// Mixed argument kinds. p0 goes through PushAny and p1 through xlua_pushinteger, so Lua
        /// sees (p0, p1) in that order, and PCall is given 2 arguments and 1 result.
        /// </summary>
        public string __Gen_Delegate_Imp42(object p0, int p1)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.PushAny(_L, p0);
                LuaAPI.xlua_pushinteger(_L, p1);
                PCall(_L, 2, 1, oldTop);
                string __gen_ret = LuaAPI.lua_tostring(_L, oldTop + 1);
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
            }
        }

        /// <summary>
        /// UIDataUtils.BubbleCorner in, Vector3 out. The argument uses the typed Push, and the
        /// Vector3 result is filled through translator.Get's out overload from oldTop + 1.
        /// </summary>
        public Vector3 __Gen_Delegate_Imp43(UIDataUtils.BubbleCorner p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.Push(_L, p0);
                PCall(_L, 1, 1, oldTop);
                Vector3 __gen_ret;translator.Get(_L, oldTop + 1, out __gen_ret);
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
            }
        }

        /// <summary>
        /// Two integers and then an object are pushed as three arguments, and one result is
        /// requested.
        /// </summary>
        public SignInData __Gen_Delegate_Imp44(int p0, int p1, object p2)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                LuaAPI.xlua_pushinteger(_L, p0);
                LuaAPI.xlua_pushinteger(_L, p1);
                translator.PushAny(_L, p2);
                PCall(_L, 3, 1, oldTop);
                // The explicit cast throws InvalidCastException if GetObject returns a non-null
                // object of another type. The lock is still released on that path.
                SignInData __gen_ret = (SignInData)translator.GetObject(_L, oldTop + 1, typeof(SignInData));
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
            }
        }

        /// <summary>
        /// Two results through out parameters. PCall is asked for 2 results: the first, at oldTop +
        /// 1, is read as a string into p1, and the second, at oldTop + 2, is converted into p2 by
        /// translator.Get.
        /// </summary>
        public void __Gen_Delegate_Imp45(object p0, out string p1, out Color p2)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.PushAny(_L, p0);
                PCall(_L, 1, 2, oldTop);
                // Both outs are assigned on every normal return, as C# requires, and both reads
                // happen before the trim removes their slots.
                p1 = LuaAPI.lua_tostring(_L, oldTop + 1);
                translator.Get(_L, oldTop + 2, out p2);
                LuaAPI.lua_settop(_L, oldTop - 1);
            }
        }

        /// <summary>
        /// Any object in, Color out. This is the object-argument counterpart of the TankRarity and
        /// int callers that also return Color.
        /// </summary>
        public Color __Gen_Delegate_Imp46(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.PushAny(_L, p0);
                PCall(_L, 1, 1, oldTop);
                Color __gen_ret;translator.Get(_L, oldTop + 1, out __gen_ret);
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
            }
        }

        /// <summary>
        /// TankAttrType in, string out, with the argument sent by the typed Push and the single
        /// result converted by lua_tostring.
        /// </summary>
        public string __Gen_Delegate_Imp47(TankAttrType p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.Push(_L, p0);
                PCall(_L, 1, 1, oldTop);
                string __gen_ret = LuaAPI.lua_tostring(_L, oldTop + 1);
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
            }
        }

        /// <summary>
        /// No arguments and one result. PCall runs the function with nothing pushed, and the
        /// returned string is taken from oldTop + 1.
        /// </summary>
        public string __Gen_Delegate_Imp48()
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                PCall(_L, 0, 1, oldTop);
                string __gen_ret = LuaAPI.lua_tostring(_L, oldTop + 1);
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
            }
        }

        /// <summary>
        /// TankRarity in, Color out. It differs from the Color32 caller only in which
        /// translator.Get overload fills the result.
        /// </summary>
        public Color __Gen_Delegate_Imp49(TankRarity p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.Push(_L, p0);
                PCall(_L, 1, 1, oldTop);
                Color __gen_ret;translator.Get(_L, oldTop + 1, out __gen_ret);
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
            }
        }

        /// <summary>
        /// bool in, string out. lua_pushboolean sends p0 as a Lua boolean, so false reaches the
        /// function as false rather than nil.
        /// </summary>
        public string __Gen_Delegate_Imp50(bool p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                LuaAPI.lua_pushboolean(_L, p0);
                PCall(_L, 1, 1, oldTop);
                string __gen_ret = LuaAPI.lua_tostring(_L, oldTop + 1);
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
            }
        }

        /// <summary>
        /// Three arguments of three kinds: TankType and TankSubassemblyType by typed Push, then the
        /// int by xlua_pushinteger. PCall is given 3 arguments and asked for one string result.
        /// </summary>
        public string __Gen_Delegate_Imp51(TankType p0, TankSubassemblyType p1, int p2)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.Push(_L, p0);
                translator.Push(_L, p1);
                LuaAPI.xlua_pushinteger(_L, p2);
                PCall(_L, 3, 1, oldTop);
                string __gen_ret = LuaAPI.lua_tostring(_L, oldTop + 1);
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
            }
        }

        /// <summary>
        /// TankSubassemblyType in, string out, the one-argument companion of the three-argument
        /// caller above, with the same push and read steps.
        /// </summary>
        public string __Gen_Delegate_Imp52(TankSubassemblyType p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.Push(_L, p0);
                PCall(_L, 1, 1, oldTop);
                string __gen_ret = LuaAPI.lua_tostring(_L, oldTop + 1);
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
            }
        }

        /// <summary>
        /// Two integers in, string out. For (2, 5) the function receives 2 and then 5, and its
        /// first result is returned as text.
        /// </summary>
        public string __Gen_Delegate_Imp53(int p0, int p1)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                LuaAPI.xlua_pushinteger(_L, p0);
                LuaAPI.xlua_pushinteger(_L, p1);
                PCall(_L, 2, 1, oldTop);
                string __gen_ret = LuaAPI.lua_tostring(_L, oldTop + 1);
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
            }
        }

        /// <summary>
        /// An object and a DailyGiftType in, string out. The object uses PushAny and the second
        /// argument the typed Push, so the Lua parameters follow that order.
        /// </summary>
        public string __Gen_Delegate_Imp54(object p0, DailyGiftType p1)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.PushAny(_L, p0);
                translator.Push(_L, p1);
                PCall(_L, 2, 1, oldTop);
                string __gen_ret = LuaAPI.lua_tostring(_L, oldTop + 1);
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
            }
        }

        /// <summary>
        /// int in, List&lt;string&gt; out. The result at oldTop + 1 is converted by GetObject with
        /// typeof(List&lt;string&gt;) and cast; a null from GetObject passes through the cast as
        /// null.
        /// </summary>
        public List<string> __Gen_Delegate_Imp55(int p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                LuaAPI.xlua_pushinteger(_L, p0);
                PCall(_L, 1, 1, oldTop);
                List<string> __gen_ret = (List<string>)translator.GetObject(_L, oldTop + 1, typeof(List<string>));
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
            }
        }

        /// <summary>
        /// TurretTreeNodeType and int in, string out, pushed by typed Push and xlua_pushinteger
        /// respectively, with PCall given 2 arguments and 1 result.
        /// </summary>
        public string __Gen_Delegate_Imp56(TurretTreeNodeType p0, int p1)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.Push(_L, p0);
                LuaAPI.xlua_pushinteger(_L, p1);
                PCall(_L, 2, 1, oldTop);
                string __gen_ret = LuaAPI.lua_tostring(_L, oldTop + 1);
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
            }
        }

        /// <summary>
        /// One object in, IEnumerator out through GetObject and a cast. The enumerator is returned
        /// after the lock is released, so whatever later uses it does so outside this method's
        /// lock.
        /// </summary>
        public IEnumerator __Gen_Delegate_Imp65(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.PushAny(_L, p0);
                PCall(_L, 1, 1, oldTop);
                IEnumerator __gen_ret = (IEnumerator)translator.GetObject(_L, oldTop + 1, typeof(IEnumerator));
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
            }
        }

        /// <summary>
        /// One object in, int out. xlua_tointeger converts the single result at oldTop + 1 before
        /// the trim removes it.
        /// </summary>
        public int __Gen_Delegate_Imp69(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.PushAny(_L, p0);
                PCall(_L, 1, 1, oldTop);
                int __gen_ret = LuaAPI.xlua_tointeger(_L, oldTop + 1);
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
            }
        }

        /// <summary>
        /// An object and a bool in, no result. The bool is pushed as a Lua boolean after p0, and
        /// PCall is given 2 arguments and 0 results.
        /// </summary>
        public void __Gen_Delegate_Imp73(object p0, bool p1)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.PushAny(_L, p0);
                LuaAPI.lua_pushboolean(_L, p1);
                PCall(_L, 2, 0, oldTop);
                LuaAPI.lua_settop(_L, oldTop - 1);
            }
        }

        /// <summary>
        /// An object and an int in, no result. The int is pushed as a Lua integer after p0, with
        /// PCall given 2 arguments and 0 results.
        /// </summary>
        public void __Gen_Delegate_Imp74(object p0, int p1)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.PushAny(_L, p0);
                LuaAPI.xlua_pushinteger(_L, p1);
                PCall(_L, 2, 0, oldTop);
                LuaAPI.lua_settop(_L, oldTop - 1);
            }
        }

        /// <summary>
        /// One object in, float out. The Lua number comes back as a double and is narrowed by the
        /// cast, so a result of 0.1 becomes the nearest float, about 0.100000001.
        /// </summary>
        public float __Gen_Delegate_Imp75(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.PushAny(_L, p0);
                PCall(_L, 1, 1, oldTop);
                // lua_tonumber gives 0 for a result that is neither a number nor a numeric string,
                // so such a result returns 0f rather than throwing.
                float __gen_ret = (float)LuaAPI.lua_tonumber(_L, oldTop + 1);
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
            }
        }

        /// <summary>
        /// An object and a float in, no result. The float is widened to a Lua number by
        /// lua_pushnumber after p0 is pushed.
        /// </summary>
        public void __Gen_Delegate_Imp76(object p0, float p1)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.PushAny(_L, p0);
                LuaAPI.lua_pushnumber(_L, p1);
                PCall(_L, 2, 0, oldTop);
                LuaAPI.lua_settop(_L, oldTop - 1);
            }
        }

        /// <summary>
        /// One object in, Vector3 out, read through translator.Get's out overload from the first
        /// result slot.
        /// </summary>
        public Vector3 __Gen_Delegate_Imp99(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.PushAny(_L, p0);
                PCall(_L, 1, 1, oldTop);
                Vector3 __gen_ret;translator.Get(_L, oldTop + 1, out __gen_ret);
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
            }
        }

        /// <summary>
        /// An object and a Vector3 in, no result. p1 is pushed through the translator's dedicated
        /// PushUnityEngineVector3 method instead of the generic PushAny used for p0.
        /// </summary>
        public void __Gen_Delegate_Imp100(object p0, Vector3 p1)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.PushAny(_L, p0);
                translator.PushUnityEngineVector3(_L, p1);
                PCall(_L, 2, 0, oldTop);
                LuaAPI.lua_settop(_L, oldTop - 1);
            }
        }

        /// <summary>
        /// Two objects in, bool out. The same Lua truthiness applies as in the one-argument
        /// predicate, so any result other than nil or false returns true.
        /// </summary>
        public bool __Gen_Delegate_Imp127(object p0, object p1)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.PushAny(_L, p0);
                translator.PushAny(_L, p1);
                PCall(_L, 2, 1, oldTop);
                bool __gen_ret = LuaAPI.lua_toboolean(_L, oldTop + 1);
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
            }
        }

        /// <summary>
        /// One object in, PlayerPrefsWithKeyWrapper out. The result is converted by GetObject with
        /// that type and cast, and it is read before the stack is trimmed.
        /// </summary>
        public PlayerPrefsWithKeyWrapper __Gen_Delegate_Imp632(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.PushAny(_L, p0);
                PCall(_L, 1, 1, oldTop);
                PlayerPrefsWithKeyWrapper __gen_ret = (PlayerPrefsWithKeyWrapper)translator.GetObject(_L, oldTop + 1, typeof(PlayerPrefsWithKeyWrapper));
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
            }
        }

        /// <summary>
        /// One object in, CardStatus out. The result is filled through the out overload of
        /// translator.Get rather than GetObject and a cast.
        /// </summary>
        public CardStatus __Gen_Delegate_Imp665(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.PushAny(_L, p0);
                PCall(_L, 1, 1, oldTop);
                CardStatus __gen_ret;translator.Get(_L, oldTop + 1, out __gen_ret);
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
            }
        }

        /// <summary>
        /// An object, a DataType and an int are pushed in that order as three arguments. The single
        /// result is converted by xlua_tointeger and returned after the trim.
        /// </summary>
        public int __Gen_Delegate_Imp669(object p0, DataType p1, int p2)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.PushAny(_L, p0);
                translator.Push(_L, p1);
                LuaAPI.xlua_pushinteger(_L, p2);
                PCall(_L, 3, 1, oldTop);
                int __gen_ret = LuaAPI.xlua_tointeger(_L, oldTop + 1);
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
            }
        }
    }
}
