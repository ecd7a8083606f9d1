/*
 * Shows the tasks of the daily fight activity's current period and keeps each row's claim state
 * and progress title in step with the fight reward profile. OnCreate loads the config and profile
 * and builds every row through Refresh. Later bring-ins, and each UserProfileUpdate message while
 * the page is shown, only rerun GetState through RefreshState. GetState also drives the scroll
 * view: the first claimable row it meets either snaps the list to the top or starts UpdateGrid,
 * which waits for that row's UI to exist and then scrolls to it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UIBinding;


public class Activity_DailyFight : AbstractPage
{
    /// <summary>
    /// model
    /// </summary>
    private readonly UIBinding.Property<string> _privateTimeProperty = new UIBinding.Property<string>();
    private readonly UIBinding.Property<string> _privateDesProperty = new UIBinding.Property<string>();
    private readonly UIBinding.Collection<DailyFightModel> _privateTaskList = new UIBinding.Collection<DailyFightModel>();
    /// <summary>
    /// view
    /// </summary>    
    public string Time
    {
        get { return this._privateTimeProperty.GetValue(); }
        set { this._privateTimeProperty.SetValue(value); }
    }

    public string Des
    {
        get { return this._privateDesProperty.GetValue(); }
        set { this._privateDesProperty.SetValue(value); }
    }

    public UIBinding.Collection<DailyFightModel> TaskList
    {
        get { return this._privateTaskList; }
    }

    //--data define
    private bool firstShow;

    private ICommonActivityFightRwdCfgData fightCfg;

    private ICommonRewardTaskProfile fightProfile;

    /// <summary>
    /// Set once a scroll has been scheduled in the current pass, so later claimable rows do not
    /// start another one. RefreshState clears it, and so does UpdateGrid when it finishes.
    /// </summary>
    private bool scrolled;

    /// <summary>
    /// The row targeted by the pending or last scroll. It is -1 until the first scroll, and a row
    /// equal to it is not scheduled again.
    /// </summary>
    private int scrollToIndex = -1;

    public ScrollRect scroll;

    //--function define

    #region host event
    private void GetState(DailyFightModel model, FightRewardTaskCfgItem item)
    {
        RewardTaskState state = fightProfile.GetActivePeriodTaskState(model.taskIdx);
        model.StateId = (int)state;
        int targetAmount = item.targetAmount;
        int activePeriodTaskCompletedAmount = fightProfile.GetActivePeriodTaskCompletedAmount(item.targetType);
        // Caps progress at the target, so 7 fights done against a target of 5 shows 5/5 rather
        // than 7/5.
        activePeriodTaskCompletedAmount = ((activePeriodTaskCompletedAmount > targetAmount) ? targetAmount : activePeriodTaskCompletedAmount);
        model.Title = MonoSingleton<ActivityManager>.Inst.GetActivityTaskTitle(ActivityType.DailyFight, item.targetType, new object[2]
        {
            activePeriodTaskCompletedAmount,
            targetAmount
        });
        if (state == RewardTaskState.CanReceive)
        {
            // Row 0 needs no coroutine, because a vertical normalized position of 1 is the top of
            // a ScrollRect. Setting scrolled also stops the rows after it from scheduling a scroll
            // in the same pass.
            if (model.PositionIndex == 0)
            {
                scrolled = true;
                scroll.verticalNormalizedPosition = 1f;
            }
            if ((bool)scroll && !scrolled && scrollToIndex != model.PositionIndex)
            {
                scrollToIndex = model.PositionIndex;
                scrolled = true;
                // StartCoroutine cannot run on an inactive object, so a hidden page skips the
                // scroll. In that case scrolled stays set until the next RefreshState.
                if (gameObject.activeInHierarchy)
                {
                    StartCoroutine(UpdateGrid());
                }
            }
        }
    }

    private IEnumerator UpdateGrid()
    {
        // The content child for the row may not exist yet when the binding has just added it, so
        // this waits until content has more children than the target index.
        yield return new WaitUntil(() => scroll.content.childCount > scrollToIndex);
        RectTransform child = scroll.content.GetChild(scrollToIndex).GetComponent<RectTransform>();
        // The offset is half of the viewport height the row leaves over; for example, a viewport
        // of 600 and a row of 100 give 250.
        ScrollEx.ScrollRow(scroll, child, 1f, (ScrollEx.Height(scroll.viewport) - ScrollEx.Height(child)) / 2f, 0f);
        scrolled = false;
    }
    #endregion

    #region internal function
    private void Refresh()
    {
        RewardTaskPeriod activePeriod = fightCfg.GetActivePeriod(MonoSingleton<ActivityManager>.Inst.Now);
        // With no active period at the activity's current time, Time, Des and the rows are left as
        // they were.
        if (activePeriod == null)
        {
            return;
        }
        Time = MonoSingleton<ActivityManager>.Inst.GetActivityTime(ActivityType.DailyFight);
        Des = LocalizeUtils.GetActivityDes(activePeriod.tag);
        System.Collections.Generic.List<RewardTaskCfgItem> taskList = activePeriod.taskList;
        int count = taskList.Count;
        for (int i = 0; i < count; i++)
        {
            DailyFightModel item = UIBindingHelper.GetItem(i, TaskList);
            FightRewardTaskCfgItem rewardCfg = taskList[i] as FightRewardTaskCfgItem;
            item.taskIdx = i;
            item.limitType = rewardCfg.limitType;
            item.limitValue = rewardCfg.limitValue;
            item.targeType = rewardCfg.targetType;
            MonoSingleton<ActivityManager>.Inst.GetActivityRewardModel(rewardCfg.reward, item.RewardList);
            GetState(item, rewardCfg);
        }
        PageHepler.RemoveMoreoutItem(count, TaskList);
    }

    private void RefreshState()
    {
        scrolled = false;
        RewardTaskPeriod activePeriod = fightCfg.GetActivePeriod(MonoSingleton<ActivityManager>.Inst.Now);
        if (activePeriod == null)
        {
            return;
        }
        System.Collections.Generic.List<RewardTaskCfgItem> taskList = activePeriod.taskList;
        // Walks the rows already built by Refresh; a period with a different task count rebuilds
        // the rows instead.
        if (taskList.Count != TaskList.Count)
        {
            this.Refresh();
            return;
        }
        int count = TaskList.Count;
        for (int i = 0; i < count; i++)
        {
            DailyFightModel item = this.TaskList.GetItem(i);
            FightRewardTaskCfgItem rewardCfg = taskList[i] as FightRewardTaskCfgItem;
            this.GetState(item, rewardCfg);
        }
    }
    #endregion

    //--IEvent
    public override void OnCreate()
    {
        this.firstShow = true;
        this.fightCfg = CfgDataCollection.GetDailyFestivalFightRwdCfgData(true);
        this.fightProfile = ProfileMgr.DailyFestivalFightRwdProfile;
        this.Refresh();
    }

    public override void OnBringIn()
    {
        // The first bring-in after OnCreate skips RefreshState because Refresh has just filled
        // every row. OnDismiss clears firstShow, so later bring-ins refresh the states.
        if (!this.firstShow)
        {
            this.RefreshState();
        }
        // Removed again in OnDismiss, so profile updates refresh the rows only while the page is
        // shown.
        Messenger.AddListener("UserProfileUpdate", RefreshState);
    }

    public override void OnDismiss()
    {
        Messenger.RemoveListener("UserProfileUpdate", RefreshState);
        if (this.firstShow)
        {
            this.firstShow = false;
        }
        base.OnDismiss();
    }
}
