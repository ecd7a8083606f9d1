/*
 * Shows a festival login-reward page: each day of the active festival's reward list becomes a
 * bound row with a title, rewards and a state number, and the row in state 1 is scrolled into
 * view. OnCreate loads the config and profile and builds the rows through Refresh. Later bring-ins
 * and each "UserProfileUpdate" message only recompute states through RefreshState. GetState and
 * the UpdateGrid coroutine share scrolled and scrollToIndex.
 */
using UIBinding;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Activity_Login : AbstractPage
{
    readonly Property<string> _privateTimeProperty = new Property<string>();
    readonly Property<string> _privateDesProperty = new Property<string>();
    readonly Collection<FestivalLoginModel> _privateFestivalList = new Collection<FestivalLoginModel>();
    /// <summary>
    /// True from OnCreate until the first OnDismiss; while true, OnBringIn skips RefreshState
    /// because OnCreate has just filled the rows.
    /// </summary>
    bool firstShow;
    IFestivalLoginRwdCfgData festivalcfg;
    IFestivalLoginRwdProfile festivalProfile;
    /// <summary>
    /// Set while an automatic scroll is pending, or after a jump to the top, so later rows in the
    /// same pass start no second scroll.
    /// </summary>
    bool scrolled;
    /// <summary>
    /// Never reset here, so a row already scrolled to is not scrolled to again while the page
    /// lives.
    /// </summary>
    int scrollToIndex = -1;

    public ScrollRect scroll;

    public string Time
    {
        get
        {
            return this._privateTimeProperty.GetValue();
        }
        set
        {
            this._privateTimeProperty.SetValue(value);
        }
    }

    public string Des
    {
        get
        {
            return this._privateDesProperty.GetValue();
        }
        set
        {
            this._privateDesProperty.SetValue(value);
        }
    }

    public Collection<FestivalLoginModel> FestivalList
    {
        get
        {
            return this._privateFestivalList;
        }
    }
    
    /// <summary>
    /// Earlier days, or every day when curDayIdx is -2, get 2; later days get 0. The current day
    /// gets 1 once timeToWait is zero or below, and otherwise keeps its previous StateId. With
    /// curDayIdx 3 and timeToWait 0, days 1 and 2 get 2, day 3 gets 1 and day 4 on get 0.
    /// </summary>
    void GetState(FestivalLoginModel model, int dayIdx, int curDayIdx, double timeToWait)
    {
        if (dayIdx < curDayIdx || curDayIdx == -2)
        {
            model.StateId = 2;
        }
        else if (dayIdx == curDayIdx)
        {
            if (timeToWait <= 0)
            {
                model.StateId = 1;
            }
        }
        else
        {
            model.StateId = 0;
        }
        if (model.StateId == 1)
        {
            // Row 0 needs no coroutine, because a normalized position of 1 is the top of the view.
            if (model.PositionIndex == 0)
            {
                scrolled = true;
                scroll.verticalNormalizedPosition = 1;
            }
            //scroll到和item index到对应位置
            if (scroll != null && !scrolled && scrollToIndex != model.PositionIndex)
            {
                scrollToIndex = model.PositionIndex;
                scrolled = true;
                StartCoroutine(UpdateGrid());
            }
        }
    }

    /// <summary>
    /// Waits until the target row's object exists, then centres it: a 600-high viewport and a
    /// 100-high row give an offset of 250.
    /// </summary>
    IEnumerator UpdateGrid()
    {
        yield return new WaitUntil(() => { return scroll.content.childCount > scrollToIndex; });
        RectTransform rect = scroll.content.GetChild(scrollToIndex).GetComponent<RectTransform>();
        ScrollEx.ScrollRow(scroll, rect, 1, (scroll.viewport.Height() - rect.Height()) / 2, 0);
        scrolled = false;
    }

    void Refresh()
    {
        // With no festival active at Now, the rows and texts stay as they were.
        var cfg = festivalcfg.GetActiveFestival(MonoSingleton<ActivityManager>.Inst.Now);
        if (cfg == null)
        {
            return;
        }

        Time = MonoSingleton<ActivityManager>.Inst.GetActivityTime(ActivityType.FestivalLogin);
        Des = LocalizeUtils.GetActivityDes(cfg.tag);

        double timeToWait;
        var curDayIdx = festivalProfile.GetActiveRewardDayIdx(out timeToWait);

        var n = cfg.rewardList.Count;
        for (int i = 0; i < n; ++i)
        {
            var dayIdx = i + 1;
            var item = UIBindingHelper.GetItem<FestivalLoginModel>(i, FestivalList);
            item.dayIdx = dayIdx;
            item.Title = LanguageManager.GetValue("Day_" + dayIdx);
            MonoSingleton<ActivityManager>.Inst.GetActivityRewardModel(cfg.rewardList[i], item.RewardList);
            GetState(item, dayIdx, curDayIdx, timeToWait);
        }
        PageHepler.RemoveMoreoutItem(n, FestivalList);
    }

    void RefreshState()
    {
        // Day numbers again come from row positions, so this relies on the rows still matching the
        // festival that Refresh built them from.
        scrolled = false;
        double timeToWait;
        var curDayIdx = festivalProfile.GetActiveRewardDayIdx(out timeToWait);

        var n = FestivalList.Count;

        for (int i = 0; i < n; ++i)
        {
            var item = FestivalList.GetItem(i);
            var dayIdx = i + 1;

            GetState(item, dayIdx, curDayIdx, timeToWait);
        }
    }

    #region RegisterPageStateEvents
    public override void OnBringIn()
    {
        if (!firstShow)
        {
            RefreshState();
        }
        // Removed again in OnDismiss.
        Messenger.AddListener("UserProfileUpdate", RefreshState);
    }
    #endregion
    #region RegisterPageLifecircleEvents
    public override void OnCreate()
    {
        firstShow = true;
        festivalcfg = CfgDataCollection.GetFestivalLoginRwdCfgData(true);
        festivalProfile = ProfileMgr.FestivalLoginRwdProfile;
        Refresh();
    }

    public override void OnDismiss()
    {
        Messenger.RemoveListener("UserProfileUpdate", RefreshState);
        // The first dismiss ends the first-show period, so later bring-ins recompute states.
        if (firstShow)
        {
            firstShow = false;
        }
        base.OnDismiss();
    }
    #endregion
}
