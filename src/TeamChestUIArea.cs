/*
 * Drives a team-chest panel by pushing values into UI-bound properties that the view reads through
 * the Bind keys. While the component is enabled, UpdateChestState polls the team PVP bonus profile
 * and config once a second and picks a ChestState code, plus the texts that state shows. The click
 * handlers open the chest workflow, an info popup or a hint bubble. CallBubble and LateUpdate
 * share _lastCallBubbleGo, so that a second tap on the same button toggles the bubble and a tap
 * anywhere else hides it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UIBinding;
using UnityEngine.EventSystems;

public class TeamChestUIArea : MonoBehaviourContext
{
    /// <summary>
    /// Each field is a bindable value keyed by the Bind name; the public properties below only
    /// forward to GetValue and SetValue, so setting a property is how the view gets updated.
    /// </summary>
    [Bind("bonusProgress")] private readonly FloatProperty _privateBonusProgressProperty = new FloatProperty();
    [Bind("chestActivityTimeLeft")] private readonly Property<string> _privateChestActivityTimeLeftProperty = new Property<string>();
    [Bind("chestState")] private readonly IntProperty _privateChestStateProperty = new IntProperty();
    [Bind("bonusProgressStatus")] private readonly Property<string> _privateBonusProgressStatusProperty = new Property<string>();
    [Bind("bonusStage")] private readonly Property<string> _privateBonusStageProperty = new Property<string>();
    [Bind("bubbleVisible")] private readonly BoolProperty _privateBubbleVisibleProperty = new BoolProperty();
    [Bind("bubblePos")] private readonly Vector3Property _privateBubblePosProperty = new Vector3Property();
    [Bind("bubbleInfo")] private readonly Property<string> _privateBubbleInfoProperty = new Property<string>();

    public float BonusProgress
    {
        get { return _privateBonusProgressProperty.GetValue(); }
        set { _privateBonusProgressProperty.SetValue(value); }
    }

    public string ChestActivityTimeLeft
    {
        get { return _privateChestActivityTimeLeftProperty.GetValue(); }
        set { _privateChestActivityTimeLeftProperty.SetValue(value); }
    }

    public int ChestState
    {
        get { return _privateChestStateProperty.GetValue(); }
        set { _privateChestStateProperty.SetValue(value); }
    }

    public string BonusProgressStatus
    {
        get { return _privateBonusProgressStatusProperty.GetValue(); }
        set { _privateBonusProgressStatusProperty.SetValue(value); }
    }

    public string BonusStage
    {
        get { return _privateBonusStageProperty.GetValue(); }
        set { _privateBonusStageProperty.SetValue(value); }
    }

    public bool BubbleVisible
    {
        get { return _privateBubbleVisibleProperty.GetValue(); }
        set { _privateBubbleVisibleProperty.SetValue(value); }
    }

    public Vector3 BubblePos
    {
        get { return _privateBubblePosProperty.GetValue(); }
        set { _privateBubblePosProperty.SetValue(value); }
    }

    public string BubbleInfo
    {
        get { return _privateBubbleInfoProperty.GetValue(); }
        set { _privateBubbleInfoProperty.SetValue(value); }
    }

    /// <summary>
    /// Remembers the selected object that last positioned the bubble. A repeat tap on it toggles
    /// visibility, and LateUpdate leaves the bubble open while it is still selected.
    /// </summary>
    private GameObject _lastCallBubbleGo;

    /// <summary>
    /// Added to the tapped object's localPosition, so it works in that object's parent space; the
    /// default places the bubble 100 units toward negative x.
    /// </summary>
    public Vector3 bubblePosOffset = new Vector3(-100, 0, 0);

    private void Start()
    {
    }

    private void OnEnable()
    {
        BubbleVisible = false;

        // A first delay of 0 runs the update at once on enable, so the panel is not stale for the
        // first second; after that it repeats every second until OnDisable cancels it by the same
        // method name.
        InvokeRepeating("UpdateChestState", 0, 1f);
    }

    private void OnDisable()
    {
        CancelInvoke("UpdateChestState");
    }

    public void ClickOpenChest()
    {
        // The click does nothing unless the profile reports a receivable bonus, which is the same
        // check that makes UpdateChestState show state 3.
        if (ProfileMgr.TeamPvpBonusProfile.IsPlayerCanReceive())
        {
            PageHepler.Workflow_OpenTeamPvpBonusChest();
        }
    }

    public void ClickInfo()
    {
        PageMgr.ShowPopPage("PopPage_TeamChest");
    }

    /// <summary>
    /// Both branches read the activity state and time left from config. Players who cannot
    /// participate only ever get 0, 1 or 4. Participants can also get 3 (a receivable bonus,
    /// whatever the activity state) or 2 (no bonus yet while the activity runs). Branches that set
    /// 0 leave ChestActivityTimeLeft as it was.
    /// </summary>
    private void UpdateChestState()
    {
        // Used in every activityState 2 branch. The end countdown is shown only once timeLeft has
        // dropped to this value or below. For example, 50000 gives state 0 and 43200 gives state
        // 4.
        int endTimeThreshold = 43200; //展示剩余时间的阈值
        bool canParticipate = ProfileMgr.TeamPvpBonusProfile.IsPlayerCanParticipate();
        if (!canParticipate)
        {
            // 玩家自己未参与，直接返回活动是否开启
            int activityState;
            int timeLeft = 0;

            var cfg = CfgDataCollection.GetTeamPvpBonusCfgData(true);
            cfg.CheckActivityState(out activityState, out timeLeft);


            // State 1 always refreshes the countdown text alongside the state, so the view never
            // shows state 1 with an old time.
            if (activityState == 1)
            {
                ChestActivityTimeLeft = TimeFormatter.FormatTime(timeLeft, TimeFormatter.TimeUnitType.t1);
                ChestState = 1; //活动开启中
            }
            else if (activityState == 2)
            {
                if (timeLeft <= endTimeThreshold)
                {
                    ChestActivityTimeLeft = TimeFormatter.FormatTime(timeLeft, TimeFormatter.TimeUnitType.t1);
                    ChestState = 4; //活动结束
                }
                else
                {
                    ChestState = 0;
                }
            }
            else
            {
                ChestState = 0;
            }

            // Returning here keeps non-participants out of the participant logic below, which
            // reads kill counts and bonus levels.
            return;
        }

        //玩家已参与
        {
            int activityState;
            int timeLeft = 0;

            var cfg = CfgDataCollection.GetTeamPvpBonusCfgData(true);
            cfg.CheckActivityState(out activityState, out timeLeft);

            var hasTeamPvpBonus = ProfileMgr.TeamPvpBonusProfile.HasTeamPvpBonus();
            var canReceive = ProfileMgr.TeamPvpBonusProfile.IsPlayerCanReceive();

            // A player who already holds a team bonus never sees the progress view (state 2). They
            // see 3 when it can be received, and otherwise only the end countdown or 0.
            if (hasTeamPvpBonus)
            {
                if (canReceive)
                {
                    ChestState = 3; //宝箱可开启
                }
                else if (activityState == 1)
                {
                    ChestState = 0;
                }
                else if (activityState == 2)
                {
                    if (timeLeft <= endTimeThreshold)
                    {
                        ChestActivityTimeLeft = TimeFormatter.FormatTime(timeLeft, TimeFormatter.TimeUnitType.t1);
                        ChestState = 4; //活动结束
                    }
                    else
                    {
                        ChestState = 0;
                    }
                }
                else
                {
                    ChestState = 0;
                }
                // 战队奖励：宝箱可开启、活动进行中、活动结束
            }
            else
            {
                // Only this path fills BonusProgress, BonusProgressStatus and BonusStage, so those
                // values are meaningful only while ChestState is 2.
                if (activityState == 1)
                {
                    ChestState = 2; //已参与战队宝箱
                    var teamKill = ProfileMgr.TeamPvpBonusProfile.GetValidTotalKills();
                    var level = CfgDataCollection.GetTeamPvpBonusCfgData(true).GetBonusLevel(teamKill);
                    var maxLevel = CfgDataCollection.GetTeamPvpBonusCfgData(true).MaxLevel;
                    // Below max level, the bar shows progress inside the current level. Worked
                    // case: with 35 kills, GetMinKills(level) = 30 and GetLevelUpNeedKills(level)
                    // = 20, the status reads "5/20".
                    if (level < maxLevel) //未达到满级
                    {
                        BonusProgress = CfgDataCollection.GetTeamPvpBonusCfgData(true).CalcBonusLevelProgress(teamKill); //当前的进度条
                        BonusProgressStatus = (teamKill - CfgDataCollection.GetTeamPvpBonusCfgData(true).GetMinKills(level)) +
                        "/" + CfgDataCollection.GetTeamPvpBonusCfgData(true).GetLevelUpNeedKills(level); //当前进度状态
                    }
                    else
                    {
                        // At max level there is no next threshold to measure against, so the bar
                        // is pinned full and a localized label replaces the count.
                        BonusProgress = 1; //当前的进度条
                        BonusProgressStatus = LanguageManager.GetValue("MaxLevel"); //当前已满级
                    }
                    // Level and max level are joined as text, for example "3/5".
                    BonusStage = level + "/" + maxLevel; //当前阶段
                    ChestActivityTimeLeft = TimeFormatter.FormatTime(timeLeft, TimeFormatter.TimeUnitType.t1);
                }
                else if (activityState == 2)
                {
                    if (timeLeft <= endTimeThreshold)
                    {
                        ChestActivityTimeLeft = TimeFormatter.FormatTime(timeLeft, TimeFormatter.TimeUnitType.t1);
                        ChestState = 4; //活动结束
                    }
                    else
                    {
                        ChestState = 0;
                    }
                }
                else
                {
                    ChestState = 0;
                }
            }
        }
    }

    /// <summary>
    /// Expects EventSystem to have a selected object, that is, to be called from a UI button click,
    /// because it reads that object's transform directly.
    /// </summary>
    public void CallBubble()
    {
        var selectedGameObj = EventSystem.current.currentSelectedGameObject;

        // A different button from last time moves the bubble and refreshes its text. The same
        // button only flips visibility.
        if (selectedGameObj != _lastCallBubbleGo)
        {
            var pos1 = selectedGameObj.transform;
            // The offset is applied in local space and then converted to world space through the
            // parent, so BubblePos is a world position.
            var localPos = pos1.localPosition + bubblePosOffset;
            BubblePos = pos1.parent.TransformPoint(localPos);

            int activityState;
            int timeLeft = 0;

            var cfg = CfgDataCollection.GetTeamPvpBonusCfgData(true);
            cfg.CheckActivityState(out activityState, out timeLeft);


            // The text depends only on whether the activity state is 1. Every other state shares
            // the "TeamChestBubble_1" text.
            if (activityState == 1)
            {
                BubbleInfo = LanguageManager.GetValue("TeamChestBubble_2");
            }
            else
            {
                BubbleInfo = LanguageManager.GetValue("TeamChestBubble_1");
            }

            BubbleVisible = true;

            // Stored after the bubble is shown so that both the next CallBubble and LateUpdate
            // treat this button as the bubble's owner.
            _lastCallBubbleGo = selectedGameObj;
        }
        else
        {
            BubbleVisible = !BubbleVisible;
        }
    }

    void LateUpdate()
    {
        if (BubbleVisible)
        {
            // Any mouse press or touch while the bubble is open is a dismiss candidate. Because
            // this runs in LateUpdate, the selection already reflects this frame's input handling.
            if (Input.GetMouseButtonDown(0) || Input.touchCount > 0)
            {
                var selectedGameObj = EventSystem.current.currentSelectedGameObject;
                // A tap that leaves the owning button selected is not treated as outside;
                // CallBubble handles that toggle instead.
                if (selectedGameObj != _lastCallBubbleGo)
                {
                    BubbleVisible = false;
                }
            }
        }
    }
}
