/*
 * Shows the cumulative-recharge activity as task rows, each with a progress title, rewards, a
 * profile state and buttons to claim or to open the diamond store. Refresh builds SumChargeModel
 * rows from the active period's task list. Later bring-ins and each "UserProfileUpdate" message
 * re-read states through RefreshState, which falls back to Refresh when the task count changed.
 * GetState and the UpdateGrid coroutine share scrolled and scrollToIndex to bring a claimable row
 * into view.
 */
using UIBinding;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SumChargeModel : ItemContext
{
    readonly Property<string> _privateTitleProperty = new Property<string>();
    readonly IntProperty _privateStateIdProperty = new IntProperty();
    readonly Collection<ActivityRewardModel> _privateRewardList = new Collection<ActivityRewardModel>();
    /// <summary>
    /// Position of this task in the period's task list; the claim workflow uses it to pick the
    /// task.
    /// </summary>
    public int taskIdx;
    public string Title
    {
        get
        {
            return this._privateTitleProperty.GetValue();
        }
        set
        {
            this._privateTitleProperty.SetValue(value);
        }
    }


    public int StateId
    {
        get
        {
            return this._privateStateIdProperty.GetValue();
        }
        set
        {
            this._privateStateIdProperty.SetValue(value);
        }
    }

    public Collection<ActivityRewardModel> RewardList
    {
        get
        {
            return this._privateRewardList;
        }
    }

    /// <summary>
    /// Claim steps in order: ActivityManager's last handling of the shown rewards, then the common
    /// claim workflow on the recharge config and profile for taskIdx, then an analytics event with
    /// the activity's tag and time.
    /// </summary>
    public void OnTapReceive()
    {
        MonoSingleton<ActivityManager>.Inst.GetReceiveRewardLastHandle(RewardList);
        PageHepler.Workflow_ReceiveCommonActivityResReward(CfgDataCollection.GetSumRechargeRwdCfgData(true), ProfileMgr.SumRechargeRwdProfile, taskIdx);
        GameAnalysis.CompleteOperationalActivity(MonoSingleton<ActivityManager>.Inst.GetActivityTag(ActivityType.SumCharge), 
            MonoSingleton<ActivityManager>.Inst.GetActivityTime(ActivityType.SumCharge));
    }

    public void OnTapGo()
    {
        PageHepler.ToStore(PageHepler.StoreType.Diamond);
        PageMgr.Hide("PopPage_Daily");
    }
}

public class Activity_SumCharge : AbstractPage
{
    readonly Property<string> _privateTimeProperty = new Property<string>();
    readonly Property<string> _privateDesProperty = new Property<string>();
    readonly Collection<SumChargeModel> _privateTaskList = new Collection<SumChargeModel>();
    bool firstShow; 
    ICommonActivityResRwdCfgData sumCfg;
    ICommonRewardTaskProfile sumProfile;
    bool scrolled;
    /// <summary>
    /// Defaults to 0. Row 0 sets scrolled before the check below, so it never starts the coroutine.
    /// </summary>
    int scrollToIndex;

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

    public Collection<SumChargeModel> TaskList
    {
        get
        {
            return this._privateTaskList;
        }
    }

    /// <summary>
    /// StateId is the RewardTaskState cast to int. The completed amount is clamped before the title
    /// is built, so 700 completed against a target of 500 is passed as 500 of 500.
    /// </summary>
    void GetState(SumChargeModel model, RewardTaskCfgItem item)
    {
        var state = sumProfile.GetActivePeriodTaskState(model.taskIdx);
        model.StateId = (int)state;
        var total = item.targetAmount;
        var cur = sumProfile.GetActivePeriodTaskCompletedAmount(item.targetType);
        cur = cur > total ? total : cur;
        model.Title = MonoSingleton<ActivityManager>.Inst.GetActivityTaskTitle(ActivityType.SumCharge, item.targetType, cur, total);
        // Only claimable tasks move the view. Row 0 jumps to the top and blocks further scrolls in
        // this pass, and any other row starts UpdateGrid once per new index.
        if (state == RewardTaskState.CanReceive)
        {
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

    void Refresh()
    {
        // With no active period at Now, rows and texts stay unchanged.
        var cfg = sumCfg.GetActivePeriod(MonoSingleton<ActivityManager>.Inst.Now);
        if (cfg == null)
        {
            return;
        }
        Time = MonoSingleton<ActivityManager>.Inst.GetActivityTime(ActivityType.SumCharge);
        Des = LocalizeUtils.GetActivityDes(cfg.tag);

        var taskList = cfg.taskList;
        var n = taskList.Count;
        for (int i = 0; i < n; i++)
        {   
            var item = UIBindingHelper.GetItem<SumChargeModel>(i, TaskList);
            var taskCfg = taskList[i];
            // Mirrors the row index, so GetState and the claim button address the same task.
            item.taskIdx = i;

            MonoSingleton<ActivityManager>.Inst.GetActivityRewardModel(taskCfg.reward, item.RewardList);
            GetState(item, taskCfg);
        }
        // After rows 0 to n - 1 are filled, n and the list go to PageHepler.RemoveMoreoutItem.
        PageHepler.RemoveMoreoutItem(n, TaskList);
    }

    void RefreshState()
    {
        scrolled = false;
        var cfg = sumCfg.GetActivePeriod(MonoSingleton<ActivityManager>.Inst.Now);
        if (cfg == null)
        {
            return;
        }
        var taskList = cfg.taskList;
        // Loops over existing rows and indexes taskList with them; a period with a different task
        // count rebuilds the rows instead.
        if (taskList.Count != TaskList.Count)
        {
            Refresh();
            return;
        }
        var n = TaskList.Count;

        for (int i = 0; i < n; i++)
        {
            var item = TaskList.GetItem(i);
            var taskCfg = taskList[i];

            GetState(item, taskCfg);
        }
    }

    IEnumerator UpdateGrid()
    {
        // Waits for the row object to exist, then centres it: a 600-high viewport and a 100-high
        // row give an offset of 250. Clearing scrolled lets later passes scroll again.
        yield return new WaitUntil(() => { return scroll.content.childCount > scrollToIndex; });
        RectTransform rect = scroll.content.GetChild(scrollToIndex).GetComponent<RectTransform>();
        ScrollEx.ScrollRow(scroll, rect, 1, (scroll.viewport.Height() - rect.Height()) / 2, 0);
        scrolled = false;
    }

    #region RegisterPageLifecircleEvents
    public override void OnCreate()
    {
        firstShow = true;
        sumCfg = CfgDataCollection.GetSumRechargeRwdCfgData(true);
        sumProfile = ProfileMgr.SumRechargeRwdProfile;
        Refresh();
    }

    public override void OnBringIn()
    {
        // Cleared on every bring-in, so a claimable row can be scrolled to again after the page
        // was hidden.
        scrolled = false;
        if (!firstShow)
        {
            RefreshState();
        }
        // Removed again in OnDismiss; until then, each profile update re-reads task states.
        Messenger.AddListener("UserProfileUpdate", RefreshState);
    }

    public override void OnDismiss()
    {
        Messenger.RemoveListener("UserProfileUpdate", RefreshState);
        if (firstShow)
        {
            firstShow = false;
        }
        base.OnDismiss();
    }
    #endregion
}
