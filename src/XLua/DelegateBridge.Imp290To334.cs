/*
 * Lets a Lua function act as the body of C# delegates of many different signatures. Each method
 * locks the environment and pushes an error handler and the bridged Lua function, using
 * errorFuncRef and luaReference. It then converts its C# arguments onto the Lua stack, calls
 * through PCall, converts any results back to C# and truncates the stack. All methods share
 * luaEnv's raw state, its translator and its lock. The order of steps matters: results must be
 * read before lua_settop runs, because afterwards their slots are discarded and may be reused by
 * the next call.
 */
using System.Collections.Generic;
using UnityEngine;
using XLua;
using System.Collections;
using Data;
using LuaAPI = XLua.LuaDLL.Lua;


namespace XLua
{
    public partial class DelegateBridge : DelegateBridgeBase
    {
        
        /// <summary>
        /// Calls the bridged Lua function with an object, an ActMode value and a second object, and
        /// discards anything it returns because zero results are requested.
        /// </summary>
        public void __Gen_Delegate_Imp290(object p0, ActMode p1, object p2)
        {
            // Every method in this bridge takes the same environment-wide lock, so two threads
            // never push onto or pop from the shared Lua stack at the same time.
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                // The results are read from oldTop + 1 and the stack is cut back to oldTop - 1. So
                // oldTop marks the slot of the error handler, just below the function being
                // called, and everything from it upward belongs to this call.
                var oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                
                translator.PushAny(L, p0);
                // Enum arguments such as ActMode go through the typed Push overload rather than
                // PushAny, so the translator chooses the enum's own Lua representation.
                translator.Push(L, p1);
                translator.PushAny(L, p2);
                
                // Passes 3 as the argument count and 0 as the result count. These must match the
                // number of values pushed above, or PCall would treat a pushed value as the
                // function or miss an argument.
                PCall(L, 3, 0, oldTop);
                // Restores the stack to its height before pcall_prepare. This drops the error
                // handler and any leftovers, so repeated delegate calls do not let the Lua stack
                // grow.
                LuaAPI.lua_settop(L, oldTop - 1);
            }
        }
        
        /// <summary>
        /// Calls the Lua function with an object, three ints and a bool, and expects one result
        /// that is converted to a C# IEnumerator.
        /// </summary>
        public System.Collections.IEnumerator __Gen_Delegate_Imp291(object p0, int p1, int p2, int p3, bool p4)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                var oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                
                translator.PushAny(L, p0);
                // Ints go straight through xlua_pushinteger with no translator lookup, which keeps
                // these common arguments cheap.
                LuaAPI.xlua_pushinteger(L, p1);
                LuaAPI.xlua_pushinteger(L, p2);
                LuaAPI.xlua_pushinteger(L, p3);
                // A C# bool becomes a Lua boolean. On the Lua side only false and nil count as
                // false, so this value keeps its meaning.
                LuaAPI.lua_pushboolean(L, p4);
                
                // Five arguments were pushed (object, three ints, bool), and one result is
                // requested for the enumerator.
                PCall(L, 5, 1, oldTop);
                // The single result sits at oldTop + 1, where the called function used to be.
                // GetObject converts it to an IEnumerator, and the cast fails if the converted
                // value is some other type.
                System.Collections.IEnumerator __gen_ret = (System.Collections.IEnumerator)translator.GetObject(L, oldTop + 1, typeof(System.Collections.IEnumerator));
                LuaAPI.lua_settop(L, oldTop - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Same shape as the three-argument ActMode bridge but with two arguments, an object and an
        /// ActMode, and no result.
        /// </summary>
        public void __Gen_Delegate_Imp292(object p0, ActMode p1)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                var oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                
                translator.PushAny(L, p0);
                translator.Push(L, p1);
                
                // Two arguments, zero results. Anything the Lua function returns is dropped here.
                PCall(L, 2, 0, oldTop);
                LuaAPI.lua_settop(L, oldTop - 1);
            }
        }
        
        /// <summary>
        /// Asks the Lua function for a UIBinding.Collection of GarageAttrModel, passing only one
        /// object.
        /// </summary>
        public UIBinding.Collection<GarageAttrModel> __Gen_Delegate_Imp293(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                var oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                
                translator.PushAny(L, p0);
                
                // One argument in, one result requested. The result replaces the function slot,
                // which is why it is read at oldTop + 1.
                PCall(L, 1, 1, oldTop);
                // The translator converts the Lua value to the declared collection type before the
                // cast. This must happen before lua_settop removes the slot.
                UIBinding.Collection<GarageAttrModel> __gen_ret = (UIBinding.Collection<GarageAttrModel>)translator.GetObject(L, oldTop + 1, typeof(UIBinding.Collection<GarageAttrModel>));
                LuaAPI.lua_settop(L, oldTop - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Passes an object and an int and returns one GarageAttrModel converted from the Lua
        /// result.
        /// </summary>
        public GarageAttrModel __Gen_Delegate_Imp294(object p0, int p1)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                var oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                
                translator.PushAny(L, p0);
                LuaAPI.xlua_pushinteger(L, p1);
                
                // For example, with oldTop = 5 the error handler is at 5, the function at 6, the
                // object at 7 and the int at 8. After the call the single result is at 6.
                PCall(L, 2, 1, oldTop);
                GarageAttrModel __gen_ret = (GarageAttrModel)translator.GetObject(L, oldTop + 1, typeof(GarageAttrModel));
                LuaAPI.lua_settop(L, oldTop - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Passes an object, a TankAttrType and another object, and returns the Lua result as a
        /// float.
        /// </summary>
        public float __Gen_Delegate_Imp295(object p0, TankAttrType p1, object p2)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                var oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                
                translator.PushAny(L, p0);
                translator.Push(L, p1);
                translator.PushAny(L, p2);
                
                PCall(L, 3, 1, oldTop);
                // lua_tonumber yields a double that is narrowed to float here. A non-numeric
                // result becomes 0 under Lua's conversion rules instead of raising an error.
                float __gen_ret = (float)LuaAPI.lua_tonumber(L, oldTop + 1);
                LuaAPI.lua_settop(L, oldTop - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Takes one object and returns the Lua function's single result converted to
        /// TankInfoModel.
        /// </summary>
        public TankInfoModel __Gen_Delegate_Imp296(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                var oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                
                translator.PushAny(L, p0);
                
                PCall(L, 1, 1, oldTop);
                // The conversion looks up the Lua value by its slot and target type, so a wrong
                // return type from Lua surfaces as a cast failure here.
                TankInfoModel __gen_ret = (TankInfoModel)translator.GetObject(L, oldTop + 1, typeof(TankInfoModel));
                LuaAPI.lua_settop(L, oldTop - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Takes one object and returns a TankAttrModel built from the Lua result.
        /// </summary>
        public TankAttrModel __Gen_Delegate_Imp297(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                var oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                
                translator.PushAny(L, p0);
                
                PCall(L, 1, 1, oldTop);
                TankAttrModel __gen_ret = (TankAttrModel)translator.GetObject(L, oldTop + 1, typeof(TankAttrModel));
                LuaAPI.lua_settop(L, oldTop - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Takes one object and returns a UIBinding.Collection of PersonalTankModel produced by
        /// Lua.
        /// </summary>
        public UIBinding.Collection<PersonalTankModel> __Gen_Delegate_Imp298(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                var oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                
                translator.PushAny(L, p0);
                
                PCall(L, 1, 1, oldTop);
                UIBinding.Collection<PersonalTankModel> __gen_ret = (UIBinding.Collection<PersonalTankModel>)translator.GetObject(L, oldTop + 1, typeof(UIBinding.Collection<PersonalTankModel>));
                LuaAPI.lua_settop(L, oldTop - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Takes one object and returns a UIBinding.Collection of AchievementModelItem produced by
        /// Lua.
        /// </summary>
        public UIBinding.Collection<AchievementModelItem> __Gen_Delegate_Imp299(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                var oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                
                translator.PushAny(L, p0);
                
                PCall(L, 1, 1, oldTop);
                UIBinding.Collection<AchievementModelItem> __gen_ret = (UIBinding.Collection<AchievementModelItem>)translator.GetObject(L, oldTop + 1, typeof(UIBinding.Collection<AchievementModelItem>));
                LuaAPI.lua_settop(L, oldTop - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Passes an object, a Direction and a Vector2, and returns an IEnumerator from the Lua
        /// function's single result.
        /// </summary>
        public IEnumerator __Gen_Delegate_Imp300(object p0, Direction p1, UnityEngine.Vector2 p2)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                var oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                
                translator.PushAny(L, p0);
                translator.Push(L, p1);
                // Vector2 has a dedicated pusher on the translator, so the struct is passed to Lua
                // without going through the generic PushAny path.
                translator.PushUnityEngineVector2(L, p2);
                
                PCall(L, 3, 1, oldTop);
                // The declared return type is IEnumerator and it is converted through
                // typeof(System.Collections.IEnumerator). Both refer to the same non-generic
                // interface through the System.Collections import.
                IEnumerator __gen_ret = (IEnumerator)translator.GetObject(L, oldTop + 1, typeof(System.Collections.IEnumerator));
                LuaAPI.lua_settop(L, oldTop - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Same arguments as the enumerator variant above (object, Direction, Vector2), but zero
        /// results are requested and nothing is returned.
        /// </summary>
        public void __Gen_Delegate_Imp301(object p0, Direction p1, UnityEngine.Vector2 p2)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                var oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                
                translator.PushAny(L, p0);
                translator.Push(L, p1);
                translator.PushUnityEngineVector2(L, p2);
                
                PCall(L, 3, 0, oldTop);
                LuaAPI.lua_settop(L, oldTop - 1);
            }
        }
        
        /// <summary>
        /// Passes two objects and a Color to Lua and returns nothing. Color also has its own pusher
        /// on the translator.
        /// </summary>
        public void __Gen_Delegate_Imp302(object p0, object p1, UnityEngine.Color p2)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                var oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                
                translator.PushAny(L, p0);
                translator.PushAny(L, p1);
                translator.PushUnityEngineColor(L, p2);
                
                PCall(L, 3, 0, oldTop);
                LuaAPI.lua_settop(L, oldTop - 1);
            }
        }
        
        /// <summary>
        /// Takes one object and returns a UIBinding.Collection of PaintingGoodModel produced by
        /// Lua.
        /// </summary>
        public UIBinding.Collection<PaintingGoodModel> __Gen_Delegate_Imp303(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                var oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                
                translator.PushAny(L, p0);
                
                PCall(L, 1, 1, oldTop);
                UIBinding.Collection<PaintingGoodModel> __gen_ret = (UIBinding.Collection<PaintingGoodModel>)translator.GetObject(L, oldTop + 1, typeof(UIBinding.Collection<PaintingGoodModel>));
                LuaAPI.lua_settop(L, oldTop - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Takes one object and returns a UIBinding.Collection of WeaponEffectModel produced by
        /// Lua.
        /// </summary>
        public UIBinding.Collection<WeaponEffectModel> __Gen_Delegate_Imp304(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                var oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                
                translator.PushAny(L, p0);
                
                PCall(L, 1, 1, oldTop);
                UIBinding.Collection<WeaponEffectModel> __gen_ret = (UIBinding.Collection<WeaponEffectModel>)translator.GetObject(L, oldTop + 1, typeof(UIBinding.Collection<WeaponEffectModel>));
                LuaAPI.lua_settop(L, oldTop - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Takes one object and returns a UIBinding.Collection of ChestBalanceItemModel produced by
        /// Lua.
        /// </summary>
        public UIBinding.Collection<ChestBalanceItemModel> __Gen_Delegate_Imp305(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                var oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                
                translator.PushAny(L, p0);
                
                PCall(L, 1, 1, oldTop);
                UIBinding.Collection<ChestBalanceItemModel> __gen_ret = (UIBinding.Collection<ChestBalanceItemModel>)translator.GetObject(L, oldTop + 1, typeof(UIBinding.Collection<ChestBalanceItemModel>));
                LuaAPI.lua_settop(L, oldTop - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Takes one object and returns a UIBinding.Collection of AvatarModel produced by Lua.
        /// </summary>
        public UIBinding.Collection<AvatarModel> __Gen_Delegate_Imp306(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                var oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                
                translator.PushAny(L, p0);
                
                PCall(L, 1, 1, oldTop);
                UIBinding.Collection<AvatarModel> __gen_ret = (UIBinding.Collection<AvatarModel>)translator.GetObject(L, oldTop + 1, typeof(UIBinding.Collection<AvatarModel>));
                LuaAPI.lua_settop(L, oldTop - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Passes an object, an int and another object, and returns one AvatarModel converted from
        /// the Lua result.
        /// </summary>
        public AvatarModel __Gen_Delegate_Imp307(object p0, int p1, object p2)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                var oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                
                translator.PushAny(L, p0);
                LuaAPI.xlua_pushinteger(L, p1);
                translator.PushAny(L, p2);
                
                // Three arguments pushed: PushAny, then the int, then PushAny. One result is
                // requested.
                PCall(L, 3, 1, oldTop);
                AvatarModel __gen_ret = (AvatarModel)translator.GetObject(L, oldTop + 1, typeof(AvatarModel));
                LuaAPI.lua_settop(L, oldTop - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Passes two objects and reads back a Vector2 from the Lua result.
        /// </summary>
        public UnityEngine.Vector2 __Gen_Delegate_Imp308(object p0, object p1)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                var oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                
                translator.PushAny(L, p0);
                translator.PushAny(L, p1);
                
                PCall(L, 2, 1, oldTop);
                // Vector2 is read through the translator's out-parameter Get instead of GetObject.
                // The struct is filled in place rather than being cast from a boxed object.
                UnityEngine.Vector2 __gen_ret;translator.Get(L, oldTop + 1, out __gen_ret);
                LuaAPI.lua_settop(L, oldTop - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Bridges a ref List&lt;AvatarInfo&gt; parameter. The list is passed into Lua, and the
        /// caller's variable is then replaced with the function's first return value.
        /// </summary>
        public void __Gen_Delegate_Imp309(object p0, ref System.Collections.Generic.List<AvatarInfo> p1)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                var oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                
                translator.PushAny(L, p0);
                // The current list is pushed as an argument, so Lua sees the caller's list before
                // it decides what to return.
                translator.Push(L, p1);
                
                // One result is requested even though the C# method returns void. That single
                // result is the new value for the ref parameter.
                PCall(L, 2, 1, oldTop);
                // Overwrites the caller's reference with the converted first result. If Lua
                // returns nothing, p1 becomes whatever GetObject produces for that slot, not the
                // original list.
                p1 = (System.Collections.Generic.List<AvatarInfo>)translator.GetObject(L, oldTop + 1, typeof(System.Collections.Generic.List<AvatarInfo>));
                LuaAPI.lua_settop(L, oldTop - 1);
            }
        }
        
        /// <summary>
        /// Maps a Lua function that returns two values onto a bool return plus an out int. The
        /// first Lua result is the bool and the second is p2.
        /// </summary>
        public bool __Gen_Delegate_Imp310(object p0, int p1, out int p2)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                var oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                
                translator.PushAny(L, p0);
                LuaAPI.xlua_pushinteger(L, p1);
                
                // Two results are requested. The first lands at oldTop + 1 and the second at
                // oldTop + 2.
                PCall(L, 2, 2, oldTop);
                // For example, if Lua returns true, 7, then p2 becomes 7 from the second slot. A
                // non-integer second result reads as 0 under Lua's conversion rules.
                p2 = LuaAPI.xlua_tointeger(L, oldTop + 2);
                // lua_toboolean follows Lua truthiness. A returned 0 or empty string yields true,
                // and only false or nil yield false.
                bool __gen_ret = LuaAPI.lua_toboolean(L, oldTop + 1);
                LuaAPI.lua_settop(L, oldTop - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Takes one object and returns a UIBinding.Collection of BlueprintItemMode produced by
        /// Lua.
        /// </summary>
        public UIBinding.Collection<BlueprintItemMode> __Gen_Delegate_Imp311(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                var oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                
                translator.PushAny(L, p0);
                
                PCall(L, 1, 1, oldTop);
                UIBinding.Collection<BlueprintItemMode> __gen_ret = (UIBinding.Collection<BlueprintItemMode>)translator.GetObject(L, oldTop + 1, typeof(UIBinding.Collection<BlueprintItemMode>));
                LuaAPI.lua_settop(L, oldTop - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Takes one object and returns a UIBinding.Collection of SimpleInfoModel produced by Lua.
        /// </summary>
        public UIBinding.Collection<SimpleInfoModel> __Gen_Delegate_Imp312(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                var oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                
                translator.PushAny(L, p0);
                
                PCall(L, 1, 1, oldTop);
                UIBinding.Collection<SimpleInfoModel> __gen_ret = (UIBinding.Collection<SimpleInfoModel>)translator.GetObject(L, oldTop + 1, typeof(UIBinding.Collection<SimpleInfoModel>));
                LuaAPI.lua_settop(L, oldTop - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Takes one object and returns a UIBinding.Collection of GiftCodeModel produced by Lua.
        /// </summary>
        public UIBinding.Collection<GiftCodeModel> __Gen_Delegate_Imp313(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                var oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                
                translator.PushAny(L, p0);
                
                PCall(L, 1, 1, oldTop);
                UIBinding.Collection<GiftCodeModel> __gen_ret = (UIBinding.Collection<GiftCodeModel>)translator.GetObject(L, oldTop + 1, typeof(UIBinding.Collection<GiftCodeModel>));
                LuaAPI.lua_settop(L, oldTop - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Takes one object and returns a MissionDailyModel converted from the Lua result.
        /// </summary>
        public MissionDailyModel __Gen_Delegate_Imp314(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                var oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                
                translator.PushAny(L, p0);
                
                PCall(L, 1, 1, oldTop);
                MissionDailyModel __gen_ret = (MissionDailyModel)translator.GetObject(L, oldTop + 1, typeof(MissionDailyModel));
                LuaAPI.lua_settop(L, oldTop - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Takes one object and returns a MissionModel converted from the Lua result.
        /// </summary>
        public MissionModel __Gen_Delegate_Imp315(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                var oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                
                translator.PushAny(L, p0);
                
                PCall(L, 1, 1, oldTop);
                MissionModel __gen_ret = (MissionModel)translator.GetObject(L, oldTop + 1, typeof(MissionModel));
                LuaAPI.lua_settop(L, oldTop - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Passes an object and two ints to Lua with zero results requested.
        /// </summary>
        public void __Gen_Delegate_Imp316(object p0, int p1, int p2)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                var oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                
                translator.PushAny(L, p0);
                LuaAPI.xlua_pushinteger(L, p1);
                LuaAPI.xlua_pushinteger(L, p2);
                
                PCall(L, 3, 0, oldTop);
                LuaAPI.lua_settop(L, oldTop - 1);
            }
        }
        
        /// <summary>
        /// Takes one object and returns a UIBinding.Collection of the nested
        /// PopPage_Request.TeamRequestModel type produced by Lua.
        /// </summary>
        public UIBinding.Collection<PopPage_Request.TeamRequestModel> __Gen_Delegate_Imp317(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                var oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                
                translator.PushAny(L, p0);
                
                PCall(L, 1, 1, oldTop);
                UIBinding.Collection<PopPage_Request.TeamRequestModel> __gen_ret = (UIBinding.Collection<PopPage_Request.TeamRequestModel>)translator.GetObject(L, oldTop + 1, typeof(UIBinding.Collection<PopPage_Request.TeamRequestModel>));
                LuaAPI.lua_settop(L, oldTop - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Takes one object and returns the Lua result converted to List&lt;int&gt; by the
        /// translator.
        /// </summary>
        public System.Collections.Generic.List<int> __Gen_Delegate_Imp318(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                var oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                
                translator.PushAny(L, p0);
                
                PCall(L, 1, 1, oldTop);
                // The translator handles the conversion to List<int>, so Lua may return any value
                // the translator can turn into that list. The cast only checks the final type.
                System.Collections.Generic.List<int> __gen_ret = (System.Collections.Generic.List<int>)translator.GetObject(L, oldTop + 1, typeof(System.Collections.Generic.List<int>));
                LuaAPI.lua_settop(L, oldTop - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Passes two objects and an int and returns the Lua result as a string.
        /// </summary>
        public string __Gen_Delegate_Imp319(object p0, object p1, int p2)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                var oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                
                translator.PushAny(L, p0);
                translator.PushAny(L, p1);
                LuaAPI.xlua_pushinteger(L, p2);
                
                PCall(L, 3, 1, oldTop);
                // The string is read with lua_tostring straight from the result slot, before the
                // stack is truncated.
                string __gen_ret = LuaAPI.lua_tostring(L, oldTop + 1);
                LuaAPI.lua_settop(L, oldTop - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Passes an object, an int and a Vector3 to Lua and returns nothing. Vector3 uses its
        /// dedicated translator pusher.
        /// </summary>
        public void __Gen_Delegate_Imp320(object p0, int p1, UnityEngine.Vector3 p2)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                var oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                
                translator.PushAny(L, p0);
                LuaAPI.xlua_pushinteger(L, p1);
                translator.PushUnityEngineVector3(L, p2);
                
                PCall(L, 3, 0, oldTop);
                LuaAPI.lua_settop(L, oldTop - 1);
            }
        }
        
        /// <summary>
        /// Takes one object and returns a UIBinding.Collection of TeamChestMemberItem produced by
        /// Lua.
        /// </summary>
        public UIBinding.Collection<TeamChestMemberItem> __Gen_Delegate_Imp321(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                var oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                
                translator.PushAny(L, p0);
                
                PCall(L, 1, 1, oldTop);
                UIBinding.Collection<TeamChestMemberItem> __gen_ret = (UIBinding.Collection<TeamChestMemberItem>)translator.GetObject(L, oldTop + 1, typeof(UIBinding.Collection<TeamChestMemberItem>));
                LuaAPI.lua_settop(L, oldTop - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Bridges a ref int. Its current value is sent to Lua as the third argument, and the
        /// function's single result becomes its new value.
        /// </summary>
        public void __Gen_Delegate_Imp322(object p0, object p1, ref int p2)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                var oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                
                translator.PushAny(L, p0);
                translator.PushAny(L, p1);
                LuaAPI.xlua_pushinteger(L, p2);
                
                // Three arguments in and one result out. That result exists only to update p2.
                PCall(L, 3, 1, oldTop);
                // For example, p2 = 3 is pushed, Lua returns 4, and the caller sees p2 = 4. A
                // missing or non-integer result reads as 0 under Lua's conversion rules.
                p2 = LuaAPI.xlua_tointeger(L, oldTop + 1);
                LuaAPI.lua_settop(L, oldTop - 1);
            }
        }
        
        /// <summary>
        /// Passes two objects and an int and returns one TeamChestMemberItem converted from the Lua
        /// result.
        /// </summary>
        public TeamChestMemberItem __Gen_Delegate_Imp323(object p0, object p1, int p2)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                var oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                
                translator.PushAny(L, p0);
                translator.PushAny(L, p1);
                LuaAPI.xlua_pushinteger(L, p2);
                
                PCall(L, 3, 1, oldTop);
                TeamChestMemberItem __gen_ret = (TeamChestMemberItem)translator.GetObject(L, oldTop + 1, typeof(TeamChestMemberItem));
                LuaAPI.lua_settop(L, oldTop - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Takes one object and returns a UIBinding.Collection of GiftModel produced by Lua.
        /// </summary>
        public UIBinding.Collection<GiftModel> __Gen_Delegate_Imp324(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                var oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                
                translator.PushAny(L, p0);
                
                PCall(L, 1, 1, oldTop);
                UIBinding.Collection<GiftModel> __gen_ret = (UIBinding.Collection<GiftModel>)translator.GetObject(L, oldTop + 1, typeof(UIBinding.Collection<GiftModel>));
                LuaAPI.lua_settop(L, oldTop - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Passes an object and four floats to Lua with no result.
        /// </summary>
        public void __Gen_Delegate_Imp325(object p0, float p1, float p2, float p3, float p4)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                var oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                
                translator.PushAny(L, p0);
                // Each float is widened to a Lua number (double) by lua_pushnumber, so the values
                // reach Lua without loss.
                LuaAPI.lua_pushnumber(L, p1);
                LuaAPI.lua_pushnumber(L, p2);
                LuaAPI.lua_pushnumber(L, p3);
                LuaAPI.lua_pushnumber(L, p4);
                
                // Five arguments: the object plus the four floats pushed above.
                PCall(L, 5, 0, oldTop);
                LuaAPI.lua_settop(L, oldTop - 1);
            }
        }
        
        /// <summary>
        /// Takes one object and returns a UIBinding.Collection of DataItem produced by Lua.
        /// </summary>
        public UIBinding.Collection<DataItem> __Gen_Delegate_Imp326(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                var oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                
                translator.PushAny(L, p0);
                
                PCall(L, 1, 1, oldTop);
                UIBinding.Collection<DataItem> __gen_ret = (UIBinding.Collection<DataItem>)translator.GetObject(L, oldTop + 1, typeof(UIBinding.Collection<DataItem>));
                LuaAPI.lua_settop(L, oldTop - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Takes one object and returns a UIBinding.Collection of Infobar produced by Lua.
        /// </summary>
        public UIBinding.Collection<Infobar> __Gen_Delegate_Imp327(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                var oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                
                translator.PushAny(L, p0);
                
                PCall(L, 1, 1, oldTop);
                UIBinding.Collection<Infobar> __gen_ret = (UIBinding.Collection<Infobar>)translator.GetObject(L, oldTop + 1, typeof(UIBinding.Collection<Infobar>));
                LuaAPI.lua_settop(L, oldTop - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Combines a bool return with a ref int. The Lua function receives p3's current value as
        /// its fourth argument and returns a bool plus p3's new value.
        /// </summary>
        public bool __Gen_Delegate_Imp328(object p0, object p1, int p2, ref int p3)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                var oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                
                translator.PushAny(L, p0);
                translator.PushAny(L, p1);
                LuaAPI.xlua_pushinteger(L, p2);
                LuaAPI.xlua_pushinteger(L, p3);
                
                // Four arguments pushed and two results requested: the bool and the replacement
                // for p3.
                PCall(L, 4, 2, oldTop);
                // The second result updates p3. With oldTop = 5 the bool is read from slot 6 and
                // the new p3 from slot 7.
                p3 = LuaAPI.xlua_tointeger(L, oldTop + 2);
                // The bool uses Lua truthiness, like the other bool-returning bridge. Both values
                // are read before lua_settop clears the stack.
                bool __gen_ret = LuaAPI.lua_toboolean(L, oldTop + 1);
                LuaAPI.lua_settop(L, oldTop - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Takes one object and returns a UIBinding.Collection of the nested
        /// PopPage_VersusPage.BattleItemModel type produced by Lua.
        /// </summary>
        public UIBinding.Collection<PopPage_VersusPage.BattleItemModel> __Gen_Delegate_Imp329(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                var oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                
                translator.PushAny(L, p0);
                
                PCall(L, 1, 1, oldTop);
                UIBinding.Collection<PopPage_VersusPage.BattleItemModel> __gen_ret = (UIBinding.Collection<PopPage_VersusPage.BattleItemModel>)translator.GetObject(L, oldTop + 1, typeof(UIBinding.Collection<PopPage_VersusPage.BattleItemModel>));
                LuaAPI.lua_settop(L, oldTop - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Takes one object and returns a UIBinding.Collection of TopPlayerModel produced by Lua.
        /// </summary>
        public UIBinding.Collection<TopPlayerModel> __Gen_Delegate_Imp330(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                var oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                
                translator.PushAny(L, p0);
                
                PCall(L, 1, 1, oldTop);
                UIBinding.Collection<TopPlayerModel> __gen_ret = (UIBinding.Collection<TopPlayerModel>)translator.GetObject(L, oldTop + 1, typeof(UIBinding.Collection<TopPlayerModel>));
                LuaAPI.lua_settop(L, oldTop - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Passes two objects and two ints to Lua with zero results requested.
        /// </summary>
        public void __Gen_Delegate_Imp331(object p0, object p1, int p2, int p3)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                var oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                
                translator.PushAny(L, p0);
                translator.PushAny(L, p1);
                LuaAPI.xlua_pushinteger(L, p2);
                LuaAPI.xlua_pushinteger(L, p3);
                
                PCall(L, 4, 0, oldTop);
                LuaAPI.lua_settop(L, oldTop - 1);
            }
        }
        
        /// <summary>
        /// Takes one object and returns a UIBinding.Collection of LastPlayersModel produced by Lua.
        /// </summary>
        public UIBinding.Collection<LastPlayersModel> __Gen_Delegate_Imp332(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                var oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                
                translator.PushAny(L, p0);
                
                PCall(L, 1, 1, oldTop);
                UIBinding.Collection<LastPlayersModel> __gen_ret = (UIBinding.Collection<LastPlayersModel>)translator.GetObject(L, oldTop + 1, typeof(UIBinding.Collection<LastPlayersModel>));
                LuaAPI.lua_settop(L, oldTop - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Takes one object and returns a UIBinding.Collection of TopTeamModel produced by Lua.
        /// </summary>
        public UIBinding.Collection<TopTeamModel> __Gen_Delegate_Imp333(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                var oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                
                translator.PushAny(L, p0);
                
                PCall(L, 1, 1, oldTop);
                UIBinding.Collection<TopTeamModel> __gen_ret = (UIBinding.Collection<TopTeamModel>)translator.GetObject(L, oldTop + 1, typeof(UIBinding.Collection<TopTeamModel>));
                LuaAPI.lua_settop(L, oldTop - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Takes one object and returns a UIBinding.Collection of EquipItem produced by Lua. Like
        /// every bridge here, it reads the result before restoring the stack to oldTop - 1.
        /// </summary>
        public UIBinding.Collection<EquipItem> __Gen_Delegate_Imp334(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                var oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                
                translator.PushAny(L, p0);
                
                PCall(L, 1, 1, oldTop);
                UIBinding.Collection<EquipItem> __gen_ret = (UIBinding.Collection<EquipItem>)translator.GetObject(L, oldTop + 1, typeof(UIBinding.Collection<EquipItem>));
                LuaAPI.lua_settop(L, oldTop - 1);
                return __gen_ret;
            }
        }
        
    }
}
