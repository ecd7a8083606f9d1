/*
 * Points PageMgr at this canvas, shows BattleLoadingPage only outside the tutorial, and disables
 * the XLua environment manager.
 */
using UnityEngine;

public class Level3 : MonoBehaviour
{
    public Transform CanvasTrans;

    void Awake()
    {
        PageMgr.UIParent = CanvasTrans;
        PageMgr.TextTipParent = null;
        if (!TutorialMgr.Inst.IsWork)
        {
            PageMgr.ShowBasePage("BattleLoadingPage");
        }

        MonoSingleton<XLuaEnvManager>.Inst.enabled = false;
    }
}
