/*
 * Turns calls on C# delegates into calls of one bound Lua function, with one method for each
 * delegate signature, and all of them run on the same Lua state, translator and lock held by
 * luaEnv. Each parameter is pushed with the routine that suits its static type: xlua_pushinteger
 * for int, lua_pushboolean for bool, lua_pushnumber for float, PushUnityEngineVector3 for Vector3,
 * the typed Push for enums and DateTime, and PushAny for object. Each result is read with the
 * routine that suits the declared return type: lua_tonumber, xlua_tointeger, lua_toboolean or
 * lua_tostring for primitives, Get with an out parameter for enums, and GetObject plus a cast for
 * reference types. errorFuncRef and luaReference are used only as arguments to pcall_prepare, and
 * the class is partial, so these methods are members of DelegateBridge.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua
{
    public partial class DelegateBridge : DelegateBridgeBase
    {
        
        /// <summary>
        /// Every __Gen_Delegate_Imp method follows one sequence: take the env lock, prepare a
        /// protected call that leaves the error handler and the bound script function on the stack,
        /// push the arguments in declaration order, call, read results starting at oldTop + 1, then
        /// truncate the stack to oldTop - 1 so the handler pushed by pcall_prepare is popped as
        /// well. Changing any step's order shifts every stack index read after it.
        /// </summary>
        public float __Gen_Delegate_Imp150(DateTime p0)
        {
            // The lock serialises all calls into the shared Lua state; the stack is a single
            // mutable structure, so two threads pushing at once would interleave arguments and
            // results.
            lock (luaEnv.luaEnvLock)
            {
                // _L is the raw state handle that every LuaAPI call below takes, and it is read
                // inside the lock so the whole push, call and read sequence uses one state while
                // other callers on the same lock wait.
                var _L = luaEnv.rawL;
                // translator converts C# values to and from Lua, and here it is needed only for
                // the DateTime push; methods that return enums or objects also use it to read the
                // result.
                var translator = luaEnv.translator;
                // oldTop is the stack height after the error handler is pushed, so the first
                // result of the call lands at oldTop + 1 and the handler itself sits at oldTop.
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                // Lua has no native date type, so DateTime goes through the typed Push; with an
                // empty starting stack the handler sits at 1, the function at 2 and this argument
                // at 3.
                translator.Push(_L, p0);
                
                // One argument in, one result expected; Lua pads a missing return with nil, so the
                // read below always has a slot to look at.
                PCall(_L, 1, 1, oldTop);
                
                
                // lua_tonumber yields 0 for a non-numeric result, so a script returning nothing
                // gives 0f rather than an error; the double is narrowed to float here.
                float __gen_ret = (float)LuaAPI.lua_tonumber(_L, oldTop + 1);
                // Setting top to oldTop - 1 removes both the result and the error handler,
                // returning the stack to its height before pcall_prepare; reading the result must
                // happen before this line.
                LuaAPI.lua_settop(_L, oldTop - 1);
                // The float was copied out of the stack before the cleanup, so returning it does
                // not depend on the slot that lua_settop just discarded.
                return __gen_ret;
                
            }
        }
        /// <summary>
        /// Passes an arbitrary object and a Unity SystemLanguage value to the script as two
        /// separate arguments, in that order, and reads nothing back.
        /// </summary>
        public void __Gen_Delegate_Imp151(object p0, UnityEngine.SystemLanguage p1)
        {
            // A C# lock is reentrant, so if the script calls back into a bridge on the same
            // thread, that call re-enters the monitor instead of blocking on it.
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                // For example, with a stack of height 4 the handler lands at 5 and oldTop is 5,
                // the function sits at 6, and p0 and p1 follow at 7 and 8.
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                // PushAny chooses the Lua representation from the runtime type of p0, while p1
                // goes through the typed Push overload for the enum.
                translator.PushAny(_L, p0);
                // The enum is pushed after p0, so it becomes the script's second parameter.
                translator.Push(_L, p1);
                
                // Zero results requested, so nothing is read back and only the cleanup remains.
                PCall(_L, 2, 0, oldTop);
                
                
                // With no results requested, the stack after the call is back at oldTop, so this
                // pops only the handler and leaves height 4 in the example above.
                LuaAPI.lua_settop(_L, oldTop - 1);
                
            }
        }
        /// <summary>
        /// Passes two objects of any type and converts the script's single result to a string.
        /// </summary>
        public string __Gen_Delegate_Imp152(object p0, object p1)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                // The first push becomes the script's first parameter, so swapping these two lines
                // swaps the parameters the script sees.
                translator.PushAny(_L, p0);
                translator.PushAny(_L, p1);
                
                PCall(_L, 2, 1, oldTop);
                
                
                // lua_tostring returns null when the result is nil, so callers must tolerate a
                // null string.
                string __gen_ret = LuaAPI.lua_tostring(_L, oldTop + 1);
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
                
            }
        }
        /// <summary>
        /// The two-object string bridge extended to three objects; the 3 passed to PCall matches
        /// the three PushAny calls.
        /// </summary>
        public string __Gen_Delegate_Imp153(object p0, object p1, object p2)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.PushAny(_L, p0);
                translator.PushAny(_L, p1);
                translator.PushAny(_L, p2);
                
                PCall(_L, 3, 1, oldTop);
                
                
                // The read index stays oldTop + 1 however many arguments were pushed, because the
                // call replaces the function and all its arguments with the results.
                string __gen_ret = LuaAPI.lua_tostring(_L, oldTop + 1);
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
                
            }
        }
        /// <summary>
        /// Four-object form of the string-returning bridges, with result handling identical to the
        /// two- and three-argument forms.
        /// </summary>
        public string __Gen_Delegate_Imp154(object p0, object p1, object p2, object p3)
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
                
                // The argument count must match the number of pushes above; here four objects, so
                // 4.
                PCall(_L, 4, 1, oldTop);
                
                
                string __gen_ret = LuaAPI.lua_tostring(_L, oldTop + 1);
                // Example: with oldTop 1, the stack peaks at 6 before the call (handler, function
                // and four arguments), and this line brings it back to 0.
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
                
            }
        }
        /// <summary>
        /// Asks the script for a reflection MethodInfo from two objects, and reads it through the
        /// translator because MethodInfo has no native Lua form.
        /// </summary>
        public MethodInfo __Gen_Delegate_Imp155(object p0, object p1)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.PushAny(_L, p0);
                translator.PushAny(_L, p1);
                
                PCall(_L, 2, 1, oldTop);
                
                
                // GetObject converts the result to the requested type; a nil result gives null, so
                // the return may be null.
                MethodInfo __gen_ret = (MethodInfo)translator.GetObject(_L, oldTop + 1, typeof(MethodInfo));
                // The cast happens before this cleanup, so the result is already a C# reference
                // when its stack slot is discarded.
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
                
            }
        }
        /// <summary>
        /// Passes two objects and an int, and reads the script's result as a C# bool.
        /// </summary>
        public bool __Gen_Delegate_Imp156(object p0, object p1, int p2)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.PushAny(_L, p0);
                translator.PushAny(_L, p1);
                // Integers are pushed directly rather than through the translator, keeping them as
                // Lua integers.
                LuaAPI.xlua_pushinteger(_L, p2);
                
                // 3 counts the two objects plus the integer, and the single result is then read at
                // oldTop + 1.
                PCall(_L, 3, 1, oldTop);
                
                
                // lua_toboolean follows Lua truthiness: only nil and false give false, so a
                // returned 0 or empty string counts as true.
                bool __gen_ret = LuaAPI.lua_toboolean(_L, oldTop + 1);
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
                
            }
        }
        /// <summary>
        /// A params-style signature: two fixed objects followed by any number of extra values, all
        /// forwarded as separate Lua arguments, with the result read as an int.
        /// </summary>
        public int __Gen_Delegate_Imp157(object p0, object p1, object[] p2)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.PushAny(_L, p0);
                translator.PushAny(_L, p1);
                // A null params array contributes no extra arguments instead of failing; the
                // script then sees only p0 and p1.
                if(p2 != null)
                {
                    // Elements are pushed in index order, so p2[0] becomes the script's third
                    // argument; each element, null or not, gets exactly one PushAny call, which
                    // keeps the loop in step with the count given to PCall.
                    for(int __gen_i = 0; __gen_i < p2.Length; __gen_i++)
                    {
                        // Each element becomes its own Lua argument, so the script receives the
                        // array spread out, not as one table.
                        translator.PushAny(_L, p2[__gen_i]);
                    }
                }
                
                // The count is 2 plus the array length, matching exactly what was pushed: for p2
                // of length 3 this is 5; for null it is 2.
                PCall(_L, 2 + (( p2 == null) ? 0 : p2.Length), 1, oldTop);
                
                
                // xlua_tointeger yields 0 when the result is nil or not a number.
                int __gen_ret = LuaAPI.xlua_tointeger(_L, oldTop + 1);
                // Example: with p2 of length 3 and oldTop 1, the function is at 2 and the
                // arguments at 3 to 7 before the call; afterwards the result is at 2, and this
                // line returns the stack to 0.
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
                
            }
        }
        /// <summary>
        /// Asks the script for an IAPPurchaseState from one object, with the value written through
        /// Get's out parameter.
        /// </summary>
        public IAPPurchaseState __Gen_Delegate_Imp158(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.PushAny(_L, p0);
                
                PCall(_L, 1, 1, oldTop);
                
                
                // Get with an out parameter is used for value types such as this enum, where
                // GetObject with a cast would need boxing; a nil result leaves the default value.
                IAPPurchaseState __gen_ret;translator.Get(_L, oldTop + 1, out __gen_ret);
                // The out parameter guarantees that __gen_ret is assigned, which is why it can be
                // returned after the cleanup without an initialiser.
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
                
            }
        }
        /// <summary>
        /// Pushes three objects and a bool and reads no return value.
        /// </summary>
        public void __Gen_Delegate_Imp159(object p0, object p1, object p2, bool p3)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.PushAny(_L, p0);
                translator.PushAny(_L, p1);
                translator.PushAny(_L, p2);
                // Booleans are pushed as native Lua booleans, not as translator objects.
                LuaAPI.lua_pushboolean(_L, p3);
                
                // 4 counts the three objects and the boolean pushed above; no result is requested,
                // so nothing is read before the cleanup.
                PCall(_L, 4, 0, oldTop);
                
                
                LuaAPI.lua_settop(_L, oldTop - 1);
                
            }
        }
        /// <summary>
        /// One object in and a PlatformConfig out: the translator turns the result slot into a C#
        /// object of the requested type, and the cast gives it the declared static type.
        /// </summary>
        public PlatformConfig __Gen_Delegate_Imp160(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.PushAny(_L, p0);
                
                PCall(_L, 1, 1, oldTop);
                
                
                PlatformConfig __gen_ret = (PlatformConfig)translator.GetObject(_L, oldTop + 1, typeof(PlatformConfig));
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
                
            }
        }
        /// <summary>
        /// Takes no arguments and returns a Platform through Get; with nothing pushed, only the
        /// function sits above the handler, so its single result lands at oldTop + 1.
        /// </summary>
        public Platform __Gen_Delegate_Imp161()
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                
                
                // No arguments are pushed, so the call count is 0 and only the result is expected.
                PCall(_L, 0, 1, oldTop);
                
                
                // The read still uses oldTop + 1, because the value returned by pcall_prepare
                // already accounts for the handler slot.
                Platform __gen_ret;translator.Get(_L, oldTop + 1, out __gen_ret);
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
                
            }
        }
        /// <summary>
        /// Argument-free bridge returning a ServerRegion, shaped like the Platform getter with only
        /// the out type changed.
        /// </summary>
        public ServerRegion __Gen_Delegate_Imp162()
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                
                
                PCall(_L, 0, 1, oldTop);
                
                
                ServerRegion __gen_ret;translator.Get(_L, oldTop + 1, out __gen_ret);
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
                
            }
        }
        /// <summary>
        /// Pushes a GameMode and then two objects, and discards any result; the 3 in PCall counts
        /// those three pushes.
        /// </summary>
        public void __Gen_Delegate_Imp163(GameMode p0, object p1, object p2)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                // Push is chosen over PushAny here, so the compiler picks the overload from the
                // enum's static type rather than from a runtime check.
                translator.Push(_L, p0);
                translator.PushAny(_L, p1);
                translator.PushAny(_L, p2);
                
                PCall(_L, 3, 0, oldTop);
                
                
                LuaAPI.lua_settop(_L, oldTop - 1);
                
            }
        }
        /// <summary>
        /// Forwards one object and four ints, and returns the script's result as a string.
        /// </summary>
        public string __Gen_Delegate_Imp164(object p0, int p1, int p2, int p3, int p4)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.PushAny(_L, p0);
                LuaAPI.xlua_pushinteger(_L, p1);
                LuaAPI.xlua_pushinteger(_L, p2);
                LuaAPI.xlua_pushinteger(_L, p3);
                LuaAPI.xlua_pushinteger(_L, p4);
                
                // 5 counts one PushAny and four xlua_pushinteger calls, and p1 to p4 reach the
                // script as its second to fifth arguments, in that order.
                PCall(_L, 5, 1, oldTop);
                
                
                string __gen_ret = LuaAPI.lua_tostring(_L, oldTop + 1);
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
                
            }
        }
        /// <summary>
        /// Sends a GameMode and an ActMode, both through the typed Push, and reads the result as an
        /// int.
        /// </summary>
        public int __Gen_Delegate_Imp165(GameMode p0, ActMode p1)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.Push(_L, p0);
                translator.Push(_L, p1);
                
                PCall(_L, 2, 1, oldTop);
                
                
                int __gen_ret = LuaAPI.xlua_tointeger(_L, oldTop + 1);
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
                
            }
        }
        /// <summary>
        /// One int in and a List&lt;AIEtcInfo&gt; out; the integer goes straight to Lua, while the
        /// list comes back through the translator and the cast.
        /// </summary>
        public List<AIEtcInfo> __Gen_Delegate_Imp166(int p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                LuaAPI.xlua_pushinteger(_L, p0);
                
                PCall(_L, 1, 1, oldTop);
                
                
                List<AIEtcInfo> __gen_ret = (List<AIEtcInfo>)translator.GetObject(_L, oldTop + 1, typeof(List<AIEtcInfo>));
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
                
            }
        }
        /// <summary>
        /// Takes no arguments and converts the script's result into a
        /// Dictionary&lt;string,float&gt; through GetObject and the cast.
        /// </summary>
        public Dictionary<string,float> __Gen_Delegate_Imp167()
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                
                
                PCall(_L, 0, 1, oldTop);
                
                
                Dictionary<string,float> __gen_ret = (Dictionary<string,float>)translator.GetObject(_L, oldTop + 1, typeof(Dictionary<string,float>));
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
                
            }
        }
        /// <summary>
        /// Returns a GameMode with no input, using the out-parameter Get like the other enum
        /// results in this class.
        /// </summary>
        public GameMode __Gen_Delegate_Imp168()
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                
                
                PCall(_L, 0, 1, oldTop);
                
                
                GameMode __gen_ret;translator.Get(_L, oldTop + 1, out __gen_ret);
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
                
            }
        }
        /// <summary>
        /// Takes a single GameMode argument and returns nothing; after the cleanup the stack is
        /// back at its height before the call.
        /// </summary>
        public void __Gen_Delegate_Imp169(GameMode p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.Push(_L, p0);
                
                PCall(_L, 1, 0, oldTop);
                
                
                LuaAPI.lua_settop(_L, oldTop - 1);
                
            }
        }
        /// <summary>
        /// ActMode counterpart of the argument-free GameMode getter.
        /// </summary>
        public ActMode __Gen_Delegate_Imp170()
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                
                
                PCall(_L, 0, 1, oldTop);
                
                
                ActMode __gen_ret;translator.Get(_L, oldTop + 1, out __gen_ret);
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
                
            }
        }
        /// <summary>
        /// Pushes two enums and then two booleans in parameter order, and reads nothing back; the 4
        /// in PCall equals those four pushes.
        /// </summary>
        public void __Gen_Delegate_Imp171(GameMode p0, ActMode p1, bool p2, bool p3)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.Push(_L, p0);
                translator.Push(_L, p1);
                // lua_pushboolean gives the script real true and false values, not numbers.
                LuaAPI.lua_pushboolean(_L, p2);
                LuaAPI.lua_pushboolean(_L, p3);
                
                PCall(_L, 4, 0, oldTop);
                
                
                LuaAPI.lua_settop(_L, oldTop - 1);
                
            }
        }
        /// <summary>
        /// Returns two ints through out parameters from a script that takes a GameMode and two
        /// booleans; C# requires both outs to be assigned before any normal return, and the two
        /// reads below do that.
        /// </summary>
        public void __Gen_Delegate_Imp172(GameMode p0, bool p1, bool p2, out int p3, out int p4)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.Push(_L, p0);
                LuaAPI.lua_pushboolean(_L, p1);
                LuaAPI.lua_pushboolean(_L, p2);
                
                // Two results are requested, placed at oldTop + 1 and oldTop + 2 in return order;
                // both out values must be read before the stack is cut back.
                PCall(_L, 3, 2, oldTop);
                
                
                // A missing second or first return value is padded with nil and reads as 0.
                p3 = LuaAPI.xlua_tointeger(_L, oldTop + 1);
                // Example: with oldTop 1, the first return value at 2 goes to p3 and the second at
                // 3 goes to p4, so swapping the two reads would swap the outputs.
                p4 = LuaAPI.xlua_tointeger(_L, oldTop + 2);
                // Cleanup happens after both reads, since lua_settop discards the results they
                // depend on.
                LuaAPI.lua_settop(_L, oldTop - 1);
                
            }
        }
        /// <summary>
        /// Argument-free getter for a TerrainName, read through Get's out parameter.
        /// </summary>
        public TerrainName __Gen_Delegate_Imp173()
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                
                
                PCall(_L, 0, 1, oldTop);
                
                
                TerrainName __gen_ret;translator.Get(_L, oldTop + 1, out __gen_ret);
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
                
            }
        }
        /// <summary>
        /// Passes an ActMode and an int and reads no result.
        /// </summary>
        public void __Gen_Delegate_Imp174(ActMode p0, int p1)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.Push(_L, p0);
                LuaAPI.xlua_pushinteger(_L, p1);
                
                PCall(_L, 2, 0, oldTop);
                
                
                LuaAPI.lua_settop(_L, oldTop - 1);
                
            }
        }
        /// <summary>
        /// Takes nothing and returns the script's result as a TankAttrMgr, obtained through
        /// GetObject and the cast.
        /// </summary>
        public TankAttrMgr __Gen_Delegate_Imp175()
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                
                
                PCall(_L, 0, 1, oldTop);
                
                
                TankAttrMgr __gen_ret = (TankAttrMgr)translator.GetObject(_L, oldTop + 1, typeof(TankAttrMgr));
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
                
            }
        }
        /// <summary>
        /// Takes one object and one int and returns a TankAttr, with the int pushed as a Lua
        /// integer after the object.
        /// </summary>
        public TankAttr __Gen_Delegate_Imp176(object p0, int p1)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.PushAny(_L, p0);
                LuaAPI.xlua_pushinteger(_L, p1);
                
                PCall(_L, 2, 1, oldTop);
                
                
                TankAttr __gen_ret = (TankAttr)translator.GetObject(_L, oldTop + 1, typeof(TankAttr));
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
                
            }
        }
        /// <summary>
        /// Passes an object and a TankAttrType and returns the result under the same Lua truthiness
        /// rule as the other bool bridges.
        /// </summary>
        public bool __Gen_Delegate_Imp177(object p0, TankAttrType p1)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.PushAny(_L, p0);
                translator.Push(_L, p1);
                
                PCall(_L, 2, 1, oldTop);
                
                
                bool __gen_ret = LuaAPI.lua_toboolean(_L, oldTop + 1);
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
                
            }
        }
        /// <summary>
        /// The one-int TankAttr bridge with a second int added; 3 counts the object and both
        /// integers.
        /// </summary>
        public TankAttr __Gen_Delegate_Imp178(object p0, int p1, int p2)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.PushAny(_L, p0);
                LuaAPI.xlua_pushinteger(_L, p1);
                LuaAPI.xlua_pushinteger(_L, p2);
                
                PCall(_L, 3, 1, oldTop);
                
                
                TankAttr __gen_ret = (TankAttr)translator.GetObject(_L, oldTop + 1, typeof(TankAttr));
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
                
            }
        }
        /// <summary>
        /// The longest fixed argument list here, one object and five ints, so PCall gets 6; with
        /// oldTop 1 the arguments occupy slots 3 to 8.
        /// </summary>
        public TankAttr __Gen_Delegate_Imp179(object p0, int p1, int p2, int p3, int p4, int p5)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.PushAny(_L, p0);
                LuaAPI.xlua_pushinteger(_L, p1);
                LuaAPI.xlua_pushinteger(_L, p2);
                LuaAPI.xlua_pushinteger(_L, p3);
                LuaAPI.xlua_pushinteger(_L, p4);
                LuaAPI.xlua_pushinteger(_L, p5);
                
                PCall(_L, 6, 1, oldTop);
                
                
                TankAttr __gen_ret = (TankAttr)translator.GetObject(_L, oldTop + 1, typeof(TankAttr));
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
                
            }
        }
        /// <summary>
        /// Pushes an object and two ints, and converts the result to a Dictionary keyed by
        /// TankAttrType with float values.
        /// </summary>
        public Dictionary<TankAttrType,float> __Gen_Delegate_Imp180(object p0, int p1, int p2)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.PushAny(_L, p0);
                LuaAPI.xlua_pushinteger(_L, p1);
                LuaAPI.xlua_pushinteger(_L, p2);
                
                PCall(_L, 3, 1, oldTop);
                
                
                Dictionary<TankAttrType,float> __gen_ret = (Dictionary<TankAttrType,float>)translator.GetObject(_L, oldTop + 1, typeof(Dictionary<TankAttrType,float>));
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
                
            }
        }
        /// <summary>
        /// Takes three objects and then two ints and returns nothing; the ints become the script's
        /// fourth and fifth arguments.
        /// </summary>
        public void __Gen_Delegate_Imp181(object p0, object p1, object p2, int p3, int p4)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.PushAny(_L, p0);
                translator.PushAny(_L, p1);
                translator.PushAny(_L, p2);
                LuaAPI.xlua_pushinteger(_L, p3);
                LuaAPI.xlua_pushinteger(_L, p4);
                
                PCall(_L, 5, 0, oldTop);
                
                
                LuaAPI.lua_settop(_L, oldTop - 1);
                
            }
        }
        /// <summary>
        /// Same shape as the previous bridge, except that the fourth argument is a TankRarity
        /// pushed through the typed enum Push.
        /// </summary>
        public void __Gen_Delegate_Imp182(object p0, object p1, object p2, TankRarity p3, int p4)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.PushAny(_L, p0);
                translator.PushAny(_L, p1);
                translator.PushAny(_L, p2);
                translator.Push(_L, p3);
                LuaAPI.xlua_pushinteger(_L, p4);
                
                PCall(_L, 5, 0, oldTop);
                
                
                LuaAPI.lua_settop(_L, oldTop - 1);
                
            }
        }
        /// <summary>
        /// Takes three objects and one int and returns nothing; the 4 in PCall counts them.
        /// </summary>
        public void __Gen_Delegate_Imp183(object p0, object p1, object p2, int p3)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.PushAny(_L, p0);
                translator.PushAny(_L, p1);
                translator.PushAny(_L, p2);
                LuaAPI.xlua_pushinteger(_L, p3);
                
                PCall(_L, 4, 0, oldTop);
                
                
                LuaAPI.lua_settop(_L, oldTop - 1);
                
            }
        }
        /// <summary>
        /// Takes three objects, an int and a TankType, in that order. Raw LuaAPI pushes and
        /// translator pushes both append to the same stack top, so only the order of the lines
        /// decides the argument order.
        /// </summary>
        public void __Gen_Delegate_Imp184(object p0, object p1, object p2, int p3, TankType p4)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.PushAny(_L, p0);
                translator.PushAny(_L, p1);
                translator.PushAny(_L, p2);
                LuaAPI.xlua_pushinteger(_L, p3);
                translator.Push(_L, p4);
                
                PCall(_L, 5, 0, oldTop);
                
                
                LuaAPI.lua_settop(_L, oldTop - 1);
                
            }
        }
        /// <summary>
        /// Takes an object and an int, and reads the result as a Lua number narrowed to float.
        /// </summary>
        public float __Gen_Delegate_Imp185(object p0, int p1)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.PushAny(_L, p0);
                LuaAPI.xlua_pushinteger(_L, p1);
                
                PCall(_L, 2, 1, oldTop);
                
                
                // Narrowing double to float can lose precision, so a result such as 0.1 comes back
                // as the nearest float, not the exact double.
                float __gen_ret = (float)LuaAPI.lua_tonumber(_L, oldTop + 1);
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
                
            }
        }
        /// <summary>
        /// Takes two objects and an int and returns an int; a result that is not a number reads as
        /// 0.
        /// </summary>
        public int __Gen_Delegate_Imp186(object p0, object p1, int p2)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.PushAny(_L, p0);
                translator.PushAny(_L, p1);
                LuaAPI.xlua_pushinteger(_L, p2);
                
                PCall(_L, 3, 1, oldTop);
                
                
                int __gen_ret = LuaAPI.xlua_tointeger(_L, oldTop + 1);
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
                
            }
        }
        /// <summary>
        /// Takes two objects and returns an int, with 2 arguments and 1 result passed to PCall.
        /// </summary>
        public int __Gen_Delegate_Imp187(object p0, object p1)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.PushAny(_L, p0);
                translator.PushAny(_L, p1);
                
                PCall(_L, 2, 1, oldTop);
                
                
                int __gen_ret = LuaAPI.xlua_tointeger(_L, oldTop + 1);
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
                
            }
        }
        /// <summary>
        /// Takes one object and returns a UnityEngine.AudioClip through GetObject and the cast.
        /// </summary>
        public UnityEngine.AudioClip __Gen_Delegate_Imp188(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.PushAny(_L, p0);
                
                PCall(_L, 1, 1, oldTop);
                
                
                UnityEngine.AudioClip __gen_ret = (UnityEngine.AudioClip)translator.GetObject(_L, oldTop + 1, typeof(UnityEngine.AudioClip));
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
                
            }
        }
        /// <summary>
        /// Takes an object and a Vector3 and returns an int; the vector is the script's second
        /// argument.
        /// </summary>
        public int __Gen_Delegate_Imp189(object p0, UnityEngine.Vector3 p1)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.PushAny(_L, p0);
                // Vector3 goes through a dedicated push so the struct is copied into the Lua side
                // without the generic object path.
                translator.PushUnityEngineVector3(_L, p1);
                
                PCall(_L, 2, 1, oldTop);
                
                
                int __gen_ret = LuaAPI.xlua_tointeger(_L, oldTop + 1);
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
                
            }
        }
        /// <summary>
        /// Adds a CalcVolumeDisFactorScheme after the Vector3; the three pushes keep parameter
        /// order, so the enum is the script's third argument.
        /// </summary>
        public int __Gen_Delegate_Imp190(object p0, UnityEngine.Vector3 p1, CalcVolumeDisFactorScheme p2)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.PushAny(_L, p0);
                translator.PushUnityEngineVector3(_L, p1);
                translator.Push(_L, p2);
                
                PCall(_L, 3, 1, oldTop);
                
                
                int __gen_ret = LuaAPI.xlua_tointeger(_L, oldTop + 1);
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
                
            }
        }
        /// <summary>
        /// Takes one object and returns a List&lt;MyBaseAudioSource&gt;, read through the
        /// translator.
        /// </summary>
        public List<MyBaseAudioSource> __Gen_Delegate_Imp191(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.PushAny(_L, p0);
                
                PCall(_L, 1, 1, oldTop);
                
                
                List<MyBaseAudioSource> __gen_ret = (List<MyBaseAudioSource>)translator.GetObject(_L, oldTop + 1, typeof(List<MyBaseAudioSource>));
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
                
            }
        }
        /// <summary>
        /// Takes one object and returns a UnityEngine.AudioSource, read through the translator.
        /// </summary>
        public UnityEngine.AudioSource __Gen_Delegate_Imp192(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.PushAny(_L, p0);
                
                PCall(_L, 1, 1, oldTop);
                
                
                UnityEngine.AudioSource __gen_ret = (UnityEngine.AudioSource)translator.GetObject(_L, oldTop + 1, typeof(UnityEngine.AudioSource));
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
                
            }
        }
        /// <summary>
        /// Takes an object and a Vector3 and returns a float; the double from lua_tonumber is
        /// narrowed as in the other float bridges.
        /// </summary>
        public float __Gen_Delegate_Imp193(object p0, UnityEngine.Vector3 p1)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.PushAny(_L, p0);
                translator.PushUnityEngineVector3(_L, p1);
                
                PCall(_L, 2, 1, oldTop);
                
                
                float __gen_ret = (float)LuaAPI.lua_tonumber(_L, oldTop + 1);
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
                
            }
        }
        /// <summary>
        /// Takes two objects and returns an AudioClip; it differs from the one-object AudioClip
        /// bridge only in the extra argument and the count of 2.
        /// </summary>
        public UnityEngine.AudioClip __Gen_Delegate_Imp194(object p0, object p1)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.PushAny(_L, p0);
                translator.PushAny(_L, p1);
                
                PCall(_L, 2, 1, oldTop);
                
                
                UnityEngine.AudioClip __gen_ret = (UnityEngine.AudioClip)translator.GetObject(_L, oldTop + 1, typeof(UnityEngine.AudioClip));
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
                
            }
        }
        /// <summary>
        /// Five mixed parameters, each pushed with the routine for its type: PushAny for the
        /// objects, the dedicated Vector3 push, a raw number for the float and the typed Push for
        /// the enum.
        /// </summary>
        public int __Gen_Delegate_Imp195(object p0, object p1, UnityEngine.Vector3 p2, float p3, CalcVolumeDisFactorScheme p4)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.PushAny(_L, p0);
                translator.PushAny(_L, p1);
                translator.PushUnityEngineVector3(_L, p2);
                // The float is widened to a Lua number; p3 and p4 are pushed after the vector so
                // the script receives them in parameter order.
                LuaAPI.lua_pushnumber(_L, p3);
                // The enum is pushed last, so it becomes the script's fifth argument.
                translator.Push(_L, p4);
                
                // Five pushes above: two objects, the vector, the number and the enum, hence 5.
                PCall(_L, 5, 1, oldTop);
                
                
                int __gen_ret = LuaAPI.xlua_tointeger(_L, oldTop + 1);
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
                
            }
        }
        /// <summary>
        /// Takes two objects and returns a MyBaseAudioSource, which is read and cast before the
        /// stack is restored.
        /// </summary>
        public MyBaseAudioSource __Gen_Delegate_Imp196(object p0, object p1)
        {
            lock (luaEnv.luaEnvLock)
            {
                var _L = luaEnv.rawL;
                var translator = luaEnv.translator;
                int oldTop = LuaAPI.pcall_prepare(_L, errorFuncRef, luaReference);
                translator.PushAny(_L, p0);
                translator.PushAny(_L, p1);
                
                PCall(_L, 2, 1, oldTop);
                
                
                // Like the other reference results, a nil return yields null here, so the audio
                // source may be absent.
                MyBaseAudioSource __gen_ret = (MyBaseAudioSource)translator.GetObject(_L, oldTop + 1, typeof(MyBaseAudioSource));
                LuaAPI.lua_settop(_L, oldTop - 1);
                return __gen_ret;
                
            }
        }
        
        
    }
    
    
}
