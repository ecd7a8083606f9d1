/*
 * Shows a festival fight reward activity as one row model per task of the active period. Each row
 * carries a title, a state and a reward list, plus the limit type, limit value and target type
 * that decide where its "go" button leads. Activity_SumFight reads its config and profile once in
 * OnCreate and builds the rows with Refresh. Later showings and each "UserProfileUpdate" message
 * run RefreshState, which rebuilds the rows only when the task count changed. GetState also tries
 * to scroll the first claimable row into view, using a coroutine that waits for its child to
 * exist.
 */
using System.Collections;
using System.Collections.Generic;
using UIBinding;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Row model for one fight task; the plain fields come from the task's FightRewardTaskCfgItem, and
/// Title, StateId and RewardList are UIBinding properties.
/// </summary>
public class SumFightModel : ItemContext {
    public int taskIdx;
    public string limitType;
    /// <summary>
    /// Kept as object; OnTapGo reads it as a tank id only for "TK-ID" limits.
    /// </summary>
    public object limitValue;
    public string targeType;
    private readonly Property<string> _privateTitleProperty = new Property<string>();
    private readonly IntProperty _privateStateIdProperty = new IntProperty();
    private readonly Collection<ActivityRewardModel> _privateRewardList = new Collection<ActivityRewardModel>();
    public SumFightModel() {
    }

    public string Title {
        get {
            return _privateTitleProperty.GetValue();
        }
        set {
            _privateTitleProperty.SetValue(value);
        }
    }

    public int StateId {
        get {
            return _privateStateIdProperty.GetValue();
        }
        set {
            _privateStateIdProperty.SetValue(value);
        }
    }

    public Collection<ActivityRewardModel> RewardList {
        get {
            return _privateRewardList;
        }
    }

    /// <summary>
    /// Calls GetReceiveRewardLastHandle with this row's rewards, runs the fight reward workflow
    /// with this task's index, then reports completion to GameAnalysis with the activity's tag and
    /// time.
    /// </summary>
    public void OnTapReceive() {
        MonoSingleton<ActivityManager>.Inst.GetReceiveRewardLastHandle(RewardList);
        PageHepler.Workflow_ReceiveCommonActivityFightReward(CfgDataCollection.GetSumFestivalFightRwdCfgData(true), ProfileMgr.SumFestivalFightRwdProfile, taskIdx);
        GameAnalysis.CompleteOperationalActivity(MonoSingleton<ActivityManager>.Inst.GetActivityTag(ActivityType.SumFight), MonoSingleton<ActivityManager>.Inst.GetActivityTime(ActivityType.SumFight));
    }

    /// <summary>
    /// For "TK-AL" limits with target "FW", "FC" or "FK", opens bottom button 5 and tab 1 of the
    /// social page if that page exists; other "TK-AL" targets only close the popup. The daily popup
    /// is hidden on every path.
    /// </summary>
    public void OnTapGo() {
        MainPage mainPage = PageMgr.GetPage("MainPage") as MainPage;
        if (limitType == "TK-AL") {
            if (targeType == "FW" || targeType == "FC" || targeType == "FK") {
                mainPage.ClickBottomBtn(5);
                Main_SocialPage page = PageMgr.GetPage("Main_SocialPage") as Main_SocialPage;
                if (page != null) {
                    page.ClickTab(1);
                }
            }
        }
        else if (limitType == "TK-ID") {
            // limitValue is turned into text and parsed, so it must hold an integer; otherwise
            // int.Parse throws.
            int tankId = int.Parse(limitValue.ToString());
            // An equipped tank leads nowhere. An owned tank is selected and bottom button 2
            // opened. An unowned tank 201 shows the first-charge popup, and any other unowned tank
            // opens the store with StoreType.PushTank.
            if (!MonoSingleton<TankInfoManager>.Inst.IsEquiped(tankId)) {
                if (MonoSingleton<TankInfoManager>.Inst.IsOwned(tankId)) {
                    MonoSingleton<TankInfoManager>.Inst.CurSelectedTankId = tankId;
                    mainPage.ClickBottomBtn(2);
                }
                else if (tankId == 201) {
                    PageMgr.ShowPopPage("PopPage_FirstCharge");
                }
                else {
                    PageHepler.ToStore(PageHepler.StoreType.PushTank);
                }
            }
        }
        PageMgr.Hide("PopPage_Daily");
    }
}

public class Activity_SumFight : AbstractPage {
    private readonly Property<string> _privateTimeProperty;
    private readonly Property<string> _privateDesProperty;
    private readonly Collection<SumFightModel> _privateTaskList;
    /// <summary>
    /// True from OnCreate until the first OnDismiss, so the first showing uses the rows from
    /// OnCreate instead of calling RefreshState.
    /// </summary>
    private bool firstShow;
    private ICommonActivityFightRwdCfgData commonCfg;
    private ICommonRewardTaskProfile commonProfile;
    /// <summary>
    /// Blocks a second scroll target within one pass; reset by RefreshState and by UpdateGrid when
    /// it finishes.
    /// </summary>
    private bool scrolled;
    /// <summary>
    /// Last scroll target row, -1 until one is chosen; the same row is not scrolled to again.
    /// </summary>
    private int scrollToIndex;
    public ScrollRect scroll;

    public Activity_SumFight() {
        _privateTimeProperty = new Property<string>();
        _privateDesProperty = new Property<string>();
        _privateTaskList = new Collection<SumFightModel>();
        scrollToIndex = -1;
    }

    public string Time {
        get {
            return _privateTimeProperty.GetValue();
        }
        set {
            _privateTimeProperty.SetValue(value);
        }
    }

    public string Des {
        get {
            return _privateDesProperty.GetValue();
        }
        set {
            _privateDesProperty.SetValue(value);
        }
    }

    public Collection<SumFightModel> TaskList {
        get {
            return _privateTaskList;
        }
    }

    /// <summary>
    /// Stores the task state and a title whose progress is capped at the target, e.g. 7 completed
    /// of 5 shows 5 of 5. Unlike the consumption page, the title never takes a cost name.
    /// </summary>
    private void GetState(SumFightModel model, RewardTaskCfgItem item) {
        RewardTaskState state = commonProfile.GetActivePeriodTaskState(model.taskIdx);
        model.StateId = (int)state;
        int taskAmount = item.targetAmount;
        int finishedTaskAmount = commonProfile.GetActivePeriodTaskCompletedAmount(item.targetType);
        finishedTaskAmount = finishedTaskAmount > taskAmount ? taskAmount : finishedTaskAmount;
        model.Title = MonoSingleton<ActivityManager>.Inst.GetActivityTaskTitle(ActivityType.SumFight, item.targetType, finishedTaskAmount, taskAmount);
        // Row 0 being receivable snaps the list to the top and stops other scrolls in this pass;
        // otherwise the first new receivable row starts UpdateGrid.
        if (state == RewardTaskState.CanReceive) {
            if (model.PositionIndex == 0) {
                scrolled = true;
                scroll.verticalNormalizedPosition = 1f;
            }
            if (scroll != null && !scrolled) {
                if (scrollToIndex != model.PositionIndex) {
                    scrollToIndex = model.PositionIndex;
                    scrolled = true;
                    StartCoroutine(UpdateGrid());
                }
            }
        }
    }

    /// <summary>
    /// Waits for the content to hold a child at scrollToIndex, then scrolls to that row with an
    /// offset of half the viewport height left over by the row.
    /// </summary>
    private IEnumerator UpdateGrid() {
        yield return new WaitUntil(() => scroll.content.childCount > scrollToIndex);
        RectTransform rect = scroll.content.GetChild(scrollToIndex).GetComponent<RectTransform>();
        ScrollEx.ScrollRow(scroll, rect, 1f, (scroll.viewport.Height() - rect.Height()) / 2f);
        scrolled = false;
    }

    /// <summary>
    /// Rebuilds rows by index from the period active now and leaves everything unchanged when none
    /// is active; rows past the new count are removed at the end.
    /// </summary>
    private void Refresh() {
        RewardTaskPeriod activePeriod = commonCfg.GetActivePeriod(MonoSingleton<ActivityManager>.Inst.Now);
        if (activePeriod == null) {
            return;
        }
        Time = MonoSingleton<ActivityManager>.Inst.GetActivityTime(ActivityType.SumFight);
        Des = LocalizeUtils.GetActivityDes(activePeriod.tag);
        List<RewardTaskCfgItem> taskList = activePeriod.taskList;
        int count = taskList.Count;
        for (int i = 0; i < count; i++) {
            SumFightModel item = UIBindingHelper.GetItem<SumFightModel>(i, TaskList);
            // The list is typed as the base item while this page reads fight fields, so each task
            // of this period must be a FightRewardTaskCfgItem.
            FightRewardTaskCfgItem rewardTaskCfgItem = taskList[i] as FightRewardTaskCfgItem;
            item.taskIdx = i;
            item.limitType = rewardTaskCfgItem.limitType;
            item.limitValue = rewardTaskCfgItem.limitValue;
            item.targeType = rewardTaskCfgItem.targetType;
            MonoSingleton<ActivityManager>.Inst.GetActivityRewardModel(rewardTaskCfgItem.reward, item.RewardList);
            GetState(item, rewardTaskCfgItem);
        }
        PageHepler.RemoveMoreoutItem<Collection<SumFightModel>>(count, TaskList);
    }

    /// <summary>
    /// Pairs the rows with the active period's list index by index; a period with a different
    /// task count rebuilds the rows instead.
    /// </summary>
    private void RefreshState() {
        // Reset so this pass may pick a new scroll target.
        scrolled = false;
        RewardTaskPeriod activePeriod = commonCfg.GetActivePeriod(MonoSingleton<ActivityManager>.Inst.Now);
        if (activePeriod == null)
            return;
        List<RewardTaskCfgItem> taskList = activePeriod.taskList;
        // A changed task count means the rows no longer pair with tasks by index, so the full
        // rebuild runs instead.
        if (taskList.Count != TaskList.Count) {
            Refresh();
            return;
        }
        int count = TaskList.Count;
        for (int i = 0; i < count; i++) {
            SumFightModel item = TaskList.GetItem(i);
            FightRewardTaskCfgItem rewardTaskCfgItem = taskList[i] as FightRewardTaskCfgItem;
            GetState(item, rewardTaskCfgItem);
        }
    }

    public override void OnCreate() {
        firstShow = true;
        commonCfg = CfgDataCollection.GetSumFestivalFightRwdCfgData(true);
        commonProfile = ProfileMgr.SumFestivalFightRwdProfile;
        Refresh();
    }

    public override void OnBringIn() {
        if (!firstShow) {
            RefreshState();
        }
        // Added on each showing and removed in OnDismiss, so the page refreshes on profile updates
        // between those two calls.
        Messenger.AddListener("UserProfileUpdate", RefreshState);
    }

    public override void OnDismiss() {
        Messenger.RemoveListener("UserProfileUpdate", RefreshState);
        if (firstShow) {
            firstShow = false;
        }
        base.OnDismiss();
    }
}
