/*
 * Lets a Lua function be called from C# as a method that takes one bool and returns an object of a
 * specific interface type. Each method here locks the Lua environment, then pushes the error
 * handler and the referenced Lua function. It then pushes the bool, calls for one result, converts
 * that result through the environment's translator and trims the stack back before returning. The
 * methods differ only in that target type, from ITankEtcInfoCfgData to IAnimationCfgData. They all
 * share the bridge's luaEnv, errorFuncRef and luaReference. Taking the lock must come first, so
 * that no other code holding luaEnvLock can touch the Lua stack mid-call.
 */
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;


namespace XLua
{
    public partial class DelegateBridge : DelegateBridgeBase
    {
        
        
        /// <summary>
        /// Runs the Lua function held by this bridge with p0 as its only argument and returns its
        /// single result converted to ITankEtcInfoCfgData. Every later method in this file follows
        /// this same sequence step for step, so the reasoning noted here applies to each of them.
        /// </summary>
        public ITankEtcInfoCfgData __Gen_Delegate_Imp381(bool p0)
        {
            // The lock is taken before any stack access and held until the return value has been
            // read. The Lua state has a single stack, so a second thread pushing between
            // pcall_prepare and lua_settop would shift every index computed from errFunc.
            lock (luaEnv.luaEnvLock)
            {
                
                // rawL is the raw Lua state handle that every LuaAPI call below works on; it is
                // read inside the lock so the whole sequence uses one state.
                var L = luaEnv.rawL;
                // pcall_prepare pushes the handler stored under errorFuncRef and then the function
                // stored under luaReference, and returns the handler's stack slot. Example: with 3
                // values already on the stack, the handler lands at 4 (errFunc = 4) and the
                // function at 5.
                int errFunc = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                // The translator is only needed after the call, to turn the Lua result into a C#
                // object; it is fetched here so that every read of the environment happens inside
                // the lock.
                var translator = luaEnv.translator;
                // p0 becomes the single argument, pushed just above the function; in the example
                // it sits at slot 6, and it reaches Lua as a true boolean, not a number.
                LuaAPI.lua_pushboolean(L, p0);
                
                // The 1, 1 pair means one argument in and one result out, and errFunc names the
                // handler slot. The call consumes the function and its argument, so the result
                // ends up in the function's old slot, errFunc + 1 (slot 5 in the example).
                PCall(L, 1, 1, errFunc);
                
                // GetObject reads slot errFunc + 1 and converts it toward ITankEtcInfoCfgData. The
                // C# cast then succeeds for a null reference or a matching object, and throws
                // InvalidCastException for any other object.
                ITankEtcInfoCfgData __gen_ret = (ITankEtcInfoCfgData)translator.GetObject(L, errFunc + 1, typeof(ITankEtcInfoCfgData));
                // Setting the top to errFunc - 1 drops the result and the handler together,
                // returning the stack to its height before pcall_prepare (3 in the example), so
                // repeated calls don't grow the stack.
                LuaAPI.lua_settop(L, errFunc - 1);
                // __gen_ret is a C# variable, not a Lua stack slot, so it survives the lua_settop
                // above and can be returned after the stack is restored.
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Yields ITankMiscCfgData by the same locked push-call-convert sequence as Imp381; only
        /// the typeof argument and the cast change, and both must name the same type.
        /// </summary>
        public ITankMiscCfgData __Gen_Delegate_Imp382(bool p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                
                var L = luaEnv.rawL;
                int errFunc = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                LuaAPI.lua_pushboolean(L, p0);
                
                PCall(L, 1, 1, errFunc);
                
                ITankMiscCfgData __gen_ret = (ITankMiscCfgData)translator.GetObject(L, errFunc + 1, typeof(ITankMiscCfgData));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Yields ITankSubassemblyCfgData; the bool is forwarded untouched as the Lua function's
        /// only argument, so any meaning it carries is decided on the Lua side.
        /// </summary>
        public ITankSubassemblyCfgData __Gen_Delegate_Imp383(bool p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                
                var L = luaEnv.rawL;
                int errFunc = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                LuaAPI.lua_pushboolean(L, p0);
                
                PCall(L, 1, 1, errFunc);
                
                ITankSubassemblyCfgData __gen_ret = (ITankSubassemblyCfgData)translator.GetObject(L, errFunc + 1, typeof(ITankSubassemblyCfgData));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Yields ITankModuleCfgData; luaReference is the same on every call to this bridge, so
        /// each call runs the same Lua function and only p0 varies.
        /// </summary>
        public ITankModuleCfgData __Gen_Delegate_Imp384(bool p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                
                var L = luaEnv.rawL;
                int errFunc = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                LuaAPI.lua_pushboolean(L, p0);
                
                PCall(L, 1, 1, errFunc);
                
                ITankModuleCfgData __gen_ret = (ITankModuleCfgData)translator.GetObject(L, errFunc + 1, typeof(ITankModuleCfgData));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Yields ITankTechnologyCfgData; the result is read from errFunc + 1 rather than from the
        /// stack top, which matches because exactly one result is requested.
        /// </summary>
        public ITankTechnologyCfgData __Gen_Delegate_Imp385(bool p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                
                var L = luaEnv.rawL;
                int errFunc = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                LuaAPI.lua_pushboolean(L, p0);
                
                PCall(L, 1, 1, errFunc);
                
                ITankTechnologyCfgData __gen_ret = (ITankTechnologyCfgData)translator.GetObject(L, errFunc + 1, typeof(ITankTechnologyCfgData));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Yields ITankPhysicalParamCfgData; with one result requested, a Lua function that returns
        /// nothing leaves nil in that slot, and one that returns several keeps only the first.
        /// </summary>
        public ITankPhysicalParamCfgData __Gen_Delegate_Imp386(bool p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                
                var L = luaEnv.rawL;
                int errFunc = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                LuaAPI.lua_pushboolean(L, p0);
                
                PCall(L, 1, 1, errFunc);
                
                ITankPhysicalParamCfgData __gen_ret = (ITankPhysicalParamCfgData)translator.GetObject(L, errFunc + 1, typeof(ITankPhysicalParamCfgData));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Yields ITankBlueprintCfgData; the stack is restored with lua_settop rather than a fixed
        /// pop count, so handler and result are cleared wherever the stack stood on entry.
        /// </summary>
        public ITankBlueprintCfgData __Gen_Delegate_Imp387(bool p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                
                var L = luaEnv.rawL;
                int errFunc = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                LuaAPI.lua_pushboolean(L, p0);
                
                PCall(L, 1, 1, errFunc);
                
                ITankBlueprintCfgData __gen_ret = (ITankBlueprintCfgData)translator.GetObject(L, errFunc + 1, typeof(ITankBlueprintCfgData));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Yields ITankUpgradeAttrCfgData; any other code that locks the same luaEnvLock waits
        /// while this call runs, so their stack work cannot interleave with this one.
        /// </summary>
        public ITankUpgradeAttrCfgData __Gen_Delegate_Imp388(bool p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                
                var L = luaEnv.rawL;
                int errFunc = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                LuaAPI.lua_pushboolean(L, p0);
                
                PCall(L, 1, 1, errFunc);
                
                ITankUpgradeAttrCfgData __gen_ret = (ITankUpgradeAttrCfgData)translator.GetObject(L, errFunc + 1, typeof(ITankUpgradeAttrCfgData));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Yields IDailySelectionCfgData; L, errFunc and translator are locals of this call, so
        /// nothing from one invocation carries into the next apart from the Lua state itself.
        /// </summary>
        public IDailySelectionCfgData __Gen_Delegate_Imp389(bool p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                
                var L = luaEnv.rawL;
                int errFunc = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                LuaAPI.lua_pushboolean(L, p0);
                
                PCall(L, 1, 1, errFunc);
                
                IDailySelectionCfgData __gen_ret = (IDailySelectionCfgData)translator.GetObject(L, errFunc + 1, typeof(IDailySelectionCfgData));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Yields ITankCollisionCfgData; the translator, not the Lua API, performs the conversion,
        /// so how a Lua value maps to this interface is decided there.
        /// </summary>
        public ITankCollisionCfgData __Gen_Delegate_Imp390(bool p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                
                var L = luaEnv.rawL;
                int errFunc = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                LuaAPI.lua_pushboolean(L, p0);
                
                PCall(L, 1, 1, errFunc);
                
                ITankCollisionCfgData __gen_ret = (ITankCollisionCfgData)translator.GetObject(L, errFunc + 1, typeof(ITankCollisionCfgData));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Yields ILeagueCfgData; the result has to be read before lua_settop, because once the top
        /// drops below errFunc + 1 that slot no longer holds the value.
        /// </summary>
        public ILeagueCfgData __Gen_Delegate_Imp391(bool p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                
                var L = luaEnv.rawL;
                int errFunc = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                LuaAPI.lua_pushboolean(L, p0);
                
                PCall(L, 1, 1, errFunc);
                
                ILeagueCfgData __gen_ret = (ILeagueCfgData)translator.GetObject(L, errFunc + 1, typeof(ILeagueCfgData));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Yields ILeagueSupplyBoxCfgData; pcall_prepare must run before the argument push, because
        /// the function has to sit below its argument for the call to see p0 as its first
        /// parameter.
        /// </summary>
        public ILeagueSupplyBoxCfgData __Gen_Delegate_Imp392(bool p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                
                var L = luaEnv.rawL;
                int errFunc = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                LuaAPI.lua_pushboolean(L, p0);
                
                PCall(L, 1, 1, errFunc);
                
                ILeagueSupplyBoxCfgData __gen_ret = (ILeagueSupplyBoxCfgData)translator.GetObject(L, errFunc + 1, typeof(ILeagueSupplyBoxCfgData));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Yields IBattleSupplyBoxOrdCfgData; the argument count 1 matches the single
        /// lua_pushboolean, and a different count would shift which slot the call treats as the
        /// function.
        /// </summary>
        public IBattleSupplyBoxOrdCfgData __Gen_Delegate_Imp393(bool p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                
                var L = luaEnv.rawL;
                int errFunc = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                LuaAPI.lua_pushboolean(L, p0);
                
                PCall(L, 1, 1, errFunc);
                
                IBattleSupplyBoxOrdCfgData __gen_ret = (IBattleSupplyBoxOrdCfgData)translator.GetObject(L, errFunc + 1, typeof(IBattleSupplyBoxOrdCfgData));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Yields ILeagueBattleRewardCfgData; errFunc is computed once and reused for the call, the
        /// result slot and the cleanup, so all three agree on one stack layout.
        /// </summary>
        public ILeagueBattleRewardCfgData __Gen_Delegate_Imp394(bool p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                
                var L = luaEnv.rawL;
                int errFunc = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                LuaAPI.lua_pushboolean(L, p0);
                
                PCall(L, 1, 1, errFunc);
                
                ILeagueBattleRewardCfgData __gen_ret = (ILeagueBattleRewardCfgData)translator.GetObject(L, errFunc + 1, typeof(ILeagueBattleRewardCfgData));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Yields ISupplyBoxCfgData; with the example stack of height 3, the handler is at 4, the
        /// result is at 5 after the call, and lua_settop(L, 3) removes both.
        /// </summary>
        public ISupplyBoxCfgData __Gen_Delegate_Imp395(bool p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                
                var L = luaEnv.rawL;
                int errFunc = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                LuaAPI.lua_pushboolean(L, p0);
                
                PCall(L, 1, 1, errFunc);
                
                ISupplyBoxCfgData __gen_ret = (ISupplyBoxCfgData)translator.GetObject(L, errFunc + 1, typeof(ISupplyBoxCfgData));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Yields IPvpMatchCfgData; the typeof argument tells GetObject which C# type the Lua value
        /// is wanted as, and the cast then gives the method its declared return type.
        /// </summary>
        public IPvpMatchCfgData __Gen_Delegate_Imp396(bool p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                
                var L = luaEnv.rawL;
                int errFunc = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                LuaAPI.lua_pushboolean(L, p0);
                
                PCall(L, 1, 1, errFunc);
                
                IPvpMatchCfgData __gen_ret = (IPvpMatchCfgData)translator.GetObject(L, errFunc + 1, typeof(IPvpMatchCfgData));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Yields IBasicAttrCfgData; this body matches the others line for line, so a change to the
        /// calling sequence has to be made in each of them alike.
        /// </summary>
        public IBasicAttrCfgData __Gen_Delegate_Imp397(bool p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                
                var L = luaEnv.rawL;
                int errFunc = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                LuaAPI.lua_pushboolean(L, p0);
                
                PCall(L, 1, 1, errFunc);
                
                IBasicAttrCfgData __gen_ret = (IBasicAttrCfgData)translator.GetObject(L, errFunc + 1, typeof(IBasicAttrCfgData));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Yields ITankFixedAttrCfgData; both true and false go through lua_pushboolean, so the Lua
        /// function always receives a Lua boolean.
        /// </summary>
        public ITankFixedAttrCfgData __Gen_Delegate_Imp398(bool p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                
                var L = luaEnv.rawL;
                int errFunc = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                LuaAPI.lua_pushboolean(L, p0);
                
                PCall(L, 1, 1, errFunc);
                
                ITankFixedAttrCfgData __gen_ret = (ITankFixedAttrCfgData)translator.GetObject(L, errFunc + 1, typeof(ITankFixedAttrCfgData));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Yields IAICfgData; if GetObject yields null, the cast passes it through and the method
        /// returns null rather than throwing.
        /// </summary>
        public IAICfgData __Gen_Delegate_Imp399(bool p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                
                var L = luaEnv.rawL;
                int errFunc = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                LuaAPI.lua_pushboolean(L, p0);
                
                PCall(L, 1, 1, errFunc);
                
                IAICfgData __gen_ret = (IAICfgData)translator.GetObject(L, errFunc + 1, typeof(IAICfgData));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Yields IBattlefiledEtcCfgData with the common sequence: lock, prepare handler and
        /// function, push p0, call for one result, convert, trim, return.
        /// </summary>
        public IBattlefiledEtcCfgData __Gen_Delegate_Imp400(bool p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                
                var L = luaEnv.rawL;
                int errFunc = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                LuaAPI.lua_pushboolean(L, p0);
                
                PCall(L, 1, 1, errFunc);
                
                IBattlefiledEtcCfgData __gen_ret = (IBattlefiledEtcCfgData)translator.GetObject(L, errFunc + 1, typeof(IBattlefiledEtcCfgData));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Yields IIapCfgData; nothing here caches the converted object, so each call runs the Lua
        /// function again and converts a fresh result.
        /// </summary>
        public IIapCfgData __Gen_Delegate_Imp401(bool p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                
                var L = luaEnv.rawL;
                int errFunc = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                LuaAPI.lua_pushboolean(L, p0);
                
                PCall(L, 1, 1, errFunc);
                
                IIapCfgData __gen_ret = (IIapCfgData)translator.GetObject(L, errFunc + 1, typeof(IIapCfgData));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Yields IWeaponCfgData; because the lock is held across PCall, the Lua function runs with
        /// luaEnvLock held, and other threads waiting on that lock stay blocked until it returns.
        /// </summary>
        public IWeaponCfgData __Gen_Delegate_Imp402(bool p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                
                var L = luaEnv.rawL;
                int errFunc = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                LuaAPI.lua_pushboolean(L, p0);
                
                PCall(L, 1, 1, errFunc);
                
                IWeaponCfgData __gen_ret = (IWeaponCfgData)translator.GetObject(L, errFunc + 1, typeof(IWeaponCfgData));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Yields ITurretCfgData; the handler pushed from errorFuncRef stays below the function
        /// during the call, which is why it is still there for lua_settop to remove afterwards.
        /// </summary>
        public ITurretCfgData __Gen_Delegate_Imp403(bool p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                
                var L = luaEnv.rawL;
                int errFunc = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                LuaAPI.lua_pushboolean(L, p0);
                
                PCall(L, 1, 1, errFunc);
                
                ITurretCfgData __gen_ret = (ITurretCfgData)translator.GetObject(L, errFunc + 1, typeof(ITurretCfgData));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Yields IBarrelCfgData; the method adds no checks of its own on p0 or on the result, so
        /// any validation happens in the Lua function or the translator.
        /// </summary>
        public IBarrelCfgData __Gen_Delegate_Imp404(bool p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                
                var L = luaEnv.rawL;
                int errFunc = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                LuaAPI.lua_pushboolean(L, p0);
                
                PCall(L, 1, 1, errFunc);
                
                IBarrelCfgData __gen_ret = (IBarrelCfgData)translator.GetObject(L, errFunc + 1, typeof(IBarrelCfgData));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Yields ITankParamScaleCfgData; a normal return leaves the stack at the height it had on
        /// entry, so surrounding code finds its own slots where it left them.
        /// </summary>
        public ITankParamScaleCfgData __Gen_Delegate_Imp405(bool p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                
                var L = luaEnv.rawL;
                int errFunc = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                LuaAPI.lua_pushboolean(L, p0);
                
                PCall(L, 1, 1, errFunc);
                
                ITankParamScaleCfgData __gen_ret = (ITankParamScaleCfgData)translator.GetObject(L, errFunc + 1, typeof(ITankParamScaleCfgData));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Yields ICoatCfgData; errorFuncRef and luaReference are only read, never changed, so the
        /// same bridge can be invoked any number of times.
        /// </summary>
        public ICoatCfgData __Gen_Delegate_Imp406(bool p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                
                var L = luaEnv.rawL;
                int errFunc = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                LuaAPI.lua_pushboolean(L, p0);
                
                PCall(L, 1, 1, errFunc);
                
                ICoatCfgData __gen_ret = (ICoatCfgData)translator.GetObject(L, errFunc + 1, typeof(ICoatCfgData));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Yields ITankArmorCfgData; if conversion throws, the lock statement still releases
        /// luaEnvLock as the exception leaves the block.
        /// </summary>
        public ITankArmorCfgData __Gen_Delegate_Imp407(bool p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                
                var L = luaEnv.rawL;
                int errFunc = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                LuaAPI.lua_pushboolean(L, p0);
                
                PCall(L, 1, 1, errFunc);
                
                ITankArmorCfgData __gen_ret = (ITankArmorCfgData)translator.GetObject(L, errFunc + 1, typeof(ITankArmorCfgData));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Yields ITeamPvpBonusCfgData; like the rest, one Lua value goes in as the bool and one
        /// Lua value comes back to be converted.
        /// </summary>
        public ITeamPvpBonusCfgData __Gen_Delegate_Imp408(bool p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                
                var L = luaEnv.rawL;
                int errFunc = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                LuaAPI.lua_pushboolean(L, p0);
                
                PCall(L, 1, 1, errFunc);
                
                ITeamPvpBonusCfgData __gen_ret = (ITeamPvpBonusCfgData)translator.GetObject(L, errFunc + 1, typeof(ITeamPvpBonusCfgData));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Yields IActModeCfgData; the errFunc + 1 read works because the call replaced the
        /// function slot with its result and cleared the argument slot above it.
        /// </summary>
        public IActModeCfgData __Gen_Delegate_Imp409(bool p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                
                var L = luaEnv.rawL;
                int errFunc = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                LuaAPI.lua_pushboolean(L, p0);
                
                PCall(L, 1, 1, errFunc);
                
                IActModeCfgData __gen_ret = (IActModeCfgData)translator.GetObject(L, errFunc + 1, typeof(IActModeCfgData));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Yields IVipCfgData; translator comes from the same luaEnv as rawL, so the conversion
        /// reads the value from the state that produced it.
        /// </summary>
        public IVipCfgData __Gen_Delegate_Imp410(bool p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                
                var L = luaEnv.rawL;
                int errFunc = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                LuaAPI.lua_pushboolean(L, p0);
                
                PCall(L, 1, 1, errFunc);
                
                IVipCfgData __gen_ret = (IVipCfgData)translator.GetObject(L, errFunc + 1, typeof(IVipCfgData));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Yields IAvatarCfgData; PCall receives L directly rather than reading luaEnv again, so
        /// the call uses the same state handle captured under the lock.
        /// </summary>
        public IAvatarCfgData __Gen_Delegate_Imp411(bool p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                
                var L = luaEnv.rawL;
                int errFunc = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                LuaAPI.lua_pushboolean(L, p0);
                
                PCall(L, 1, 1, errFunc);
                
                IAvatarCfgData __gen_ret = (IAvatarCfgData)translator.GetObject(L, errFunc + 1, typeof(IAvatarCfgData));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Yields IRegisterRewardCfgData; traced from an empty stack: errFunc = 1, the function and
        /// then the result at 2, p0 at 3, and lua_settop(L, 0) empties the stack again.
        /// </summary>
        public IRegisterRewardCfgData __Gen_Delegate_Imp412(bool p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                
                var L = luaEnv.rawL;
                int errFunc = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                LuaAPI.lua_pushboolean(L, p0);
                
                PCall(L, 1, 1, errFunc);
                
                IRegisterRewardCfgData __gen_ret = (IRegisterRewardCfgData)translator.GetObject(L, errFunc + 1, typeof(IRegisterRewardCfgData));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Yields IFestivalLoginRwdCfgData; the lock object belongs to luaEnv rather than to this
        /// bridge, so bridges sharing one environment also share the lock.
        /// </summary>
        public IFestivalLoginRwdCfgData __Gen_Delegate_Imp413(bool p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                
                var L = luaEnv.rawL;
                int errFunc = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                LuaAPI.lua_pushboolean(L, p0);
                
                PCall(L, 1, 1, errFunc);
                
                IFestivalLoginRwdCfgData __gen_ret = (IFestivalLoginRwdCfgData)translator.GetObject(L, errFunc + 1, typeof(IFestivalLoginRwdCfgData));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Yields IDailyLoginRwdCfgData; after lua_settop no slot of this call holds the Lua value;
        /// only the converted C# object remains.
        /// </summary>
        public IDailyLoginRwdCfgData __Gen_Delegate_Imp414(bool p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                
                var L = luaEnv.rawL;
                int errFunc = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                LuaAPI.lua_pushboolean(L, p0);
                
                PCall(L, 1, 1, errFunc);
                
                IDailyLoginRwdCfgData __gen_ret = (IDailyLoginRwdCfgData)translator.GetObject(L, errFunc + 1, typeof(IDailyLoginRwdCfgData));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Yields IDailyPeriodRwdCfgData; one push gives the argument count 1 passed to PCall, and
        /// one expected value gives the result count 1.
        /// </summary>
        public IDailyPeriodRwdCfgData __Gen_Delegate_Imp415(bool p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                
                var L = luaEnv.rawL;
                int errFunc = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                LuaAPI.lua_pushboolean(L, p0);
                
                PCall(L, 1, 1, errFunc);
                
                IDailyPeriodRwdCfgData __gen_ret = (IDailyPeriodRwdCfgData)translator.GetObject(L, errFunc + 1, typeof(IDailyPeriodRwdCfgData));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Yields ICommonActivityResRwdCfgData; the translator local is not used until after PCall,
        /// so the Lua function runs before any conversion work begins.
        /// </summary>
        public ICommonActivityResRwdCfgData __Gen_Delegate_Imp416(bool p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                
                var L = luaEnv.rawL;
                int errFunc = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                LuaAPI.lua_pushboolean(L, p0);
                
                PCall(L, 1, 1, errFunc);
                
                ICommonActivityResRwdCfgData __gen_ret = (ICommonActivityResRwdCfgData)translator.GetObject(L, errFunc + 1, typeof(ICommonActivityResRwdCfgData));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Yields ICommonActivityFightRwdCfgData; its body is the shared sequence with only the
        /// target interface changed, so it treats every input as Imp381 does.
        /// </summary>
        public ICommonActivityFightRwdCfgData __Gen_Delegate_Imp417(bool p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                
                var L = luaEnv.rawL;
                int errFunc = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                LuaAPI.lua_pushboolean(L, p0);
                
                PCall(L, 1, 1, errFunc);
                
                ICommonActivityFightRwdCfgData __gen_ret = (ICommonActivityFightRwdCfgData)translator.GetObject(L, errFunc + 1, typeof(ICommonActivityFightRwdCfgData));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Yields IShareRwdCfg; the conversion target is this interface, so the Lua side has to
        /// return something the translator can present as an IShareRwdCfg.
        /// </summary>
        public IShareRwdCfg __Gen_Delegate_Imp418(bool p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                
                var L = luaEnv.rawL;
                int errFunc = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                LuaAPI.lua_pushboolean(L, p0);
                
                PCall(L, 1, 1, errFunc);
                
                IShareRwdCfg __gen_ret = (IShareRwdCfg)translator.GetObject(L, errFunc + 1, typeof(IShareRwdCfg));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Yields IFestivalExchangeCfgData; handler, function and argument take three slots in that
        /// order, and cleanup removes the two that remain after the call.
        /// </summary>
        public IFestivalExchangeCfgData __Gen_Delegate_Imp419(bool p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                
                var L = luaEnv.rawL;
                int errFunc = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                LuaAPI.lua_pushboolean(L, p0);
                
                PCall(L, 1, 1, errFunc);
                
                IFestivalExchangeCfgData __gen_ret = (IFestivalExchangeCfgData)translator.GetObject(L, errFunc + 1, typeof(IFestivalExchangeCfgData));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Yields IBulletinCfgData; errFunc is relative to whatever was already on the stack, so
        /// the method does not assume an empty stack on entry.
        /// </summary>
        public IBulletinCfgData __Gen_Delegate_Imp420(bool p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                
                var L = luaEnv.rawL;
                int errFunc = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                LuaAPI.lua_pushboolean(L, p0);
                
                PCall(L, 1, 1, errFunc);
                
                IBulletinCfgData __gen_ret = (IBulletinCfgData)translator.GetObject(L, errFunc + 1, typeof(IBulletinCfgData));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Yields IAchievementCfgData; p0 is positional, being the first and only value the Lua
        /// function receives.
        /// </summary>
        public IAchievementCfgData __Gen_Delegate_Imp421(bool p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                
                var L = luaEnv.rawL;
                int errFunc = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                LuaAPI.lua_pushboolean(L, p0);
                
                PCall(L, 1, 1, errFunc);
                
                IAchievementCfgData __gen_ret = (IAchievementCfgData)translator.GetObject(L, errFunc + 1, typeof(IAchievementCfgData));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Yields IFestivalOverviewCfgData; rawL is read after taking the lock, so the handle and
        /// the lock belong to the same environment for the whole call.
        /// </summary>
        public IFestivalOverviewCfgData __Gen_Delegate_Imp422(bool p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                
                var L = luaEnv.rawL;
                int errFunc = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                LuaAPI.lua_pushboolean(L, p0);
                
                PCall(L, 1, 1, errFunc);
                
                IFestivalOverviewCfgData __gen_ret = (IFestivalOverviewCfgData)translator.GetObject(L, errFunc + 1, typeof(IFestivalOverviewCfgData));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Yields IGiftCodeExchangeCfgData; the handler slot given to PCall is the errFunc returned
        /// by pcall_prepare, keeping the handler paired with this call.
        /// </summary>
        public IGiftCodeExchangeCfgData __Gen_Delegate_Imp423(bool p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                
                var L = luaEnv.rawL;
                int errFunc = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                LuaAPI.lua_pushboolean(L, p0);
                
                PCall(L, 1, 1, errFunc);
                
                IGiftCodeExchangeCfgData __gen_ret = (IGiftCodeExchangeCfgData)translator.GetObject(L, errFunc + 1, typeof(IGiftCodeExchangeCfgData));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Yields IEventsLimitData; the sequence is identical, so the traced example (entry height
        /// 3, handler 4, result 5, trimmed back to 3) applies here unchanged.
        /// </summary>
        public IEventsLimitData __Gen_Delegate_Imp424(bool p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                
                var L = luaEnv.rawL;
                int errFunc = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                LuaAPI.lua_pushboolean(L, p0);
                
                PCall(L, 1, 1, errFunc);
                
                IEventsLimitData __gen_ret = (IEventsLimitData)translator.GetObject(L, errFunc + 1, typeof(IEventsLimitData));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Yields IPhotonCfgData; the trim uses errFunc - 1, one below the handler, which is the
        /// height the stack had before pcall_prepare pushed anything.
        /// </summary>
        public IPhotonCfgData __Gen_Delegate_Imp425(bool p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                
                var L = luaEnv.rawL;
                int errFunc = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                LuaAPI.lua_pushboolean(L, p0);
                
                PCall(L, 1, 1, errFunc);
                
                IPhotonCfgData __gen_ret = (IPhotonCfgData)translator.GetObject(L, errFunc + 1, typeof(IPhotonCfgData));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Yields IAnimationCfgData with the full sequence; like the others, it returns only after
        /// lua_settop has restored the stack.
        /// </summary>
        public IAnimationCfgData __Gen_Delegate_Imp426(bool p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                
                var L = luaEnv.rawL;
                int errFunc = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                var translator = luaEnv.translator;
                LuaAPI.lua_pushboolean(L, p0);
                
                PCall(L, 1, 1, errFunc);
                
                IAnimationCfgData __gen_ret = (IAnimationCfgData)translator.GetObject(L, errFunc + 1, typeof(IAnimationCfgData));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        
    }
}
