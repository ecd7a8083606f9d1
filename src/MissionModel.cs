/*
 * Binds one mission slot's display state to the UI. Refresh(slotKey) loads the slot's task record
 * and config, maps the task state to a numeric StateId, and fills the progress and reward fields
 * once the task is under way. DoTiming needs a prior Refresh for its record; it runs the cooldown
 * countdown and requests a new task when the countdown ends. OnTapReceive and OnTapReplace first
 * check for a pending score chest, then hand off to the mission log page or the change-mission
 * popup. A RefreshMission broadcast goes out whenever a state change alters the slot's layout.
 */
using System;
using UIBinding;
using UnityEngine;

public class MissionModel : UIBinding.Context
{
    /// <summary>
    /// Set by Refresh and passed to every profile request and popup, so they act on this slot.
    /// </summary>
    public string SlotKey;
    private CommonTaskRecordDetail record;
    private UIBinding.Property<String> _privateTitleProperty = new UIBinding.Property<string>();
    private UIBinding.IntProperty _privateStateIdProperty = new UIBinding.IntProperty();
    private UIBinding.Property<String> _privateCountDownTimeProperty = new UIBinding.Property<string>();
    private UIBinding.Property<String> _privateDesProperty = new UIBinding.Property<string>();
    private UIBinding.Property<String> _privateRewardIconProperty = new UIBinding.Property<string>();
    private UIBinding.IntProperty _privateRewardNumProperty = new UIBinding.IntProperty();
    private UIBinding.IntProperty _privateRewardScoreProperty = new UIBinding.IntProperty();
    private UIBinding.FloatProperty _privateProgressProperty = new UIBinding.FloatProperty();
    private UIBinding.Property<String> _privateProgressLabelProperty = new UIBinding.Property<string>();
    private UIBinding.Vector3Property _privateRwdPosProperty = new UIBinding.Vector3Property();
    private UIBinding.Vector3Property _privateScorePosProperty = new UIBinding.Vector3Property();
    private UIBinding.BoolProperty _privateCanReceiveProperty = new UIBinding.BoolProperty();


    public String Title
    {
        get { return this._privateTitleProperty.GetValue(); }
        set { this._privateTitleProperty.SetValue(value); }
    }

    public int StateId
    {
        get { return this._privateStateIdProperty.GetValue(); }
        set { this._privateStateIdProperty.SetValue(value); }
    }

    public String CountDownTime
    {
        get { return this._privateCountDownTimeProperty.GetValue(); }
        set { this._privateCountDownTimeProperty.SetValue(value); }
    }

    public String Des
    {
        get { return this._privateDesProperty.GetValue(); }
        set { this._privateDesProperty.SetValue(value); }
    }

    public String RewardIcon
    {
        get { return this._privateRewardIconProperty.GetValue(); }
        set { this._privateRewardIconProperty.SetValue(value); }
    }

    public int RewardNum
    {
        get { return this._privateRewardNumProperty.GetValue(); }
        set { this._privateRewardNumProperty.SetValue(value); }
    }

    public int RewardScore
    {
        get { return this._privateRewardScoreProperty.GetValue(); }
        set { this._privateRewardScoreProperty.SetValue(value); }
    }

    public float Progress
    {
        get { return this._privateProgressProperty.GetValue(); }
        set { this._privateProgressProperty.SetValue(value); }
    }

    public String ProgressLabel
    {
        get { return this._privateProgressLabelProperty.GetValue(); }
        set { this._privateProgressLabelProperty.SetValue(value); }
    }

    public Vector3 RwdPos
    {
        get { return this._privateRwdPosProperty.GetValue(); }
        set { this._privateRwdPosProperty.SetValue(value); }
    }

    public Vector3 ScorePos
    {
        get { return this._privateScorePosProperty.GetValue(); }
        set { this._privateScorePosProperty.SetValue(value); }
    }

    public bool CanReceive
    {
        get { return this._privateCanReceiveProperty.GetValue(); }
        set { this._privateCanReceiveProperty.SetValue(value); }
    }

    public void Refresh(String slotKey)
    {
        SlotKey = slotKey;
        record = ProfileMgr.CommonTaskProfile.GetCommonTaskRecordDetail(slotKey);
        CommonTaskState commonTaskState = record.GetCommonTaskState();
        bool success;
        CommonTaskCfgDetail detail = CfgDataCollection.GetCommonTaskCfgData(true).GetCommonTaskCfgDetail(record.taskId, out success);
        Title = LocalizeUtils.GetMissionName(detail.name);
        // Title is set before this check, so a failed config lookup still updates the title but
        // leaves state and rewards untouched.
        if (!success)
        {
            return;
        }
        // Kept so NeedChangeLayout can compare the new state against the one from the previous
        // Refresh.
        int lastStateId = StateId;
        StateId = GetStateId(commonTaskState);
        CanReceive = StateId == 3;

        if (NeedChangeLayout(lastStateId, StateId))
        {
            Messenger.Broadcast("RefreshMission");
        }

        if (StateId > 1)
        {
            Progress = record.Progress;
            // Clamped to 0..target so overshoot shows as full; for example, current 12 of target
            // 10 reads "10/10".
            int curVal = Mathf.Clamp(record.current, 0, record.target);
            ProgressLabel = curVal + "/" + record.target;
            RewardScore = detail.score;
            RewardNum = record.GetFirstRewardAmount();
            RewardIcon = UIDataUtils.GetCurrencySprite(record.GetFirstRewardType(), 0);
            Des = LanguageManager.GetValue(detail.desc, detail.tgtNum);
        }
    }

    private bool NeedChangeLayout(int lastStateId, int stateId)
    {
        // && binds tighter than ||. The result is true when the previous state was 0, when
        // cooldown (1) turns into an active or receivable task, or when a receivable task (3)
        // drops to cooldown, empty or unknown. For example, 1→2 gives true and 2→3 gives false.
        if (lastStateId == 0 || lastStateId == 1 && stateId > 1 || lastStateId == 3 && stateId < 2)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Unknown states map to -1, which fails both the StateId &gt; 1 check and CanReceive.
    /// </summary>
    private int GetStateId(CommonTaskState taskState)
    {
        switch (taskState)
        {
            case CommonTaskState.None:      // 空状态，没有任务
                return 0;
            case CommonTaskState.Timing:    // 定时状态：领奖后，定时刷新
                return 1;
            case CommonTaskState.ToBeDone:  // 任务进行中：正在做任务
                return 2;
            case CommonTaskState.WaitReceive:// 等待领取：任务己完成，等待领奖
                return 3;
            default:
                return -1;
        }
    }

    public void DoTiming()
    {
        // Only the cooldown state counts down; StateId is forced to 1 here without waiting for
        // Refresh.
        if (record.GetCommonTaskState() == CommonTaskState.Timing)
        {
            StateId = 1;
            double timeToNext = record.GetTimeToNext();
            CountDownTime = TimeFormatter.FormatTime(timeToNext, TimeFormatter.TimeUnitType.t1);
            // The requesting flag stops a new request from being sent on each tick while one is
            // already in flight after the timer reaches zero.
            if (timeToNext <= 0 && !record.requesting)
            {
                ProfileMgr.CommonTaskProfile.RequestRefreshCommonTask(SlotKey);
            }
        }
    }

    public void OnTapReceive()
    {
        if (record.GetCommonTaskState() == CommonTaskState.WaitReceive)
        {
            // Blocked without a tip while a score chest awaits collection; OnTapReplace shows a
            // tip in the same case.
            if (PageHepler.HasScoreChestNeedReceive())
            {
                return;
            }
            // The button is disabled and the reward tips are shown first. The mission log page
            // then gets a 0.8 s delay and handles the actual receive.
            CanReceive = false;
            MonoSingletonAC<TipsMar>.Inst.CreateRewardTip(string.Format("+{0}", RewardNum), RwdPos, 0);
            MonoSingletonAC<TipsMar>.Inst.CreateRewardTip(string.Format("+{0}", RewardScore), ScorePos, 0);

            PopPage_MissionLog PopPage = PageMgr.GetPage("PopPage_MissionLog", null, true) as PopPage_MissionLog;
            if (PopPage != null)
            {
                PopPage.receiveDelay = 0.8f;
                PopPage.ReceiveMissionRewardHandle(SlotKey);
            }
        }
    }

    public void OnTapReplace()
    {
        // Checks run in order: the daily replace allowance, then any pending score chest. The
        // change popup opens for this slot only when both pass.
        if (!ProfileMgr.CommonTaskProfile.CanReplaceToday())
        {
            MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("ChangeMissionTip2"), Color.red);
        }
        else
        {
            if (PageHepler.HasScoreChestNeedReceive())
            {
                MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("ReceiveScoreChestFirst"), Color.red);
            }
            else
            {
                PageMgr.ShowPopPage("PopPage_ChangeMission", PageParam.Hash("slotKey", SlotKey));
            }
        }
    }
}
