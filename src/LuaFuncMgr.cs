/*
 * Binds global Lua functions from an XLua environment to typed C# delegates and exposes C#
 * wrappers that call them. A wrapper calls its Lua function only when the delegate field is not
 * null; otherwise it does nothing, and CalcMedal returns 0. Refresh re-reads all four globals, so
 * after new Lua scripts are loaded into the environment it has to be called again for the wrappers
 * to see the new functions.
 */
using UnityEngine;
using UnityEngine.Events;
using XLua;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class LuaFuncMgr
{
    /// <summary>
    /// CSharpCallLua marks the delegate types XLua must generate adapters for so Lua functions can
    /// be cast to them.
    /// </summary>
    [XLua.CSharpCallLua]
    public delegate int Delegate_Int_IntInt(int agr1, int arg2);

    [XLua.CSharpCallLua]
    public delegate void Delegate_Void_Empty();

    /*
     * lua type to C# delegate
     */
    [XLua.CSharpCallLua]
    public delegate int Delegate_CalcMedal(int pvpResult, float myTeamMedal, float opponentMedal);

    [XLua.CSharpCallLua]
    public delegate void Delegate_DebugRO(RoomOptions roomOptions);

    [XLua.CSharpCallLua]
    public delegate void Delegate_DebugPC(PhotonConnect photonConnect);

    private Delegate_Void_Empty luaFunc_luaTest;
    private Delegate_CalcMedal luaFunc_CalcMedal;
    private Delegate_DebugRO luaFunc_DebugRO;
    private Delegate_DebugPC luaFunc_DebugPC;

    /// <summary>
    /// Binding happens at construction, so env should already have run the scripts that define
    /// these globals.
    /// </summary>
    public LuaFuncMgr(LuaEnv env)
    {
        Refresh(env);
    }

    public int CalcMedal(int gameResult, float myTeamMedal, float opponentMedal)
    {
        // Returns 0 when no CalcMedal function is bound.
        if (luaFunc_CalcMedal != null)
            return luaFunc_CalcMedal(gameResult, myTeamMedal, opponentMedal);
        return 0;
    }

    public void DebugRO(RoomOptions roomOptions)
    {
        if (luaFunc_DebugRO != null)
        {
            luaFunc_DebugRO(roomOptions);
        }
    }

    public void DebugPC(PhotonConnect photonConnect)
    {
        if (luaFunc_DebugPC != null)
        {
            luaFunc_DebugPC(photonConnect);
        }
    }

    public void Test()
    {
        if (luaFunc_luaTest != null)
        {
            luaFunc_luaTest();
        }
    }

    /// <summary>
    /// Each Get replaces the previous delegate, so a function removed from Lua stops being called
    /// only after the next Refresh.
    /// </summary>
    public void Refresh(LuaEnv env)
    {
        luaFunc_luaTest = env.Global.Get<Delegate_Void_Empty>("LuaTest");
        luaFunc_CalcMedal = env.Global.Get<Delegate_CalcMedal>("CalcMedal");
        luaFunc_DebugRO = env.Global.Get<Delegate_DebugRO>("DebugRO");
        luaFunc_DebugPC = env.Global.Get<Delegate_DebugPC>("DebugPC");
    }
}
