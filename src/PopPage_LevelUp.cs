/*
 * Runs a level-up popup that shows the diamond reward and any module unlocked at the shown level,
 * and plays a sound after a short delay. On dismiss it opens itself again for the next level until
 * the shown level reaches the player's current level, so a jump of several levels yields one popup
 * per level. After the dismiss finishes, a rating dialog is offered on certain levels.
 */
using UIBinding;
using System.Collections.Generic;
using System;
using PelraRix;
using UnityEngine;
using LM;

public class PopPage_LevelUpModel : AbstractMode 
{
    public PopPage_LevelUpModel(PopPage_LevelUp basePage)
        : base(basePage)
    {
    }

    public string RewardIcon { get { return _privateRewardIconProperty.GetValue(); } set { _privateRewardIconProperty.SetValue(value); } } readonly Property<string> _privateRewardIconProperty = new Property<string>();
    public int RewardNum { get { return _privateRewardNumProperty.GetValue(); } set { _privateRewardNumProperty.SetValue(value); } } readonly IntProperty _privateRewardNumProperty = new IntProperty();
    public string Modules { get { return _privateModulesProperty.GetValue(); } set { _privateModulesProperty.SetValue(value); } } readonly Property<string> _privateModulesProperty = new Property<string>();
    public string UnlockIcon { get { return _privateUnlockIconProperty.GetValue(); } set { _privateUnlockIconProperty.SetValue(value); } } readonly Property<string> _privateUnlockIconProperty = new Property<string>();
    public bool Unlock { get { return _privateUnlockProperty.GetValue(); } set { _privateUnlockProperty.SetValue(value); } } readonly BoolProperty _privateUnlockProperty = new BoolProperty();
    public int Level { get { return _privateLevelProperty.GetValue(); } set { _privateLevelProperty.SetValue(value); } } readonly IntProperty _privateLevelProperty = new IntProperty();
}

public class PopPage_LevelUp : AbstractPage<PopPage_LevelUpModel>
{
    /// <summary>
    /// Maps a level to the module it unlocks; loaded once in OnCreate and read on every bring-in.
    /// </summary>
    private Dictionary<int, LockModule> lockModuelDictionary;

    public override void OnCreate()
    {
        lockModuelDictionary = CfgDataCollection.GetUtilArgsData().GetLockModuelDictionary();
    }

    public override void OnBringIn()
    {
        // oldLevel is the level this popup shows; int.Parse throws a FormatException if its text
        // is not an integer.
        StandardModel.Level = int.Parse(Param["oldLevel"].ToString());
        StandardModel.RewardNum = CfgDataCollection.GetMiscCfgData().LevelUpReward;
        StandardModel.RewardIcon = "Icon_Diamond";
        // Unlock is cleared first so the unlock section from an earlier level does not stay on
        // when this level has no entry.
        StandardModel.Unlock = false;
        if (lockModuelDictionary.ContainsKey(StandardModel.Level))
        {
            LockModule lockModuel = lockModuelDictionary[StandardModel.Level];
            StandardModel.Unlock = true;
            StandardModel.Modules = LanguageManager.GetValue(lockModuel.modules);
            StandardModel.UnlockIcon = lockModuel.icon;
        }
        // The sound is scheduled through the invoker with a 0.5 delay rather than played at once.
        MonoSingletonAC<Invoker>.Inst.InvokeDelay(
        delegate ()
        {
            AudioHelper.PlayUIClip("PlayerLevelUp");
        }, 0.5f);
        // Reported on each bring-in, so chained popups report the reward once per level.
        GameAnalysis.RewardZS(CfgDataCollection.GetMiscCfgData().LevelUpReward, GameAnalysis.RewardSource.升级奖励);
    }

    public override void OnDismiss()
    {
        base.OnDismiss();
        // Example: profile level 7 and shown level 5; the pre-increment sets Level to 6 and opens
        // a popup for 6, which opens 7, and at 7 the chain stops.
        if (StandardModel.Level < UserProfile.Inst.Level)
        {
            PageMgr.ShowPopPage("Poppage_LevelUp", PageParam.Hash(
            "oldLevel", ++StandardModel.Level
            ));
        }
    }

    public override void OnFinishDismiss()
    {
        base.OnFinishDismiss();
        if (Comment(StandardModel.Level))
        {
            string title = LanguageManager.GetValue("RateTitle");
            string message = LanguageManager.GetValue("RateHint");
            string button1 = LanguageManager.GetValue("RateReview");
            string button2 = LanguageManager.GetValue("RateLater");
            // The later button is passed before the review button; only a result of -2 opens the
            // rating URL, dispatched onto the main thread through Loom.
            Android.ShowDialog(title, message, button2, button1, false, new Action<int>((i) => 
            {
                Debug.Log("Android ShowDialog : " + i);
                if (i == -2)
                {
                    Loom.DispatchToMainThread(() =>
                    {
                        Application.OpenURL(GameConfig.RateUrl);
                    }, false, true);
                }
            }));
        }
    }

    /// <summary>
    /// True from level 5 on, every third level: 5, 8 and 11 leave 0, 3 and 6, all divisible by 3; 7
    /// leaves 2 and gives false.
    /// </summary>
    private bool Comment(int level)
    {
        if (level < 5)
        {
            return false;
        }
        level = level - 5;
        if (level % 3 == 0)
        {
            return true;
        }
        return false;
    }
}

/// <summary>
/// Data for a level-locked module; this popup reads only modules, used as a language key, and icon.
/// </summary>
public class LockModule
{
    public int level;
    public string modules;
    public string icon;
    public string tips;
    public string bkg;
    public string languageKey;
    public LockModule(int level, string moduel, string icon, string tips, string bkg, string languageKey)
    {
        this.level = level;
        this.modules = moduel;
        this.icon = icon;
        this.tips = tips;
        this.bkg = bkg;
        this.languageKey = languageKey;
    }
}
