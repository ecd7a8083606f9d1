/*
 * Shows the BigFight activity's current period: a time text, a description and one BigFightModel
 * row for each configured task, with progress and state read from the profile. OnCreate loads the
 * config and profile and builds the rows. Later bring-ins, and each "UserProfileUpdate" message
 * while the page is open, run RefreshState. RefreshState updates the row states, or rebuilds the
 * rows when the task count changed. While states are set, the first claimable row is scrolled into
 * view.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UIBinding;

/// <summary>
/// 大作战活动界面
/// </summary>
public class Activity_BigFight : AbstractPage
{
    readonly Property<string> _privateTimeProperty = new Property<string>();

    readonly Property<string> _privateDesProperty = new Property<string>();

    readonly Collection<BigFightModel> _privateTaskList = new Collection<BigFightModel>();

    /// <summary>
    /// True from OnCreate until the first dismiss. It lets the first OnBringIn skip RefreshState,
    /// because OnCreate has just run Refresh.
    /// </summary>
    bool firstShow = false;

    ICommonActivityFightRwdCfgData fightCfg;

    ICommonRewardTaskProfile fightProfile;

    public ScrollRect scroll;

    /// <summary>
    /// 是否已滚过
    /// </summary>
    bool scrolled = false;

    /// <summary>
    /// 要滚动到的item
    /// </summary>
    int scrollToIndex = -1;

    public Activity_BigFight()
    {
    }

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

    public Collection<BigFightModel> TaskList
    {
        get
        {
            return this._privateTaskList;
        }
    }

    /// <summary>
    /// 获取任务状态
    /// </summary>
    void GetState(BigFightModel model, RewardTaskCfgItem item)
    {
        var state = this.fightProfile.GetActivePeriodTaskState(model.taskIdx);

        model.StateId = (int)state;
        int targetAmount = item.targetAmount;
        int currentAmount = this.fightProfile.GetActivePeriodTaskCompletedAmount(item.targetType);
        // Progress is capped at the target: 12 done of a target of 10 shows 10/10.
        currentAmount = currentAmount > targetAmount ? targetAmount : currentAmount;
        model.Title = MonoSingleton<ActivityManager>.Inst.GetActivityTaskTitle(ActivityType.BigFight, item.targetType, currentAmount, targetAmount);

        // GetState runs over the rows in order, so while scrolled is false the first claimable row
        // takes the scroll.
        if (state == RewardTaskState.CanReceive)//第一个能领取的奖励
        {
            // When row 0 is claimable the list jumps to the top, and scrolled stops any later row
            // from scrolling.
            if (model.PositionIndex == 0)
            {
                scrolled = true;

                if (scroll != null)
                {
                    scroll.verticalNormalizedPosition = 1;
                }
            }

            if (scroll != null && !scrolled && scrollToIndex != model.PositionIndex)
            {
                this.scrollToIndex = model.PositionIndex;
                this.scrolled = true;

                // On an inactive page no coroutine starts, and scrolled stays true until
                // RefreshState clears it.
                if (this.gameObject.activeInHierarchy)
                {
                    StartCoroutine(UpdateGrid());
                }
            }
        }
    }

    /// <summary>
    /// UGUI需要2帧刷新才正确,所以需要协成延迟一帧
    /// </summary>
    IEnumerator UpdateGrid()
    {
        // Waits until the content holds the target row. Index 3 needs at least 4 children.
        yield return new WaitUntil(() => scroll.content.childCount > scrollToIndex);

        var rect = scroll.content.GetChild(scrollToIndex).GetComponent<RectTransform>();

        // The row is offset by half the leftover viewport height. A viewport 600 high and a row
        // 100 high give (600-100)/2 = 250.
        ScrollEx.ScrollRow(scroll, rect, 1, (ScrollEx.Height(scroll.viewport) - ScrollEx.Height(rect)) / 2, 0);

        scrolled = false;
    }

    private void Refresh()
    {
        // Without an active period, the method returns and Time, Des and the rows keep their old
        // values.
        RewardTaskPeriod taskPeriod = fightCfg.GetActivePeriod(MonoSingleton<ActivityManager>.Inst.Now);

        if (taskPeriod == null)
        {
            return;
        }

        this.Time = MonoSingleton<ActivityManager>.Inst.GetActivityTime(ActivityType.BigFight);
        this.Des = LocalizeUtils.GetActivityDes(taskPeriod.tag);

        var list = taskPeriod.taskList;
        int count = list.Count;

        for (int i = 0; i < count; ++i)
        {
            var v = UIBindingHelper.GetItem(i, TaskList);
            RewardTaskCfgItem item = list[i];

            // taskIdx is the row's position in the period's task list, and claiming later uses it.
            v.taskIdx = i;
            MonoSingleton<ActivityManager>.Inst.GetActivityRewardModel(item.reward, v.RewardList);
            GetState(v, item);
        }

        // Called after rows 0 to count-1 are filled, with the same count.
        PageHepler.RemoveMoreoutItem(count, TaskList);
    }

    /// <summary>
    /// 更新任务状态
    /// </summary>
    private void RefreshState()
    {
        // Cleared so that this pass can scroll to the first claimable row again.
        scrolled = false;

        RewardTaskPeriod taskPeriod = fightCfg.GetActivePeriod(MonoSingleton<ActivityManager>.Inst.Now);

        if (taskPeriod == null)
        {
            return;
        }

        var list = taskPeriod.taskList;
        // Walks the current rows; a period with a different task count rebuilds the rows instead.
        if (list.Count != TaskList.Count)
        {
            Refresh();
            return;
        }
        int count = TaskList.Count;

        for (int i = 0; i < count; ++i)
        {
            var v = TaskList.GetItem(i);
            RewardTaskCfgItem item = list[i];

            GetState(v, item);
        }
    }

    public override void OnCreate()
    {
        firstShow = true;
        fightCfg = CfgDataCollection.GetBigFightRwdCfgData();
        fightProfile = ProfileMgr.BigFightRwdProfile;
        Refresh();
    }


    /// <summary>
    /// Show on a page that is already open only refreshes it and skips OnBringIn, so the listener
    /// is not added twice while shown.
    /// </summary>
    public override void OnBringIn()
    {
        if (!firstShow)
        {
            RefreshState();
        }

        Messenger.AddListener("UserProfileUpdate", RefreshState);
    }

    public override void OnDismiss()
    {
        // Removes the listener added in OnBringIn, so no updates arrive while the page closes or
        // is hidden. Clearing firstShow makes later bring-ins run RefreshState.
        Messenger.RemoveListener("UserProfileUpdate", RefreshState);

        if (firstShow)
        {
            firstShow = false;
        }

		base.OnDismiss ();
	}
}
