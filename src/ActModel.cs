/*
 * Holds one bound list item for an event mode and the handlers for its three buttons. Each public
 * property stores its value in a UIBinding property holder instead of a plain field. The handlers
 * act on the actMode, price and record fields: joining checks the wallet and opens a confirm popup
 * or warns, fighting enters battle, and opening either claims the mode reward or opens one stage
 * chest. The handlers share no state other than these fields and StateId, and they can be called
 * in any order.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LeanCloud;
using LeanCloud.Realtime;
using UIBinding;

/// <summary>
/// Bound item for one event mode entry. The button handlers read actMode, price and record, which
/// the creator must set first.
/// </summary>
public class ActModel : UIBinding.ItemContext
{
    /// <summary>
    /// Every handler passes this value on, to the join popup, the battle entrance, the reward
    /// workflow, the stage list lookup and the profile update.
    /// </summary>
    public ActMode actMode;
    /// <summary>
    /// Read only by OnTapJoin: for the wallet check and, when funds are short, for its CostType,
    /// which picks the warning.
    /// </summary>
    public Cost price;
    /// <summary>
    /// Read only in the StateId 2 branch of OnTapOpen, so it must be set before that branch can
    /// run.
    /// </summary>
    public ActModeRecord record;

    /// <summary>
    /// Each property below reads and writes one of these holders. Setting a property changes the
    /// holder's value, not a field on this class.
    /// </summary>
    Property<string> _privateTitleProperty = new Property<string>();
    Property<string> _privateTitleIconProperty = new Property<string>();
    IntProperty _privateMaxFailProperty = new IntProperty();
    IntProperty _privateCurFailProperty = new IntProperty();
    IntProperty _privateMaxVictoryProperty = new IntProperty();
    IntProperty _privateCurVictoryProperty = new IntProperty();
    Property<string> _privateMinGoldProperty = new Property<string>();
    Property<string> _privateMaxGoldProperty = new Property<string>();
    Property<string> _privateMinBpProperty = new Property<string>();
    Property<string> _privateMaxBpProperty = new Property<string>();
    Property<string> _privateCostIconProperty = new Property<string>();
    IntProperty _privateCostValueProperty = new IntProperty();
    IntProperty _privateStateIdProperty = new IntProperty();

    BoolProperty _privateIsFreeProperty = new BoolProperty();

    FloatProperty _privateProgressProperty = new FloatProperty();
    Property<string> _privateProgressLabelProperty = new Property<string>();

    BoolProperty _privateMoneyEnoughProperty = new BoolProperty();
    BoolProperty _privateHasRwdProperty = new BoolProperty();
    Property<string> _privateChestIconProperty = new Property<string>();
    BoolProperty _privateWinMoreProperty = new BoolProperty();
    IntProperty _privateFailAnimProperty = new IntProperty();

    /// <summary>
    /// Takes no arguments. The handler fields keep their default values until the creator assigns
    /// them.
    /// </summary>
    public ActModel()
    {
    }

    public string Title
    {
        get
        {
            return _privateTitleProperty.GetValue();
        }
        set
        {
            _privateTitleProperty.SetValue(value);
        }
    }

    public string TitleIcon
    {
        get
        {
            return _privateTitleIconProperty.GetValue();
        }
        set
        {
            _privateTitleIconProperty.SetValue(value);
        }
    }

    public int MaxFail
    {
        get
        {
            return _privateMaxFailProperty.GetValue();
        }
        set
        {
            _privateMaxFailProperty.SetValue(value);
        }
    }

    public int CurFail
    {
        get
        {
            return _privateCurFailProperty.GetValue();
        }
        set
        {
            _privateCurFailProperty.SetValue(value);
        }
    }

    public int MaxVictory
    {
        get
        {
            return _privateMaxVictoryProperty.GetValue();
        }
        set
        {
            _privateMaxVictoryProperty.SetValue(value);
        }
    }

    public int CurVictory
    {
        get
        {
            return _privateCurVictoryProperty.GetValue();
        }
        set
        {
            _privateCurVictoryProperty.SetValue(value);
        }
    }

    public string MinGold
    {
        get
        {
            return _privateMinGoldProperty.GetValue();
        }
        set
        {
            _privateMinGoldProperty.SetValue(value);
        }
    }

    public string MaxGold
    {
        get
        {
            return _privateMaxGoldProperty.GetValue();
        }
        set
        {
            _privateMaxGoldProperty.SetValue(value);
        }
    }

    public string MinBp
    {
        get
        {
            return _privateMinBpProperty.GetValue();
        }
        set
        {
            _privateMinBpProperty.SetValue(value);
        }
    }

    public string MaxBp
    {
        get
        {
            return _privateMaxBpProperty.GetValue();
        }
        set
        {
            _privateMaxBpProperty.SetValue(value);
        }
    }

    public string CostIcon
    {
        get
        {
            return _privateCostIconProperty.GetValue();
        }
        set
        {
            _privateCostIconProperty.SetValue(value);
        }
    }

    public int CostValue
    {
        get
        {
            return _privateCostValueProperty.GetValue();
        }
        set
        {
            _privateCostValueProperty.SetValue(value);
        }
    }

    /// <summary>
    /// OnTapOpen reads this to choose its action, so whatever code sets StateId decides what the
    /// open button does.
    /// </summary>
    public int StateId
    {
        get
        {
            return _privateStateIdProperty.GetValue();
        }
        set
        {
            _privateStateIdProperty.SetValue(value);
        }
    }

    public bool IsFree
    {
        get
        {
            return _privateIsFreeProperty.GetValue();
        }
        set
        {
            _privateIsFreeProperty.SetValue(value);
        }
    }

    public float Progress
    {
        get
        {
            return _privateProgressProperty.GetValue();
        }
        set
        {
            _privateProgressProperty.SetValue(value);
        }
    }

    public string ProgressLabel
    {
        get
        {
            return _privateProgressLabelProperty.GetValue();
        }
        set
        {
            _privateProgressLabelProperty.SetValue(value);
        }
    }

    public bool MoneyEnough
    {
        get
        {
            return _privateMoneyEnoughProperty.GetValue();
        }
        set
        {
            _privateMoneyEnoughProperty.SetValue(value);
        }
    }

    public bool HasRwd
    {
        get
        {
            return _privateHasRwdProperty.GetValue();
        }
        set
        {
            _privateHasRwdProperty.SetValue(value);
        }
    }

    public string ChestIcon
    {
        get
        {
            return _privateChestIconProperty.GetValue();
        }
        set
        {
            _privateChestIconProperty.SetValue(value);
        }
    }

    public bool WinMore
    {
        get
        {
            return _privateWinMoreProperty.GetValue();
        }
        set
        {
            _privateWinMoreProperty.SetValue(value);
        }
    }

    public int FailAnim
    {
        get
        {
            return _privateFailAnimProperty.GetValue();
        }
        set
        {
            _privateFailAnimProperty.SetValue(value);
        }
    }

    /// <summary>
    /// “参加活动”按钮点击
    /// </summary>
    public void OnTapJoin()
    {
        // Money is checked again at tap time rather than trusting the bound MoneyEnough value,
        // which may be stale.
        bool moneyEnough = ProfileMgr.PlayerWallet.IsMoneyEnough(price);

        // When funds are short, no popup opens and the mode is not joined.
        if (moneyEnough)
        {
            // Joining is confirmed in a popup. This handler spends nothing itself.
            PageMgr.ShowPopPage("PopPage_JoinAct", PageParam.Hash("actMode", actMode));
        }
        else
        {
            // The warning depends only on the cost type. The amount that is missing is not passed
            // on.
            PageHepler.WarnLackRes(price.CostType);
        }
    }

    /// <summary>
    /// “战斗”按钮点击
    /// </summary>
    public void OnTapFight()
    {
		Debug.Log ("战斗!");

        // No money or state check is made here. Every tap enters the battle for actMode.
        BattleEntrance.EnterActMode(actMode);
    }

    /// <summary>
    /// 打开宝箱或者领奖
    /// </summary>
    public void OnTapOpen()
    {
        // The log runs on every tap, including taps whose StateId matches neither branch.
        Debug.Log("领取奖励! StateId = " + StateId);

        // StateId 3 claims the mode's reward through the shared workflow. StateId 2 opens stage
        // chests. Any other value does nothing.
        if (StateId == 3)
        {
            // Only the mode is passed, so record and the stage list are not consulted on this
            // path.
            PageHepler.Workflow_ReceiveActModeReward(actMode);
        }
        else if (StateId == 2)
        {
            // Stages are walked in the order given by the config. The first one the record shows
            // as holding a reward is opened.
            List<int> stageList = CfgDataCollection.GetActModeCfgData().GetRewardStageList(actMode);

            // If the list is empty or no stage holds a reward, the loop ends without showing a
            // popup or changing the profile.
            foreach (int stage in stageList)
            {
                // Example: for stages 1, 2 and 3 where only 2 and 3 hold rewards, the first tap
                // opens stage 2 and marks it. On the next tap stage 2 no longer counts as holding
                // a reward, as long as the record reflects that profile change, so stage 3 opens.
                bool hasReward = record.HasStageReward(stage);

                if (hasReward)
                {
                    ActModeStageReward stageReward = record.GetActModeStageReward(stage);

                    // rewardContent comes from the record's entry for this stage. The other three
                    // keys are fixed values passed the same way on every call.
                    PageMgr.ShowPopPage("PopPage_Chest_Include", PageParam.Hash("rewardContent", stageReward.stageReward, "balance", false, "rnd", true, "hideLeft", true));

                    // The stage is marked received right after its popup is requested, so the next
                    // tap opens the next chest.
                    ProfileMgr.ActModeProfile.ReceiveStageReward(actMode, stage);

                    // Stopping here keeps each tap to one popup and one ReceiveStageReward call,
                    // even when several stages hold rewards.
                    break;//一次只打开一个宝箱
                }
            }
        }
    }
}
