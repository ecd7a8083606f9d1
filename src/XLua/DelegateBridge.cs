/*
 * Each public method forwards a typed C# call to the one Lua function this bridge refers to, and
 * converts the Lua result back to the method's declared return type. All of them follow the same
 * steps while holding luaEnv.luaEnvLock: prepare a protected call, push the arguments in
 * declaration order, run PCall with matching argument and result counts, read any result from the
 * slot just above the error handler, then cut the stack back to where it was. The methods share
 * the environment's raw state, its translator, and the errorFuncRef and luaReference fields, so
 * they differ only in which push and read routines they use. The order of the last steps matters:
 * a result is copied out before lua_settop, because that call removes it from the stack.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua
{
    public partial class DelegateBridge : DelegateBridgeBase
    {
        /// <summary>
        /// Calls the Lua function with two arguments of any runtime type and returns its single
        /// result as a list. As a worked stack trace: if the stack top is 3 on entry, pcall_prepare
        /// puts the error handler at 4 and the function at 5 and returns 4. The arguments then go
        /// to 6 and 7. After the call with one result, that result sits at 5, which is errorFunc +
        /// 1, and lua_settop(state, 3) puts the stack back as it was on entry.
        /// </summary>
        public List<MyBaseAudioSource> __Gen_Delegate_Imp197(object p0, object p1)
        {
            // The raw Lua state is shared by every caller of this environment and cannot be used
            // from two threads at once, so the whole push, call and pop sequence runs under one
            // lock. The return inside the block still releases the lock.
            lock (luaEnv.luaEnvLock)
            {
                IntPtr state = luaEnv.rawL;
                // The returned index marks the error handler's slot. The Lua function is pushed
                // just above it, and both later reads and the final lua_settop are computed from
                // this index, not from absolute positions.
                int errorFunc = LuaAPI.pcall_prepare(state, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                // PushAny chooses how to push from the argument's runtime type, because these
                // parameters are typed only as object.
                translator.PushAny(state, p0);
                translator.PushAny(state, p1);
                // The 2 must equal the number of pushes above. A different count would make Lua
                // take the wrong stack slot as the function. The 1 asks Lua to leave exactly one
                // result, padding with nil if the function returns none.
                PCall(state, 2, 1, errorFunc);
                // The cast throws InvalidCastException if GetObject returns an object of another
                // type. A nil result gives null, which casts to the list type without error.
                var result = (List<MyBaseAudioSource>)translator.GetObject(state, errorFunc + 1, typeof(List<MyBaseAudioSource>));
                // Setting the top to one below the handler drops the handler and the result
                // together. This must come after the result is read.
                LuaAPI.lua_settop(state, errorFunc - 1);
                return result;
            }
        }

        /// <summary>
        /// Passes two objects and a float and expects no result. With 0 results requested, nothing
        /// is read back, and lua_settop alone cleans up.
        /// </summary>
        public void __Gen_Delegate_Imp198(object p0, object p1, float p2)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr state = luaEnv.rawL;
                int errorFunc = LuaAPI.pcall_prepare(state, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(state, p0);
                translator.PushAny(state, p1);
                // The float is pushed as a Lua number, which is a double, so 0.1f reaches Lua as
                // 0.100000001490116 rather than as exactly 0.1.
                LuaAPI.lua_pushnumber(state, p2);
                PCall(state, 3, 0, errorFunc);
                LuaAPI.lua_settop(state, errorFunc - 1);
            }
        }

        /// <summary>
        /// Same stack sequence as the list-returning method, but the result is cast to GameObject,
        /// and a Lua nil comes back as null.
        /// </summary>
        public GameObject __Gen_Delegate_Imp199(object p0, object p1)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr state = luaEnv.rawL;
                int errorFunc = LuaAPI.pcall_prepare(state, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(state, p0);
                translator.PushAny(state, p1);
                PCall(state, 2, 1, errorFunc);
                var result = (GameObject)translator.GetObject(state, errorFunc + 1, typeof(GameObject));
                LuaAPI.lua_settop(state, errorFunc - 1);
                return result;
            }
        }

        /// <summary>
        /// Uses translator routines specific to Vector3 and Quaternion for those parameters, and
        /// PushAny only for the object.
        /// </summary>
        public void __Gen_Delegate_Imp200(object p0, Vector3 p1, Quaternion p2)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr state = luaEnv.rawL;
                int errorFunc = LuaAPI.pcall_prepare(state, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(state, p0);
                // The Vector3 has its own push routine instead of PushAny, which would first box
                // the struct into an object.
                translator.PushUnityEngineVector3(state, p1);
                translator.PushUnityEngineQuaternion(state, p2);
                PCall(state, 3, 0, errorFunc);
                LuaAPI.lua_settop(state, errorFunc - 1);
            }
        }

        /// <summary>
        /// Four arguments are pushed in declaration order, so the Lua function receives the object,
        /// the float, the position and the rotation as its first to fourth parameters.
        /// </summary>
        public void __Gen_Delegate_Imp201(object p0, float p1, Vector3 p2, Quaternion p3)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr state = luaEnv.rawL;
                int errorFunc = LuaAPI.pcall_prepare(state, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(state, p0);
                LuaAPI.lua_pushnumber(state, p1);
                translator.PushUnityEngineVector3(state, p2);
                translator.PushUnityEngineQuaternion(state, p3);
                PCall(state, 4, 0, errorFunc);
                LuaAPI.lua_settop(state, errorFunc - 1);
            }
        }

        /// <summary>
        /// Returns the Lua result as a string, read before the stack is reset.
        /// </summary>
        public string __Gen_Delegate_Imp202(object p0, float p1)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr state = luaEnv.rawL;
                int errorFunc = LuaAPI.pcall_prepare(state, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(state, p0);
                LuaAPI.lua_pushnumber(state, p1);
                PCall(state, 2, 1, errorFunc);
                // For a numeric result, lua_tostring gives its text form. For a result that is
                // neither a string nor a number, such as nil or a table, the string comes back as
                // null.
                string result = LuaAPI.lua_tostring(state, errorFunc + 1);
                LuaAPI.lua_settop(state, errorFunc - 1);
                return result;
            }
        }

        /// <summary>
        /// Five arguments are passed and the PCall count is 5. Camp is pushed with the typed Push
        /// rather than PushAny.
        /// </summary>
        public void __Gen_Delegate_Imp203(object p0, Camp p1, Vector3 p2, Quaternion p3, Vector3 p4)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr state = luaEnv.rawL;
                int errorFunc = LuaAPI.pcall_prepare(state, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(state, p0);
                // Push is chosen by the static type Camp, not by a runtime type test, so the value
                // goes through the translator's handling for that type.
                translator.Push(state, p1);
                translator.PushUnityEngineVector3(state, p2);
                translator.PushUnityEngineQuaternion(state, p3);
                translator.PushUnityEngineVector3(state, p4);
                PCall(state, 5, 0, errorFunc);
                LuaAPI.lua_settop(state, errorFunc - 1);
            }
        }

        /// <summary>
        /// Takes no arguments, so nothing is pushed between pcall_prepare and PCall, and the
        /// argument count is 0.
        /// </summary>
        public TutorialMgr __Gen_Delegate_Imp204()
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr state = luaEnv.rawL;
                int errorFunc = LuaAPI.pcall_prepare(state, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                // With zero arguments, the function sits directly above the handler, and after the
                // call its one result occupies that same slot, errorFunc + 1.
                PCall(state, 0, 1, errorFunc);
                var result = (TutorialMgr)translator.GetObject(state, errorFunc + 1, typeof(TutorialMgr));
                LuaAPI.lua_settop(state, errorFunc - 1);
                return result;
            }
        }

        /// <summary>
        /// Passes one object and returns the result cast to BattleGuide. A nil result yields null.
        /// </summary>
        public BattleGuide __Gen_Delegate_Imp205(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr state = luaEnv.rawL;
                int errorFunc = LuaAPI.pcall_prepare(state, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(state, p0);
                PCall(state, 1, 1, errorFunc);
                var result = (BattleGuide)translator.GetObject(state, errorFunc + 1, typeof(BattleGuide));
                LuaAPI.lua_settop(state, errorFunc - 1);
                return result;
            }
        }

        /// <summary>
        /// Returns the Lua result by Lua truthiness, not by numeric value.
        /// </summary>
        public bool __Gen_Delegate_Imp206(object p0, Vector3 p1, float p2)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr state = luaEnv.rawL;
                int errorFunc = LuaAPI.pcall_prepare(state, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(state, p0);
                translator.PushUnityEngineVector3(state, p1);
                LuaAPI.lua_pushnumber(state, p2);
                PCall(state, 3, 1, errorFunc);
                // Only nil and false read as false. A Lua function that returns 0 or an empty
                // string makes this method return true.
                bool result = LuaAPI.lua_toboolean(state, errorFunc + 1);
                LuaAPI.lua_settop(state, errorFunc - 1);
                return result;
            }
        }

        /// <summary>
        /// The BattleGuideStep argument goes through the typed Push overload, after the object
        /// pushed with PushAny.
        /// </summary>
        public void __Gen_Delegate_Imp207(object p0, BattleGuideStep p1)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr state = luaEnv.rawL;
                int errorFunc = LuaAPI.pcall_prepare(state, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(state, p0);
                translator.Push(state, p1);
                PCall(state, 2, 0, errorFunc);
                LuaAPI.lua_settop(state, errorFunc - 1);
            }
        }

        /// <summary>
        /// Same as the two-argument BattleGuideStep call, with a float as the third Lua argument
        /// and no result.
        /// </summary>
        public void __Gen_Delegate_Imp208(object p0, BattleGuideStep p1, float p2)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr state = luaEnv.rawL;
                int errorFunc = LuaAPI.pcall_prepare(state, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(state, p0);
                translator.Push(state, p1);
                LuaAPI.lua_pushnumber(state, p2);
                PCall(state, 3, 0, errorFunc);
                LuaAPI.lua_settop(state, errorFunc - 1);
            }
        }

        /// <summary>
        /// Reads the result by Lua truthiness, so any value other than nil or false returns true.
        /// </summary>
        public bool __Gen_Delegate_Imp209(object p0, BattleGuideStep p1)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr state = luaEnv.rawL;
                int errorFunc = LuaAPI.pcall_prepare(state, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(state, p0);
                translator.Push(state, p1);
                PCall(state, 2, 1, errorFunc);
                bool result = LuaAPI.lua_toboolean(state, errorFunc + 1);
                LuaAPI.lua_settop(state, errorFunc - 1);
                return result;
            }
        }

        /// <summary>
        /// Four arguments with the extra object last. The count of 4 in PCall covers both objects,
        /// the step and the float.
        /// </summary>
        public void __Gen_Delegate_Imp210(object p0, BattleGuideStep p1, float p2, object p3)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr state = luaEnv.rawL;
                int errorFunc = LuaAPI.pcall_prepare(state, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(state, p0);
                translator.Push(state, p1);
                LuaAPI.lua_pushnumber(state, p2);
                translator.PushAny(state, p3);
                PCall(state, 4, 0, errorFunc);
                LuaAPI.lua_settop(state, errorFunc - 1);
            }
        }

        /// <summary>
        /// The Lua result is expected to be an object that the translator can return as an
        /// IEnumerator. A nil result returns null.
        /// </summary>
        public IEnumerator __Gen_Delegate_Imp211(object p0, bool p1)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr state = luaEnv.rawL;
                int errorFunc = LuaAPI.pcall_prepare(state, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(state, p0);
                // The bool becomes a Lua boolean, so the Lua side sees true or false and not 1 or
                // 0.
                LuaAPI.lua_pushboolean(state, p1);
                PCall(state, 2, 1, errorFunc);
                var result = (IEnumerator)translator.GetObject(state, errorFunc + 1, typeof(IEnumerator));
                LuaAPI.lua_settop(state, errorFunc - 1);
                return result;
            }
        }

        /// <summary>
        /// Two objects and a bool, with no result read.
        /// </summary>
        public void __Gen_Delegate_Imp212(object p0, object p1, bool p2)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr state = luaEnv.rawL;
                int errorFunc = LuaAPI.pcall_prepare(state, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(state, p0);
                translator.PushAny(state, p1);
                LuaAPI.lua_pushboolean(state, p2);
                PCall(state, 3, 0, errorFunc);
                LuaAPI.lua_settop(state, errorFunc - 1);
            }
        }

        /// <summary>
        /// Returns the result cast to TwinkleSprite, following the same read-then-reset order.
        /// </summary>
        public TwinkleSprite __Gen_Delegate_Imp213(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr state = luaEnv.rawL;
                int errorFunc = LuaAPI.pcall_prepare(state, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(state, p0);
                PCall(state, 1, 1, errorFunc);
                var result = (TwinkleSprite)translator.GetObject(state, errorFunc + 1, typeof(TwinkleSprite));
                LuaAPI.lua_settop(state, errorFunc - 1);
                return result;
            }
        }

        /// <summary>
        /// The GarageGuideStep methods below mirror the BattleGuideStep ones, using the same typed
        /// Push for the step argument.
        /// </summary>
        public void __Gen_Delegate_Imp214(object p0, GarageGuideStep p1)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr state = luaEnv.rawL;
                int errorFunc = LuaAPI.pcall_prepare(state, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(state, p0);
                translator.Push(state, p1);
                PCall(state, 2, 0, errorFunc);
                LuaAPI.lua_settop(state, errorFunc - 1);
            }
        }

        /// <summary>
        /// Adds a float as the third Lua argument. No result is requested.
        /// </summary>
        public void __Gen_Delegate_Imp215(object p0, GarageGuideStep p1, float p2)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr state = luaEnv.rawL;
                int errorFunc = LuaAPI.pcall_prepare(state, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(state, p0);
                translator.Push(state, p1);
                LuaAPI.lua_pushnumber(state, p2);
                PCall(state, 3, 0, errorFunc);
                LuaAPI.lua_settop(state, errorFunc - 1);
            }
        }

        /// <summary>
        /// Returns Lua truthiness of the single result, so only nil or false give false.
        /// </summary>
        public bool __Gen_Delegate_Imp216(object p0, GarageGuideStep p1)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr state = luaEnv.rawL;
                int errorFunc = LuaAPI.pcall_prepare(state, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(state, p0);
                translator.Push(state, p1);
                PCall(state, 2, 1, errorFunc);
                bool result = LuaAPI.lua_toboolean(state, errorFunc + 1);
                LuaAPI.lua_settop(state, errorFunc - 1);
                return result;
            }
        }

        /// <summary>
        /// Four arguments with the trailing object pushed last by PushAny.
        /// </summary>
        public void __Gen_Delegate_Imp217(object p0, GarageGuideStep p1, float p2, object p3)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr state = luaEnv.rawL;
                int errorFunc = LuaAPI.pcall_prepare(state, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(state, p0);
                translator.Push(state, p1);
                LuaAPI.lua_pushnumber(state, p2);
                translator.PushAny(state, p3);
                PCall(state, 4, 0, errorFunc);
                LuaAPI.lua_settop(state, errorFunc - 1);
            }
        }

        /// <summary>
        /// Two objects in, and an IEnumerator or null out.
        /// </summary>
        public IEnumerator __Gen_Delegate_Imp218(object p0, object p1)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr state = luaEnv.rawL;
                int errorFunc = LuaAPI.pcall_prepare(state, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(state, p0);
                translator.PushAny(state, p1);
                PCall(state, 2, 1, errorFunc);
                var result = (IEnumerator)translator.GetObject(state, errorFunc + 1, typeof(IEnumerator));
                LuaAPI.lua_settop(state, errorFunc - 1);
                return result;
            }
        }

        /// <summary>
        /// Pushes a bool and then a float after the two objects, in the order the Lua function
        /// receives them.
        /// </summary>
        public void __Gen_Delegate_Imp219(object p0, object p1, bool p2, float p3)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr state = luaEnv.rawL;
                int errorFunc = LuaAPI.pcall_prepare(state, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(state, p0);
                translator.PushAny(state, p1);
                LuaAPI.lua_pushboolean(state, p2);
                LuaAPI.lua_pushnumber(state, p3);
                PCall(state, 4, 0, errorFunc);
                LuaAPI.lua_settop(state, errorFunc - 1);
            }
        }

        /// <summary>
        /// Returns a Vector3 value rather than a reference, so the result is filled through an out
        /// parameter instead of a cast.
        /// </summary>
        public Vector3 __Gen_Delegate_Imp220(object p0, object p1)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr state = luaEnv.rawL;
                int errorFunc = LuaAPI.pcall_prepare(state, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(state, p0);
                translator.PushAny(state, p1);
                PCall(state, 2, 1, errorFunc);
                Vector3 result;
                // The Vector3 overload of Get copies the value out of the slot above the handler.
                // It runs before lua_settop, which would discard that slot.
                translator.Get(state, errorFunc + 1, out result);
                LuaAPI.lua_settop(state, errorFunc - 1);
                return result;
            }
        }

        /// <summary>
        /// Mixes four push kinds: object, Vector3, float and int, in that order.
        /// </summary>
        public void __Gen_Delegate_Imp221(object p0, Vector3 p1, float p2, int p3)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr state = luaEnv.rawL;
                int errorFunc = LuaAPI.pcall_prepare(state, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(state, p0);
                translator.PushUnityEngineVector3(state, p1);
                LuaAPI.lua_pushnumber(state, p2);
                // The int is pushed as a Lua integer, not through lua_pushnumber, so it is not
                // converted to a double.
                LuaAPI.xlua_pushinteger(state, p3);
                PCall(state, 4, 0, errorFunc);
                LuaAPI.lua_settop(state, errorFunc - 1);
            }
        }

        /// <summary>
        /// The only argument is the TerrainName value, so it lands directly above the function, and
        /// nothing goes through PushAny.
        /// </summary>
        public void __Gen_Delegate_Imp222(TerrainName p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr state = luaEnv.rawL;
                int errorFunc = LuaAPI.pcall_prepare(state, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.Push(state, p0);
                PCall(state, 1, 0, errorFunc);
                LuaAPI.lua_settop(state, errorFunc - 1);
            }
        }

        /// <summary>
        /// Scene and LoadSceneMode are value types from UnityEngine.SceneManagement and are pushed
        /// with the typed Push.
        /// </summary>
        public void __Gen_Delegate_Imp223(object p0, Scene p1, LoadSceneMode p2)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr state = luaEnv.rawL;
                int errorFunc = LuaAPI.pcall_prepare(state, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(state, p0);
                // Push is chosen by the static type Scene. Both Push calls must stay between the
                // object push and PCall to keep the argument order.
                translator.Push(state, p1);
                translator.Push(state, p2);
                PCall(state, 3, 0, errorFunc);
                LuaAPI.lua_settop(state, errorFunc - 1);
            }
        }

        /// <summary>
        /// There is no leading object here, so the Scene is the Lua function's first argument and
        /// the float its second.
        /// </summary>
        public IEnumerator __Gen_Delegate_Imp224(Scene p0, float p1)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr state = luaEnv.rawL;
                int errorFunc = LuaAPI.pcall_prepare(state, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.Push(state, p0);
                LuaAPI.lua_pushnumber(state, p1);
                PCall(state, 2, 1, errorFunc);
                var result = (IEnumerator)translator.GetObject(state, errorFunc + 1, typeof(IEnumerator));
                LuaAPI.lua_settop(state, errorFunc - 1);
                return result;
            }
        }

        /// <summary>
        /// Three objects in, and the result is cast to IEnumerator, so a non-enumerator object
        /// throws on the cast.
        /// </summary>
        public IEnumerator __Gen_Delegate_Imp225(object p0, object p1, object p2)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr state = luaEnv.rawL;
                int errorFunc = LuaAPI.pcall_prepare(state, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(state, p0);
                translator.PushAny(state, p1);
                translator.PushAny(state, p2);
                PCall(state, 3, 1, errorFunc);
                var result = (IEnumerator)translator.GetObject(state, errorFunc + 1, typeof(IEnumerator));
                LuaAPI.lua_settop(state, errorFunc - 1);
                return result;
            }
        }

        /// <summary>
        /// Three objects in, and a PhotonTank or null out.
        /// </summary>
        public PhotonTank __Gen_Delegate_Imp226(object p0, object p1, object p2)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr state = luaEnv.rawL;
                int errorFunc = LuaAPI.pcall_prepare(state, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(state, p0);
                translator.PushAny(state, p1);
                translator.PushAny(state, p2);
                PCall(state, 3, 1, errorFunc);
                var result = (PhotonTank)translator.GetObject(state, errorFunc + 1, typeof(PhotonTank));
                LuaAPI.lua_settop(state, errorFunc - 1);
                return result;
            }
        }

        /// <summary>
        /// Like the three-object IEnumerator call, but the third argument is a float pushed as a
        /// Lua number.
        /// </summary>
        public IEnumerator __Gen_Delegate_Imp227(object p0, object p1, float p2)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr state = luaEnv.rawL;
                int errorFunc = LuaAPI.pcall_prepare(state, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(state, p0);
                translator.PushAny(state, p1);
                LuaAPI.lua_pushnumber(state, p2);
                PCall(state, 3, 1, errorFunc);
                var result = (IEnumerator)translator.GetObject(state, errorFunc + 1, typeof(IEnumerator));
                LuaAPI.lua_settop(state, errorFunc - 1);
                return result;
            }
        }

        /// <summary>
        /// Returns the result as a list of PhotonTank. The cast throws if the translator yields any
        /// other type.
        /// </summary>
        public List<PhotonTank> __Gen_Delegate_Imp228(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr state = luaEnv.rawL;
                int errorFunc = LuaAPI.pcall_prepare(state, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(state, p0);
                PCall(state, 1, 1, errorFunc);
                var result = (List<PhotonTank>)translator.GetObject(state, errorFunc + 1, typeof(List<PhotonTank>));
                LuaAPI.lua_settop(state, errorFunc - 1);
                return result;
            }
        }

        /// <summary>
        /// Pushes the int as a Lua integer after the object, then casts the result to PhotonTank.
        /// </summary>
        public PhotonTank __Gen_Delegate_Imp229(object p0, int p1)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr state = luaEnv.rawL;
                int errorFunc = LuaAPI.pcall_prepare(state, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(state, p0);
                LuaAPI.xlua_pushinteger(state, p1);
                PCall(state, 2, 1, errorFunc);
                var result = (PhotonTank)translator.GetObject(state, errorFunc + 1, typeof(PhotonTank));
                LuaAPI.lua_settop(state, errorFunc - 1);
                return result;
            }
        }

        /// <summary>
        /// Returns the result converted to a C# int.
        /// </summary>
        public int __Gen_Delegate_Imp230(object p0, int p1, float p2, float p3)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr state = luaEnv.rawL;
                int errorFunc = LuaAPI.pcall_prepare(state, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(state, p0);
                LuaAPI.xlua_pushinteger(state, p1);
                LuaAPI.lua_pushnumber(state, p2);
                LuaAPI.lua_pushnumber(state, p3);
                PCall(state, 4, 1, errorFunc);
                // The result is read as an integer before the reset. A Lua float result is
                // converted by xlua_tointeger rather than by a C# cast.
                int result = LuaAPI.xlua_tointeger(state, errorFunc + 1);
                LuaAPI.lua_settop(state, errorFunc - 1);
                return result;
            }
        }

        /// <summary>
        /// Passes an object and an ActMode value, and casts the result to a string-to-int
        /// dictionary.
        /// </summary>
        public Dictionary<string, int> __Gen_Delegate_Imp231(object p0, ActMode p1)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr state = luaEnv.rawL;
                int errorFunc = LuaAPI.pcall_prepare(state, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(state, p0);
                translator.Push(state, p1);
                PCall(state, 2, 1, errorFunc);
                var result = (Dictionary<string, int>)translator.GetObject(state, errorFunc + 1, typeof(Dictionary<string, int>));
                LuaAPI.lua_settop(state, errorFunc - 1);
                return result;
            }
        }

        /// <summary>
        /// Same return type as the ActMode call, but both arguments go through PushAny.
        /// </summary>
        public Dictionary<string, int> __Gen_Delegate_Imp232(object p0, object p1)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr state = luaEnv.rawL;
                int errorFunc = LuaAPI.pcall_prepare(state, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(state, p0);
                translator.PushAny(state, p1);
                PCall(state, 2, 1, errorFunc);
                var result = (Dictionary<string, int>)translator.GetObject(state, errorFunc + 1, typeof(Dictionary<string, int>));
                LuaAPI.lua_settop(state, errorFunc - 1);
                return result;
            }
        }

        /// <summary>
        /// Vector3 in and Vector3 out. Both directions use the translator's Vector3-specific
        /// routines.
        /// </summary>
        public Vector3 __Gen_Delegate_Imp233(Vector3 p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr state = luaEnv.rawL;
                int errorFunc = LuaAPI.pcall_prepare(state, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushUnityEngineVector3(state, p0);
                PCall(state, 1, 1, errorFunc);
                Vector3 result;
                translator.Get(state, errorFunc + 1, out result);
                LuaAPI.lua_settop(state, errorFunc - 1);
                return result;
            }
        }

        /// <summary>
        /// Returns the truthiness of the result, so any non-nil, non-false value, including a zero
        /// vector, returns true.
        /// </summary>
        public bool __Gen_Delegate_Imp234(Vector3 p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr state = luaEnv.rawL;
                int errorFunc = LuaAPI.pcall_prepare(state, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushUnityEngineVector3(state, p0);
                PCall(state, 1, 1, errorFunc);
                bool result = LuaAPI.lua_toboolean(state, errorFunc + 1);
                LuaAPI.lua_settop(state, errorFunc - 1);
                return result;
            }
        }

        /// <summary>
        /// No arguments, and the single result is cast to GameObject.
        /// </summary>
        public GameObject __Gen_Delegate_Imp235()
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr state = luaEnv.rawL;
                int errorFunc = LuaAPI.pcall_prepare(state, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                PCall(state, 0, 1, errorFunc);
                var result = (GameObject)translator.GetObject(state, errorFunc + 1, typeof(GameObject));
                LuaAPI.lua_settop(state, errorFunc - 1);
                return result;
            }
        }

        /// <summary>
        /// Pushes a position and a rotation, then casts the result to CannonBallForce.
        /// </summary>
        public CannonBallForce __Gen_Delegate_Imp236(Vector3 p0, Quaternion p1)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr state = luaEnv.rawL;
                int errorFunc = LuaAPI.pcall_prepare(state, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushUnityEngineVector3(state, p0);
                translator.PushUnityEngineQuaternion(state, p1);
                PCall(state, 2, 1, errorFunc);
                var result = (CannonBallForce)translator.GetObject(state, errorFunc + 1, typeof(CannonBallForce));
                LuaAPI.lua_settop(state, errorFunc - 1);
                return result;
            }
        }

        /// <summary>
        /// Camp is read back through the generic Get into an out variable, because a value-type
        /// result cannot come from a plain reference cast.
        /// </summary>
        public Camp __Gen_Delegate_Imp237(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr state = luaEnv.rawL;
                int errorFunc = LuaAPI.pcall_prepare(state, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(state, p0);
                PCall(state, 1, 1, errorFunc);
                Camp result;
                // Get<Camp> converts the slot above the handler into a Camp, and must run before
                // lua_settop removes that slot.
                translator.Get<Camp>(state, errorFunc + 1, out result);
                LuaAPI.lua_settop(state, errorFunc - 1);
                return result;
            }
        }

        /// <summary>
        /// Passes an object and a Camp, and returns nothing.
        /// </summary>
        public void __Gen_Delegate_Imp238(object p0, Camp p1)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr state = luaEnv.rawL;
                int errorFunc = LuaAPI.pcall_prepare(state, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(state, p0);
                translator.Push(state, p1);
                PCall(state, 2, 0, errorFunc);
                LuaAPI.lua_settop(state, errorFunc - 1);
            }
        }

        /// <summary>
        /// The longest call here, with eight arguments. The pushes alternate between PushAny, the
        /// typed Push, the Vector3 routine and lua_pushboolean according to each parameter's type.
        /// </summary>
        public void __Gen_Delegate_Imp239(object p0, Camp p1, object p2, Vector3 p3, bool p4, object p5, Vector3 p6, bool p7)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr state = luaEnv.rawL;
                int errorFunc = LuaAPI.pcall_prepare(state, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(state, p0);
                translator.Push(state, p1);
                translator.PushAny(state, p2);
                translator.PushUnityEngineVector3(state, p3);
                LuaAPI.lua_pushboolean(state, p4);
                translator.PushAny(state, p5);
                translator.PushUnityEngineVector3(state, p6);
                LuaAPI.lua_pushboolean(state, p7);
                // The 8 must match the eight pushes above. Adding or removing a parameter means
                // changing this count as well.
                PCall(state, 8, 0, errorFunc);
                LuaAPI.lua_settop(state, errorFunc - 1);
            }
        }

        /// <summary>
        /// Reads a ConnectionState result through the generic Get, like the Camp reader.
        /// </summary>
        public ConnectionState __Gen_Delegate_Imp240(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr state = luaEnv.rawL;
                int errorFunc = LuaAPI.pcall_prepare(state, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(state, p0);
                PCall(state, 1, 1, errorFunc);
                ConnectionState result;
                translator.Get<ConnectionState>(state, errorFunc + 1, out result);
                LuaAPI.lua_settop(state, errorFunc - 1);
                return result;
            }
        }

        /// <summary>
        /// Reads a ClientState result in the same way as the ConnectionState call.
        /// </summary>
        public ClientState __Gen_Delegate_Imp241(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr state = luaEnv.rawL;
                int errorFunc = LuaAPI.pcall_prepare(state, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(state, p0);
                PCall(state, 1, 1, errorFunc);
                ClientState result;
                translator.Get<ClientState>(state, errorFunc + 1, out result);
                LuaAPI.lua_settop(state, errorFunc - 1);
                return result;
            }
        }

        /// <summary>
        /// Takes no arguments and reads the result as LeanCloud.Realtime.AVRealtime.Status through
        /// the generic Get.
        /// </summary>
        public LeanCloud.Realtime.AVRealtime.Status __Gen_Delegate_Imp242()
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr state = luaEnv.rawL;
                int errorFunc = LuaAPI.pcall_prepare(state, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                PCall(state, 0, 1, errorFunc);
                LeanCloud.Realtime.AVRealtime.Status result;
                translator.Get<LeanCloud.Realtime.AVRealtime.Status>(state, errorFunc + 1, out result);
                LuaAPI.lua_settop(state, errorFunc - 1);
                return result;
            }
        }

        /// <summary>
        /// The only method that does not fetch the translator, because its single argument is a
        /// primitive pushed straight through LuaAPI.
        /// </summary>
        public void __Gen_Delegate_Imp243(long p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr state = luaEnv.rawL;
                int errorFunc = LuaAPI.pcall_prepare(state, errorFuncRef, luaReference);
                // The long is pushed as a 64-bit integer, so values outside the int range reach
                // Lua without being truncated.
                LuaAPI.lua_pushint64(state, p0);
                PCall(state, 1, 0, errorFunc);
                LuaAPI.lua_settop(state, errorFunc - 1);
            }
        }

        /// <summary>
        /// Pushes an object, a bool and another object, then casts the single result to
        /// TextMessage.
        /// </summary>
        public TextMessage __Gen_Delegate_Imp244(object p0, bool p1, object p2)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr state = luaEnv.rawL;
                int errorFunc = LuaAPI.pcall_prepare(state, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(state, p0);
                LuaAPI.lua_pushboolean(state, p1);
                translator.PushAny(state, p2);
                PCall(state, 3, 1, errorFunc);
                // A nil result gives null. An object of another type makes the cast throw before
                // lua_settop runs.
                var result = (TextMessage)translator.GetObject(state, errorFunc + 1, typeof(TextMessage));
                LuaAPI.lua_settop(state, errorFunc - 1);
                return result;
            }
        }
    }
}
