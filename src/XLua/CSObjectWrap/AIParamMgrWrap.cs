/*
 * Exposes AIParamMgr to Lua through xLua. __Register adds no instance members and puts four static
 * functions plus a constructor on the class table. Each static callback reads one integer from Lua
 * stack slot 1, calls the matching AIParamMgr method and pushes one result. It returns 1, the
 * number of values left for Lua. Any C# exception becomes a Lua error carrying the exception text.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;

namespace XLua.CSObjectWrap
{
    public class AIParamMgrWrap 
	{
		public static void __Register(RealStatePtr L)
		{
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			Type type = typeof(AIParamMgr);
			
			// The zero counts mean no instance methods, getters or setters are registered for
			// AIParamMgr objects.
			Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
			Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

            Utils.BeginClassRegister(type, L, __CreateInstance, 5, 0, 0);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "GetSelectTargetDp", _m_GetSelectTargetDp_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "GetAIFireDelayArea", _m_GetAIFireDelayArea_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "GetAIFireDelayDis", _m_GetAIFireDelayDis_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "GetUseBodyAimFac", _m_GetUseBodyAimFac_xlua_st_);
            
			Utils.EndClassRegister(type, L, translator);
		}
		
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Only a call with exactly one value on the stack builds an instance. The called
                // class table takes that slot, so no constructor arguments are accepted.
                if(LuaAPI.lua_gettop(L) == 1)
                {
                    
                    AIParamMgr gen_ret = new AIParamMgr();
                    translator.Push(L, gen_ret);
                    return 1;
                }
                
            }
            catch(Exception gen_e) {
                // Raises the exception text as a Lua error instead of letting the C# exception
                // cross into Lua.
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Any other argument count reaches this error.
            return LuaAPI.luaL_error(L, "invalid arguments to AIParamMgr constructor!");
            
        }
        
		
        
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GetSelectTargetDp_xlua_st_(RealStatePtr L)
        {
            try {
            
			    // The integer read from slot 1 is passed straight to the static method, and the
			    // float result is pushed as a Lua number.
			    int act = LuaAPI.xlua_tointeger(L, 1);
			    
			    
                float gen_ret = AIParamMgr.GetSelectTargetDp( act );
                LuaAPI.lua_pushnumber(L, gen_ret);
            
                return 1;
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GetAIFireDelayArea_xlua_st_(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
			    int shellLv = LuaAPI.xlua_tointeger(L, 1);
			    
			    
                AIFireDelayArea gen_ret = AIParamMgr.GetAIFireDelayArea( shellLv );
                // The result is not a plain number, so it goes through the translator to be
                // wrapped as a Lua value.
                translator.Push(L, gen_ret);
            
                return 1;
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GetAIFireDelayDis_xlua_st_(RealStatePtr L)
        {
            try {
            
			    int shellLv = LuaAPI.xlua_tointeger(L, 1);
			    
			    
                float gen_ret = AIParamMgr.GetAIFireDelayDis( shellLv );
                LuaAPI.lua_pushnumber(L, gen_ret);
            
                return 1;
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GetUseBodyAimFac_xlua_st_(RealStatePtr L)
        {
            try {
            
			    // Same pattern as the other float getters: one integer argument in, one Lua number
			    // out.
			    int weaponId = LuaAPI.xlua_tointeger(L, 1);
			    
			    
                float gen_ret = AIParamMgr.GetUseBodyAimFac( weaponId );
                LuaAPI.lua_pushnumber(L, gen_ret);
            
                return 1;
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
    }
}
