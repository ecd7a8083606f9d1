/*
 * Prepares the loading scene: it swaps the loading fonts, routes PageMgr to this canvas and starts
 * the bar toward 0.7. Outside the tutorial it also asks LevelManager to load level 2.
 */
using UnityEngine;
using XLua;

/// <summary>
/// <!-- begin_developer_doc -->
/// Loading场景挂载类
/// <!-- end_developer_doc -->
/// </summary>
[Hotfix]
public class Level5 : LoadingLevel
{
    public Transform CanvasTrans;

    protected override void Awake()
    {
        base.Awake();
        LoadingFontMgr.ReplaceFont();
        PageMgr.UIParent = CanvasTrans;
        PageMgr.TextTipParent = null;
    }

    private void Start()
    {
        if (TutorialMgr.Inst.IsWork)
        {
            SetLoadingProgress(0f, 0.7f, 1f, "Loading");
            return;
        }
        SetLoadingProgress(0f, 0.7f, 1f, "Loading");
        LevelManager.LoadToLevel2();
    }
}
