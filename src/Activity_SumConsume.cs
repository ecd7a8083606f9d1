/*
 * Shows a cumulative-consumption reward activity as one row model per task of the active period.
 * Each row carries a title, a state and a reward list held in UIBinding property objects.
 * Activity_SumConsume reads its config and profile once in OnCreate and builds the rows through
 * Refresh. Later showings call RefreshState, which only updates states and titles unless the task
 * count changed. While the page is shown it re-runs RefreshState on each "UserProfileUpdate"
 * message, and OnDismiss removes that listener. GetState also tries to bring the first claimable
 * row into view, using a coroutine that waits for that row's child to exist.
 */
using System.Collections;
using System.Collections.Generic;
using UIBinding;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Row model for one task; taskIdx and targetType are plain fields filled by Refresh, while Title,
/// StateId and RewardList go through UIBinding property objects.
/// </summary>
public class SumConsumeModel : ItemContext {
    /// <summary>
    /// Position of this task in the active period's task list; OnTapReceive hands it to the reward
    /// workflow together with the page's config and profile.
    /// </summary>
    public int taskIdx;
    public string targetType;
    private readonly Property<string> _privateTitleProperty = new Property<string>();
    private readonly IntProperty _privateStateIdProperty = new IntProperty();
    private readonly Collection<ActivityRewardModel> _privateRewardList = new Collection<ActivityRewardModel>();
    public SumConsumeModel() {
    }

    public string Title {
        get {
            return _privateTitleProperty.GetValue();
        }
        set {
            _privateTitleProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Holds the RewardTaskState that GetState casts to int.
    /// </summary>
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
    /// Calls GetReceiveRewardLastHandle with this row's rewards, then runs the reward workflow with
    /// the same config and profile the page reads, then reports completion to GameAnalysis with the
    /// activity's tag and time.
    /// </summary>
    public void OnTapReceive() {
        MonoSingleton<ActivityManager>.Inst.GetReceiveRewardLastHandle(RewardList);
        PageHepler.Workflow_ReceiveCommonActivityResReward(CfgDataCollection.GetSumConsumeRwdCfgData(true), ProfileMgr.SumConsumeRwdProfile, taskIdx);
        GameAnalysis.CompleteOperationalActivity(MonoSingleton<ActivityManager>.Inst.GetActivityTag(ActivityType.SumConsume), MonoSingleton<ActivityManager>.Inst.GetActivityTime(ActivityType.SumConsume));
    }

    /// <summary>
    /// "LT2" tasks open bottom button 5 and then tab 1 of the social page, and every other type
    /// opens bottom button 2; in both cases the daily popup is hidden afterwards.
    /// </summary>
    public void OnTapGo() {
        MainPage mainPage = PageMgr.GetPage("MainPage") as MainPage;
        if (targetType == "LT2") {
            mainPage.ClickBottomBtn(5);
            Main_SocialPage page = PageMgr.GetPage("Main_SocialPage") as Main_SocialPage;
            page.ClickTab(1);
        } else {
            mainPage.ClickBottomBtn(2);
        }
        PageMgr.Hide("PopPage_Daily");
    }
}

public class Activity_SumConsume : AbstractPage {
    private readonly Property<string> _privateTimeProperty;
    private readonly Property<string> _privateDesProperty;
    private readonly Collection<SumConsumeModel> _privateTaskList;
    /// <summary>
    /// True from OnCreate until the first OnDismiss; while it is set, OnBringIn skips RefreshState
    /// and the first showing uses the rows built in OnCreate.
    /// </summary>
    private bool firstShow;
    private ICommonActivityResRwdCfgData sumCfg;
    private ICommonRewardTaskProfile sumProfile;
    /// <summary>
    /// Set once a scroll target is chosen so later rows in the same pass start no other scroll;
    /// cleared by RefreshState and when UpdateGrid finishes.
    /// </summary>
    private bool scrolled;
    /// <summary>
    /// Row index of the last scroll target, -1 until one is chosen; a receivable row whose index
    /// equals it starts no new coroutine.
    /// </summary>
    private int scrollToIndex;
    public ScrollRect scroll;

    public Activity_SumConsume() {
        _privateTimeProperty = new Property<string>();
        _privateDesProperty = new Property<string>();
        _privateTaskList = new Collection<SumConsumeModel>();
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

    public Collection<SumConsumeModel> TaskList {
        get {
            return _privateTaskList;
        }
    }

    /// <summary>
    /// Writes the task's state and localized title into the row, capping shown progress at the
    /// target: with targetAmount 10 and 14 completed the title gets 10 of 10. "LT2" titles take no
    /// cost name, "LT1" uses the cost name of "LT", and other types use their own.
    /// </summary>
    private void GetState(SumConsumeModel model, RewardTaskCfgItem item) {
        RewardTaskState state = sumProfile.GetActivePeriodTaskState(model.taskIdx);
        model.StateId = (int)state;
        int taskAmount = item.targetAmount;
        int finishedTaskAmount = sumProfile.GetActivePeriodTaskCompletedAmount(item.targetType);
        finishedTaskAmount = finishedTaskAmount > taskAmount ? taskAmount : finishedTaskAmount;
        string costName = LocalizeUtils.GetCostName(item.targetType);
        if (item.targetType == "LT2") {
            model.Title = MonoSingleton<ActivityManager>.Inst.GetActivityTaskTitle(ActivityType.SumConsume, item.targetType, finishedTaskAmount, taskAmount);
        }
        else {
            if (item.targetType == "LT1") {
                costName = LocalizeUtils.GetCostName("LT");
            }
            model.Title = MonoSingleton<ActivityManager>.Inst.GetActivityTaskTitle(ActivityType.SumConsume, item.targetType, finishedTaskAmount, taskAmount, costName);
        }
        // For a receivable row, row 0 resets the scroll to the top and blocks further scrolling in
        // this pass; any other row becomes UpdateGrid's target if no scroll is pending and it
        // differs from the last target.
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
    /// Waits until the scroll content has a child at scrollToIndex, then scrolls to that row with
    /// half the leftover viewport height as offset, e.g. (600 - 100) / 2 = 250.
    /// </summary>
    private IEnumerator UpdateGrid() {
        yield return new WaitUntil(() => scroll.content.childCount > scrollToIndex);
        RectTransform rect = scroll.content.GetChild(scrollToIndex).GetComponent<RectTransform>();
        ScrollEx.ScrollRow(scroll, rect, 1f, (scroll.viewport.Height() - rect.Height()) / 2f);
        // Clearing the flag lets a later pass choose a new target.
        scrolled = false;
    }

    /// <summary>
    /// Rebuilds every row from the period active at ActivityManager's Now and does nothing when
    /// none is active. Rows are reused or created by index through GetItem, and rows past the
    /// period's count are removed afterwards, so a shorter period shrinks the list.
    /// </summary>
    private void Refresh() {
        RewardTaskPeriod activePeriod = sumCfg.GetActivePeriod(MonoSingleton<ActivityManager>.Inst.Now);
        if (activePeriod == null) {
            return;
        }
        Time = MonoSingleton<ActivityManager>.Inst.GetActivityTime(ActivityType.SumConsume);
        Des = LocalizeUtils.GetActivityDes(activePeriod.tag);
        List<RewardTaskCfgItem> taskList = activePeriod.taskList;
        int count = taskList.Count;
        for (int i = 0; i < count; i++) {
            SumConsumeModel item = UIBindingHelper.GetItem<SumConsumeModel>(i, TaskList);
            RewardTaskCfgItem rewardTaskCfgItem = taskList[i];
            item.taskIdx = i;
            item.targetType = rewardTaskCfgItem.targetType;
            MonoSingleton<ActivityManager>.Inst.GetActivityRewardModel(rewardTaskCfgItem.reward, item.RewardList);
            GetState(item, rewardTaskCfgItem);
        }
        PageHepler.RemoveMoreoutItem<Collection<SumConsumeModel>>(count, TaskList);
    }

    /// <summary>
    /// Updates only states and titles, pairing each existing row with the task at the same index;
    /// a period with a different task count rebuilds the rows instead.
    /// </summary>
    private void RefreshState() {
        // Cleared first so this pass may choose a new scroll target.
        scrolled = false;
        RewardTaskPeriod activePeriod = sumCfg.GetActivePeriod(MonoSingleton<ActivityManager>.Inst.Now);
        if (activePeriod == null)
            return;
        List<RewardTaskCfgItem> taskList = activePeriod.taskList;
        if (taskList.Count != TaskList.Count) {
            Refresh();
            return;
        }
        int count = TaskList.Count;
        for (int i = 0; i < count; i++) {
            SumConsumeModel item = TaskList.GetItem(i);
            RewardTaskCfgItem rewardTaskCfgItem = taskList[i];
            GetState(item, rewardTaskCfgItem);
        }
    }

    /// <summary>
    /// Config and profile are fetched once here and reused by every later refresh.
    /// </summary>
    public override void OnCreate() {
        firstShow = true;
        sumCfg = CfgDataCollection.GetSumConsumeRwdCfgData(true);
        sumProfile = ProfileMgr.SumConsumeRwdProfile;
        Refresh();
    }

    public override void OnBringIn() {
        if (!firstShow) {
            RefreshState();
        }
        // Added on every showing and removed in OnDismiss, so profile updates refresh the rows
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
