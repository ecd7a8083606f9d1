/*
 * Builds the achievement popup's list, with one bindable AchievementModelItem row for each
 * achievement tag that has an active achievement. Opening the page runs RefreshPage, which fills
 * the rows and then starts FocusTween to scroll to the first row whose reward can be claimed.
 * Claiming runs ClickReceive on a row: it shows a reward tip, records the claim in the profile and
 * calls the page's ReceiveRewardHandle. That handler waits one second with new tips blocked,
 * refreshes the profile's achievement state and then rebuilds the rows.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UIBinding;
using UnityEngine;
using UnityEngine.UI;

public class AchievementModelItem : ItemContext
{
    private readonly Property<string> _privateNameProperty = new Property<string>();
    private readonly IntProperty _privateStartNumProperty = new IntProperty();
    private readonly FloatProperty _privateProgressProperty = new FloatProperty();
    private readonly Property<string> _privateProgressTextProperty = new Property<string>();
    private readonly Property<string> _privateDescProperty = new Property<string>();
    private readonly IntProperty _privateRewardNumProperty = new IntProperty();
    private readonly Property<string> _privateRewardIconProperty = new Property<string>();
    private readonly BoolProperty _privateCanReceiveRewardProperty = new BoolProperty();
    private readonly BoolProperty _privateAchievementCompletedProperty = new BoolProperty();
    private readonly Property<string> _privateBKGSpriteProperty = new Property<string>();
    private readonly BoolProperty _privateTextVisibleProperty = new BoolProperty();
    private Vector3Property _privateRwdPosProperty = new Vector3Property();
    private readonly BoolProperty _privateReceivedProperty = new BoolProperty();

    public AchievementModelItem()
    {
    }

    public string Name
    {
        get
        {
            return _privateNameProperty.GetValue();
        }
        set
        {
            _privateNameProperty.SetValue(value);
        }
    }

    public int StartNum
    {
        get
        {
            return _privateStartNumProperty.GetValue();
        }
        set
        {
            _privateStartNumProperty.SetValue(value);
        }
    }

    public float Progress
    {
        get
        {
            return _privateProgressProperty.GetValue();
        }
        set
        {
            _privateProgressProperty.SetValue(value);
        }
    }

    public string ProgressText
    {
        get
        {
            return _privateProgressTextProperty.GetValue();
        }
        set
        {
            _privateProgressTextProperty.SetValue(value);
        }
    }

    public string Desc
    {
        get
        {
            return _privateDescProperty.GetValue();
        }
        set
        {
            _privateDescProperty.SetValue(value);
        }
    }

    public int RewardNum
    {
        get
        {
            return _privateRewardNumProperty.GetValue();
        }
        set
        {
            _privateRewardNumProperty.SetValue(value);
        }
    }

    public string RewardIcon
    {
        get
        {
            return _privateRewardIconProperty.GetValue();
        }
        set
        {
            _privateRewardIconProperty.SetValue(value);
        }
    }

    public bool CanReceiveReward
    {
        get
        {
            return _privateCanReceiveRewardProperty.GetValue();
        }
        set
        {
            _privateCanReceiveRewardProperty.SetValue(value);
        }
    }

    public bool AchievementCompleted
    {
        get
        {
            return _privateAchievementCompletedProperty.GetValue();
        }
        set
        {
            _privateAchievementCompletedProperty.SetValue(value);
        }
    }

    public string BKGSprite
    {
        get
        {
            return _privateBKGSpriteProperty.GetValue();
        }
        set
        {
            _privateBKGSpriteProperty.SetValue(value);
        }
    }

    public bool TextVisible
    {
        get
        {
            return _privateTextVisibleProperty.GetValue();
        }
        set
        {
            _privateTextVisibleProperty.SetValue(value);
        }
    }

    public Vector3 RwdPos
    {
        get
        {
            return _privateRwdPosProperty.GetValue();
        }
        set
        {
            _privateRwdPosProperty.SetValue(value);
        }
    }

    public bool Received
    {
        get
        {
            return _privateReceivedProperty.GetValue();
        }
        set
        {
            _privateReceivedProperty.SetValue(value);
        }
    }

    /// <summary>
    /// This id is not bound to the UI; ClickReceive uses it to tell the profile which achievement
    /// was claimed.
    /// </summary>
    public int AchievementId { get; set; }

    public void ClickReceive()
    {
        // Received is set before anything else so the row flips to its received state at once, a
        // second before ReceiveReward rebuilds the list.
        Received = true;
        var page = PageMgr.GetPage("PopPage_Achievement", null, true) as PopPage_Achievement;
        // Shows the reward amount at RwdPos, so RewardNum 50 gives "+50". The tip is created here,
        // before ReceiveReward sets CanCreate to false.
        MonoSingletonAC<TipsMar>.Inst.CreateRewardTip(string.Format("+{0}", RewardNum), RwdPos, 0f);
        ProfileMgr.AchievementProfile.ReceiveAchievement(AchievementId);
        // If the page lookup returns null, the claim is still recorded in the profile but no list
        // refresh is started.
        if (page != null)
        {
            page.ReceiveRewardHandle();
        }
    }
}

public class PopPage_Achievement : AbstractPage
{
    private readonly Collection<AchievementModelItem> _privateAchievements;
    public float delay;
    public ScrollRect scroll;

    public PopPage_Achievement()
    {
        _privateAchievements = new Collection<AchievementModelItem>();
        delay = 0.2f;
    }

    public Collection<AchievementModelItem> Achievements { get { return _privateAchievements; } }

    /// <summary>
    /// Walks every achievement tag and skips a tag whose active id is negative or has no config.
    /// Each remaining achievement is written into the row at position idx: an existing row is
    /// reused and a new one is appended only when the collection is too short, so the bound list is
    /// updated in place.
    /// </summary>
    private void RefreshPage()
    {
        var minEnableIdx = -1;
        var idx = 0;
        var tags = CfgDataCollection.GetAchievementCfgData(true).GetAllAchievementTag();
        foreach (var tag in tags)
        {
            var achievementId = ProfileMgr.AchievementProfile.GetActiveAchievementId(tag);
            if (achievementId < 0)
            {
                continue;
            }
            var cfg = CfgDataCollection.GetAchievementCfgData(true).GetAchievement(achievementId);
            if (cfg == null)
            {
                continue;
            }
            int receiveType, maxProgress, progress;
            float progressPercent;
            // receiveType selects the button state below, while maxProgress, progress and
            // progressPercent feed the description and the progress bar.
            ProfileMgr.AchievementProfile.CalcAchievementDetail(cfg.id, out receiveType, out maxProgress, out progress, out progressPercent);
            AchievementModelItem model;
            if (Achievements.Count > idx)
            {
                model = Achievements.GetItem(idx);
            }
            else
            {
                model = new AchievementModelItem();
                Achievements.Add(model);
            }
            model.AchievementId = cfg.id;
            model.Name = LocalizeUtils.GetAchievementName(cfg.tag);
            // League achievements show a pass/fail bar, and their description key is built from
            // the target, so a maxProgress of 5 gives the key "League_5". For example, progress 4
            // of 5 shows "0/1" with Progress 0, and 5 or more shows "1/1" with Progress 1.
            if (cfg.tag == "League")
            {
                model.Desc = LocalizeUtils.GetAchievementDesc(cfg.tag + "_" + maxProgress);
                if (progress < maxProgress)
                {
                    model.ProgressText = "0/1";
                    model.Progress = 0;
                }
                else
                {
                    model.ProgressText = "1/1";
                    model.Progress = 1;
                }
            }
            else
            {
                model.Desc = LocalizeUtils.GetAchievementDesc(cfg.tag, maxProgress);
                // Other tags show the raw counts, for example "7/10", with the profile's computed
                // percentage as the bar value.
                model.ProgressText = string.Format("{0}/{1}", progress, maxProgress);
                model.Progress = progressPercent;
            }
            model.RewardIcon = UIDataUtils.GetCurrencySprite(cfg.costType);
            model.RewardNum = cfg.rewardCout;
            model.StartNum = ProfileMgr.AchievementProfile.GetStarNum(cfg.tag);
            var isLast = CfgDataCollection.GetAchievementCfgData(true).IsLastAchievementWithSameTag(achievementId);
            // Only type 1 turns on the claim button and clears Received. Type 2 marks the row
            // completed only when it is the last achievement of its tag. Any other value clears
            // both flags and leaves Received as it was.
            if (receiveType == 1)
            {
                model.CanReceiveReward = true;
                model.Received = false;
                model.AchievementCompleted = false;
                // The last achievement of a tag forces StartNum to 3, overriding the value from
                // GetStarNum.
                if (isLast)
                {
                    model.StartNum = 3;
                }
                // Records only the first claimable row, so with claimable rows at positions 2 and
                // 5 the focus goes to row 2.
                if (minEnableIdx < 0)
                {
                    minEnableIdx = idx;
                }
            }
            else if (receiveType == 2)
            {
                model.CanReceiveReward = false;
                if (isLast)
                {
                    model.AchievementCompleted = true;
                    model.StartNum = 3;
                }
                else
                {
                    model.AchievementCompleted = false;
                }
            }
            else
            {
                model.CanReceiveReward = false;
                model.AchievementCompleted = false;
            }
            idx++;
        }
        // The focus scroll starts only when at least one row is claimable.
        if (minEnableIdx >= 0)
        {
            StartCoroutine(FocusTween(minEnableIdx));
        }
    }

    /// <summary>
    /// Waits delay seconds before reading the scroll content, then looks up the row by its list
    /// index in scroll.content; this assumes the content children are in the same order as the
    /// Achievements collection.
    /// </summary>
    private IEnumerator FocusTween(int idx)
    {
        yield return Yielders.GetWaitForSeconds(delay);
        var child = scroll.content.GetChild(idx).transform as RectTransform;
        // The offset passed is half the viewport height not taken by the row. For example, a
        // viewport of 800 and a row of 200 give (800 - 200) / 2 = 300.
        ScrollEx.ScrollRow(scroll, child, 1.5f, (ScrollEx.Height(scroll.viewport) - ScrollEx.Height(child)) / 2f, 0f);
        yield return Yielders.EndOfFrame;
    }

    public override void OnCreate()
    {
    }

    public override void OnBringIn()
    {
        RefreshPage();
        // The coroutine started in RefreshPage has already read delay before its first yield, so
        // resetting delay here affects only later focus scrolls.
        delay = .2f;
    }

    public override void OnDismiss()
    {
        base.OnDismiss();
    }

    public void OnTapClose()
    {
        Hide();
    }

    private void OnUserProfileUpdate()
    {
        RefreshPage();
    }

    public void ReceiveRewardHandle()
    {
        StartCoroutine(ReceiveReward());
    }

    /// <summary>
    /// Runs after a claim. The one-second wait gives the reward tip from ClickReceive time to play,
    /// while CanCreate is false.
    /// </summary>
    IEnumerator ReceiveReward()
    {
        MonoSingletonAC<TipsMar>.Inst.CanCreate = false;
        yield return Yielders.GetWaitForSeconds(1f);
        // The profile is refreshed before OnUserProfileUpdate, so the rebuilt list sees the tag's
        // next active achievement instead of the one just claimed.
        ProfileMgr.AchievementProfile.RefreshAchievement();
        MonoSingletonAC<TipsMar>.Inst.CanCreate = true;
        OnUserProfileUpdate();
    }
}
