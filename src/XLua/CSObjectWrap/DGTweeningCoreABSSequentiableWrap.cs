/*
 * Registers DG.Tweening.Core.ABSSequentiable with xLua so Lua can refer to the type. It has no
 * instance methods, getters or setters, and its creator only raises an error.
 */
namespace XLua.CSObjectWrap
{
    using System;
    using LuaAPI = XLua.LuaDLL.Lua;

    public class DGTweeningCoreABSSequentiableWrap
    {
        public DGTweeningCoreABSSequentiableWrap()
        {
        }

        public static void __Register(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            Type type = typeof(DG.Tweening.Core.ABSSequentiable);
            Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

            Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
            Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int __CreateInstance(IntPtr L)
        {
            // Calling the type as a constructor from Lua ends in this error, whatever arguments
            // are given.
            return LuaAPI.luaL_error(L, "DG.Tweening.Core.ABSSequentiable does not have a constructor!");
        }
    }
}
