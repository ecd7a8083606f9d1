/*
 * Model for one daily gift slot. Refresh reads the slot's config and state from DailyGiftProfile
 * and fills the bound icon, count, score, label and state id values. RefreshPerSecondIfNeed
 * updates only the countdown label while the slot is Waiting, and falls back to a full Refresh
 * once the state changes. OnTapReceive claims a slot in WaitReceive, shows reward and score tips
 * at RwdPos and ScorePos, and sets delay fields on the mission log page. Refresh must run first,
 * because the other methods use the SlotId and state it stores.
 */
using UIBinding;
using UnityEngine;

public class DailyGiftModel : ItemContext
{
    private Property<string> _privateIconProperty = new Property<string>();

    public string Icon
    {
        get { return _privateIconProperty.GetValue(); }
        set { _privateIconProperty.SetValue(value); }
    }

    private readonly BoolProperty _privateNeedResizeProperty = new BoolProperty();

    public bool NeedResize
    {
        get { return _privateNeedResizeProperty.GetValue(); }
        set { _privateNeedResizeProperty.SetValue(value); }
    }

    #region StateId

    private readonly IntProperty _privateStateIdProperty = new IntProperty();

    public int StateId
    {
        get { return _privateStateIdProperty.GetValue(); }
        set { _privateStateIdProperty.SetValue(value); }
    }

    #endregion

    #region ReceiveIcon
    private Property<string> _privateReceiveIconProperty = new Property<string>();

    public string ReceiveIcon
    {
        get { return _privateReceiveIconProperty.GetValue(); }
        set { _privateReceiveIconProperty.SetValue(value); }
    }
    #endregion
    #region Label

    private Property<string> _privateLabelProperty = new Property<string>();

    public string Label
    {
        get { return _privateLabelProperty.GetValue(); }
        set { _privateLabelProperty.SetValue(value); }
    }

    #endregion

    #region Num

    private Property<string> _privateNumProperty = new Property<string>();

    public string Num
    {
        get { return _privateNumProperty.GetValue(); }
        set { _privateNumProperty.SetValue(value); }
    }

    #endregion

    #region Score

    private readonly IntProperty _privateScoreProperty = new IntProperty();

    public int Score
    {
        get { return _privateScoreProperty.GetValue(); }
        set { _privateScoreProperty.SetValue(value); }
    }

    #endregion

    #region RwdPos

    private readonly Vector3Property _privateRwdPosProperty = new Vector3Property();

    public Vector3 RwdPos
    {
        get { return _privateRwdPosProperty.GetValue(); }
        set { _privateRwdPosProperty.SetValue(value); }
    }
    #endregion
    #region ScorePos

    private readonly Vector3Property _privateScorePosProperty = new Vector3Property();

    public Vector3 ScorePos
    {
        get { return _privateScorePosProperty.GetValue(); }
        set { _privateScorePosProperty.SetValue(value); }
    }

    #endregion

    /// <summary>
    /// Cached by Refresh; RefreshPerSecondIfNeed checks it to decide whether to update the
    /// countdown.
    /// </summary>
    private DailyGiftState curChestState;
    private int SlotId;

    public void Refresh(int slotId)
    {
        SlotId = slotId;
        double leftTime = 0;
        var profile = ProfileMgr.DailyGiftProfile;
        curChestState = profile.GetDailyGiftState(slotId,out leftTime);
        var cfg = profile.GetDailyGift(slotId);
        Score = cfg.score;
        NeedResize = false;
        Icon = UIDataUtils.GetDailyGiftIconName(cfg.rewardType,cfg.FreeGiftType);
        // For example, a rewardAmount of 50 gives "x50". Chest gifts then clear this text and set
        // NeedResize instead.
        Num = string.Format("x{0}", cfg.rewardAmount);
        if (cfg.FreeGiftType == DailyGiftType.Chest)
        {
            NeedResize = true;
            Num = string.Empty;
        }
        // StateId is 1 for WaitReceive, 2 for Received, 3 for both Waiting and Idle, and 0 for any
        // other state. Idle shows no label, while Waiting shows the formatted time left.
        switch (curChestState)
        {
            case DailyGiftState.WaitReceive:
                Label = LanguageManager.GetValue("Receive");
                StateId = 1;
                break;
            case DailyGiftState.Received:
                Label = LanguageManager.GetValue("Received");
                StateId = 2;
                break;
            case DailyGiftState.Waiting:
                Label = TimeFormatter.FormatTime(leftTime, TimeFormatter.TimeUnitType.t1);
                StateId = 3;
                break;
            case DailyGiftState.Idle:
                StateId = 3;
                Label = string.Empty;
                break;
            default:
                Label = string.Empty;
                StateId = 0;
                break;
        }
    }

    public void RefreshPerSecondIfNeed()
    {
        // Does nothing unless the cached state is Waiting, so other slots are not queried every
        // second.
        if (curChestState == DailyGiftState.Waiting)
        {
            double leftTime = 0;
            var cur = ProfileMgr.DailyGiftProfile.GetDailyGiftState(SlotId, out leftTime);
            if (cur == DailyGiftState.Waiting)
            {
                Label = TimeFormatter.FormatTime(leftTime, TimeFormatter.TimeUnitType.t1);
            }
            else
            {
                // Once the countdown state has ended, a full Refresh updates the icon, label,
                // StateId and the cached state.
                Refresh(SlotId);
            }
        }
    }

    public void OnTapReceive()
    {
        // The claim is skipped entirely while PageHepler reports a score chest still waiting to be
        // received.
        if (!PageHepler.HasScoreChestNeedReceive())
        {
            var profile = ProfileMgr.DailyGiftProfile;
            var state = profile.GetDailyGiftStateBrief(SlotId);
            // The state is read fresh rather than taken from curChestState, so a tap proceeds only
            // for a slot currently in WaitReceive.
            if (state != DailyGiftState.WaitReceive)
                return;
            var cfg = profile.GetDailyGift(SlotId);
            var missionLog = PageMgr.GetPage("PopPage_MissionLog", null, true) as PopPage_MissionLog;
            if (cfg.FreeGiftType == DailyGiftType.GenResource)
            {
                // The tip text is Num with x replaced by +, so "x50" becomes "+50"; Replace
                // changes every x in the string.
                MonoSingletonAC<TipsMar>.Inst.CreateRewardTip((Num.Replace('x', '+')), RwdPos, 0);
                ScoreAnim();
                // ScoreAnim above has just set giftDelay to false, so on the last slot (SlotId at
                // or above MaxGiftId) this sets it back to true afterwards.
                if (SlotId >= profile.MaxGiftId)
                {
                    if (missionLog != null)
                    {
                        missionLog.giftDelay = true;
                    }
                }
            }
            // ScoreAnim is also passed as the workflow callback: chest and blueprint claims show
            // the score tip once their reward pop-up is done.
            PageHepler.Workflow_ReceiveDailyGift(ScoreAnim);
        }
    }

    private void ScoreAnim()
    {
        MonoSingletonAC<TipsMar>.Inst.CreateRewardTip(string.Format("+{0}", Score), ScorePos, 0);
        // If the page is not found or is not a PopPage_MissionLog, the cast gives null and the
        // delay fields are left unchanged.
        var missionLog = PageMgr.GetPage("PopPage_MissionLog", null, true) as PopPage_MissionLog;
        if (missionLog != null)
        {
            missionLog.giftDelay = false;
            missionLog.receiveDelay = 0.8f;
        }

    }
}
