/*
 * Sets up the battle scene. Awake keeps the screen awake, points PageMgr at this scene's canvas
 * and opens the battle HUD page. Start then launches a coroutine that switches to in-game music.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using XLua;

/// <summary>
/// <!-- begin_developer_doc -->
/// 对战主场景挂载类
/// <!-- end_developer_doc -->
/// </summary>
[Hotfix]
[DefaultExecutionOrder(Int32.MinValue)]
public class Level4 : MonoBehaviour
{
    public Transform CanvasTrans;

    /// <summary>The battle's HUD page, shown by this name.</summary>
    public class BattlePage : BattleControllerPage { }

    private void Awake()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        PageMgr.UIParent = CanvasTrans;
        PageMgr.TextTipParent = null;
        // The page is requested by its name string, so renaming BattlePage changes which page name
        // is asked for.
        PageMgr.ShowBasePage(nameof(BattlePage));
    }

    private void Start()
    {
        StartCoroutine("PlayMusic");
    }

    // 因为场景加载之后，BgmController 会选择播放进入场景的音乐，所以我们等这个音乐播放完之后，再改变为对战音乐。
    IEnumerator PlayMusic()
    {
        while (MonoSingleton<BGMController>.Inst.IsFadingOut)
        {
            yield return Yielders.EndOfFrame;
        }
        MonoSingleton<BGMController>.Inst.PlayInGameMusic(); //进入游戏,播放音乐
    }
}
