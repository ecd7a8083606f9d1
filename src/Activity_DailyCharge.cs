/*
 * Shows the daily-charge activity. The active period comes from the recharge config and the
 * player's progress from the recharge profile; together they fill the bound Time, Des and a
 * TaskList of DailyChargeModel rows. OnCreate loads both sources and runs a full Refresh; later
 * bring-ins and each "UserProfileUpdate" message run RefreshState. GetState also starts the
 * UpdateGrid coroutine to scroll to a claimable row, and scrolled and scrollToIndex limit that to
 * one scroll per pass.
 */
using System.Collections;
using System.Collections.Generic;
using UIBinding;
using UnityEngine;
using UnityEngine.UI;

public class Activity_DailyCharge : AbstractPage
{

    private readonly Property<string> _privateTimeProperty = new Property<string>();
    private readonly Property<string> _privateDesProperty = new Property<string>();

    private readonly Collection<DailyChargeModel> _privateTaskList = new Collection<DailyChargeModel>();
    private bool firstShow = false;//是否第一次展示
    private ICommonActivityResRwdCfgData dailyCfg;
    private ICommonRewardTaskProfile dailyProfile;

    /// <summary>
    /// True once this pass has scrolled or jumped to the top; RefreshState and the end of
    /// UpdateGrid clear it.
    /// </summary>
    private bool scrolled = false;
    /// <summary>
    /// Last scroll target, kept afterwards so the same row is not scrolled to twice; -1 means none
    /// yet.
    /// </summary>
    private int scrollToIndex = -1;
    public ScrollRect scroll;







    public Activity_DailyCharge()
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


    public Collection<DailyChargeModel> TaskList
    {
        get
        {
            return this._privateTaskList;
        }
    }

    private void GetState(DailyChargeModel model,RewardTaskCfgItem item)
    {
        RewardTaskState state = dailyProfile.GetActivePeriodTaskState(model.taskIdx);

        model.StateId=(int)state;
        //填 Title

        int total = item.targetAmount;
        int has = dailyProfile.GetActivePeriodTaskCompletedAmount(item.targetType);
        // Completed amount is capped at the target: a target of 5 with 7 done shows 5 of 5.
        has = (has > total) ? total : has;
        

        model.Title = MonoSingleton<ActivityManager>.Inst.GetActivityTaskTitle(ActivityType.DailyCharge, item.targetType, has, total);

        //滚动
        if (state == RewardTaskState.CanReceive)
        {
            // A claimable first row only needs the list at its top, and setting scrolled stops
            // later claimable rows in this pass from scrolling.
            if (model.PositionIndex == 0)
            {
                this.scrolled = true;
                // A page with no scroll assigned skips the jump to the top.
                if (this.scroll != null)
                    this.scroll.verticalNormalizedPosition = 1f;
            }

            if (this.scroll != null)
            {
                if (!this.scrolled && this.scrollToIndex != model.PositionIndex)
                {
                    this.scrollToIndex = model.PositionIndex;
                    this.scrolled = true;
                    base.StartCoroutine(this.UpdateGrid());
                }
            }
        }

    }

    /// <summary>
    /// Waits until the content has a child at scrollToIndex, then centres that row: a 600-high
    /// viewport and a 200-high row give an offset of (600 - 200) / 2 = 200.
    /// </summary>
    private IEnumerator UpdateGrid()
    {
        yield return new WaitUntil(() =>
        {
            return scroll.content.childCount > this.scrollToIndex;
        });

        RectTransform target = this.scroll.content.GetChild(this.scrollToIndex).GetComponent<RectTransform>();

        ScrollEx.ScrollRow(this.scroll, target, 1f, (ScrollEx.Height(this.scroll.viewport) - ScrollEx.Height(target)) / 2, 0);

        this.scrolled = false;
    }



    /// <summary>
    /// Full rebuild from the active period; with no active period it returns and leaves Time, Des
    /// and the rows as they were.
    /// </summary>
    private void Refresh()
    {
        //最开始只会调用这个
        RewardTaskPeriod currentPeroid = dailyCfg.GetActivePeriod(MonoSingleton<ActivityManager>.Inst.Now);

        if (currentPeroid == null)
        {
            return;
        }

        this.Time = MonoSingleton<ActivityManager>.Inst.GetActivityTime(ActivityType.DailyCharge);

        //填Des
        this.Des = LocalizeUtils.GetActivityDes(currentPeroid.tag);


        List<RewardTaskCfgItem> taskList=currentPeroid.taskList;
        int currentPeroidTaskListCount = taskList.Count;

        //找到
        for (int i = 0; i < currentPeroidTaskListCount; i++)
        {
            DailyChargeModel itemModel = UIBindingHelper.GetItem<DailyChargeModel>(i, this.TaskList);

            RewardTaskCfgItem item = taskList[i];

            // GetState and OnTapReceive use taskIdx; RefreshState never sets it again.
            itemModel.taskIdx = i;

            //填Reward
            MonoSingleton<ActivityManager>.Inst.GetActivityRewardModel(item.reward, itemModel.RewardList);

            //填State
            GetState(itemModel, item);

        }

        PageHepler.RemoveMoreoutItem<Collection<DailyChargeModel>>(currentPeroidTaskListCount, this.TaskList);


    }

    /// <summary>
    ///只刷新状态
    /// </summary>
    private void RefreshState()
    {
        RewardTaskPeriod currentPeroid = dailyCfg.GetActivePeriod(MonoSingleton<ActivityManager>.Inst.Now);

        // Cleared before the early return so each pass may scroll again.
        this.scrolled = false;

        if (currentPeroid == null)
        {
            return;
        }

        List<RewardTaskCfgItem> taskList = currentPeroid.taskList;
        // Loops over the existing rows; a period with a different task count rebuilds the rows
        // instead.
        if (taskList.Count != this.TaskList.Count)
        {
            Refresh();
            return;
        }
        int currentPeroidTaskListCount = this.TaskList.Count;

        //找到
        for (int i = 0; i < currentPeroidTaskListCount; i++)
        {
            // Rewards and taskIdx stay as the last Refresh set them.
            DailyChargeModel itemModel = this.TaskList.GetItem(i);

            RewardTaskCfgItem item = taskList[i];

            //只填State
            GetState(itemModel, item);

        }

    }





    public override void OnCreate()
    {
        this.firstShow = true;

        // Both must be set before Refresh, which reads them.
        dailyCfg = CfgDataCollection.GetDailyRechargeRwdCfgData(true);
        dailyProfile = ProfileMgr.DailyRechargeRwdProfile;
        Refresh();
    }

    public override void OnBringIn()
    {
        // Skipped on the first showing because OnCreate has just run Refresh.
        if (!firstShow)
        {
            this.RefreshState();
        }
        Messenger.AddListener("UserProfileUpdate", this.RefreshState);
        
    }

    public override void OnDismiss()
    {
        // Pairs with the AddListener in OnBringIn; clearing firstShow makes every later bring-in
        // refresh state.
        Messenger.RemoveListener("UserProfileUpdate", this.RefreshState);
        if (this.firstShow)
        {
            this.firstShow = false;
        }
    }

}
