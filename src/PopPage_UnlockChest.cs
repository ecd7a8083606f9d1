/*
 * Shows a popup for one battle chest slot and lets the player act on it. OnBringIn reads the slot
 * id from the page parameters. It then fills the bound properties: name, icon, state, unlock and
 * remaining time, ZS price and affordability. Update re-reads the chest about once per second and
 * hides the page when no time is left. The reward preview uses a fixed table for a few chest ids
 * and league config data for every other id. Both tap handlers run HandleTapButton, which picks an
 * action from the chest's state and then hides the page. OnCreate must add the three Info rows
 * before any refresh indexes them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
public class PopPage_UnlockChest : AbstractPage
{
    #region  Title

    private UIBinding.Property<string> _privateTitleProperty = new UIBinding.Property<string>();




    #region  表示

    /// <summary>
    /// 战斗宝箱名称
    /// </summary>


	public string Title { get { return _privateTitleProperty != null ? _privateTitleProperty.GetValue() : default(string); } set{ if(_privateTitleProperty != null)_privateTitleProperty.SetValue(value); } }
	#endregion

    #endregion

	#region  League

    private UIBinding.Property<string> _privateLeagueProperty = new UIBinding.Property<string>();




    #region  表示

    /// <summary>
    /// 战斗宝箱联赛
    /// </summary>


	public string League { get { return _privateLeagueProperty != null ? _privateLeagueProperty.GetValue() : default(string); } set{ if(_privateLeagueProperty != null)_privateLeagueProperty.SetValue(value); } }
	#endregion

    #endregion

	#region  ChestIcon

    private UIBinding.Property<string> _privateChestIconProperty = new UIBinding.Property<string>();




    #region  表示

    /// <summary>
    /// 战斗宝箱贴图
    /// </summary>


	public string ChestIcon { get { return _privateChestIconProperty != null ? _privateChestIconProperty.GetValue() : default(string); } set{ if(_privateChestIconProperty != null)_privateChestIconProperty.SetValue(value); } }
	#endregion

    #endregion

	#region  StateId

    private UIBinding.IntProperty _privateStateIdProperty = new UIBinding.IntProperty();




    #region  表示

    /// <summary>
    /// 战斗宝箱当前状态
    /// </summary>


	public int StateId { get { return (int)(_privateStateIdProperty != null ? _privateStateIdProperty.GetValue() : default(int)); } set{ if(_privateStateIdProperty != null)_privateStateIdProperty.SetValue(value); } }
	#endregion

    #endregion

	#region  Remind

    /// <summary>
    /// Built with true, so the reminder flag starts on until RefreshState sets it from the profile.
    /// </summary>
    private UIBinding.BoolProperty _privateRemindProperty = new UIBinding.BoolProperty(true);




    #region  表示

    /// <summary>
    /// 是否还有其他战斗宝箱正在计时中
    /// </summary>


	public bool Remind { get { return _privateRemindProperty != null ? _privateRemindProperty.GetValue() : default(bool); } set{ if(_privateRemindProperty != null)_privateRemindProperty.SetValue(value); } }
	#endregion

    #endregion

	#region  UnLockTime

    private UIBinding.Property<string> _privateUnLockTimeProperty = new UIBinding.Property<string>();




    #region  表示

    /// <summary>
    /// 战斗宝箱解锁时间
    /// </summary>


	public string UnLockTime { get { return _privateUnLockTimeProperty != null ? _privateUnLockTimeProperty.GetValue() : default(string); } set{ if(_privateUnLockTimeProperty != null)_privateUnLockTimeProperty.SetValue(value); } }
	#endregion

    #endregion

	#region  RemainTime

    private UIBinding.Property<string> _privateRemainTimeProperty = new UIBinding.Property<string>();




    #region  表示

    /// <summary>
    /// 战斗宝箱剩余时间
    /// </summary>


	public string RemainTime { get { return _privateRemainTimeProperty != null ? _privateRemainTimeProperty.GetValue() : default(string); } set{ if(_privateRemainTimeProperty != null)_privateRemainTimeProperty.SetValue(value); } }
	#endregion

    #endregion

	#region  AdvancePrice

    private UIBinding.IntProperty _privateAdvancePriceProperty = new UIBinding.IntProperty();




    #region  表示

    /// <summary>
    /// 战斗宝箱提前开启消耗
    /// </summary>


	public int AdvancePrice { get { return (int)(_privateAdvancePriceProperty != null ? _privateAdvancePriceProperty.GetValue() : default(int)); } set{ if(_privateAdvancePriceProperty != null)_privateAdvancePriceProperty.SetValue(value); } }
	#endregion

    #endregion

	#region  HasMore

    private UIBinding.BoolProperty _privateHasMoreProperty = new UIBinding.BoolProperty();




    #region  表示

    /// <summary>
    /// 是否有更多的蓝图
    /// </summary>


	public bool HasMore { get { return _privateHasMoreProperty != null ? _privateHasMoreProperty.GetValue() : default(bool); } set{ if(_privateHasMoreProperty != null)_privateHasMoreProperty.SetValue(value); } }
	#endregion

    #endregion

	#region  MoneyEnough

    private UIBinding.BoolProperty _privateMoneyEnoughProperty = new UIBinding.BoolProperty();




    #region  表示

    /// <summary>
    /// 钻石足够开启
    /// </summary>


	public bool MoneyEnough { get { return _privateMoneyEnoughProperty != null ? _privateMoneyEnoughProperty.GetValue() : default(bool); } set{ if(_privateMoneyEnoughProperty != null)_privateMoneyEnoughProperty.SetValue(value); } }
	#endregion

    #endregion

	#region  缺少注释的字段

	//方法
    #region  OnTapUnlock

    #region  注释

    /// <summary>
    /// 点击解锁
    /// </summary>

    public void OnTapUnlock()
    {
    // Shares its logic with OnTapForceOpen. The branch taken depends only on the chest's state and
    // timers, not on which button was tapped.
    HandleTapButton();
    }

    #endregion

    #endregion

	#region  OnTapForceOpen

    #region  注释

    /// <summary>
    /// 点击强制开启
    /// </summary>

    public void OnTapForceOpen()
    {
    HandleTapButton();
    }

    #endregion

    #endregion

	#region  BpItemList

    private readonly UIBinding.Collection<DataItem> _privateBpItemList = new UIBinding.Collection<DataItem>();








    #region  表示

	public UIBinding.Collection<DataItem> BpItemList { get { return _privateBpItemList; } }
	#endregion

    #endregion

	#region  Info

    private readonly UIBinding.Collection<Infobar> _privateInfo = new UIBinding.Collection<Infobar>();








    #region  表示

	public UIBinding.Collection<Infobar> Info { get { return _privateInfo; } }
	#endregion

    #endregion

	#endregion

    /// <summary>
    /// Set from the "slotId" page parameter in OnBringIn. If that parameter is absent, the value
    /// from the previous showing is kept, which is null on the first showing.
    /// </summary>
    private string slotId;
    /// <summary>
    /// Time.time of the last RefreshState. Update compares against it to throttle refreshes.
    /// </summary>
    private float lastRefreshTime;

    /// <summary>
    /// Fixed reward preview for the chest ids listed here. Membership alone sends a chest down the
    /// fixed path instead of the config path. For example, id 2005 shows 72 gold, 0 parts and 3
    /// blueprints.
    /// </summary>
    private static Dictionary<int, Dictionary<string, int>> TrainingCampBoxDataDic = new Dictionary<int, Dictionary<string, int>>
    {

        {
            2002,
            new Dictionary<string, int>
            {
                {"Gold", 20},
                {"Bp", 2}
            }
        },
        {
            2003,
            new Dictionary<string, int>
            {
                {"Gold", 20},
                {"Bp", 2}
            }
        },
        {
            2004,
            new Dictionary<string, int>
            {
                {"Gold", 20},
                {"Bp", 2}
            }
        },
        {
            2005,
            new Dictionary<string, int>
            {
                {"Gold", 72},
                {"Bp", 3}
            }
        }
    };

    public void HandleTapButton()
    {
        // The chest is looked up again on each tap, so the decision uses its current state rather
        // than the last refresh.
        BattleChest battleChest = ProfileMgr.BattleChestProfile.GetBattleChest(slotId);
        if (battleChest.chestState == BattleChestState.Got)
        {
            // The timer starts for free only when no chest is counting down. Otherwise the player
            // must pay to open this one at once.
            if (!ProfileMgr.BattleChestProfile.IsAnyOneCountingDown())
            {
                ProfileMgr.BattleChestProfile.UnlockChest(slotId);
            }
            else
            {
                float sustain = battleChest.RealSustain;
                // The timer has not started in this state, so the price is based on the chest's
                // full RealSustain duration.
                var needDiamond = BattleChest.CalcForceOpenNeedDiamond(sustain);
                var cost = new Cost(CostType.ZS, needDiamond);
                if (ProfileMgr.PlayerWallet.IsMoneyEnough(cost))
                {
                    ProfileMgr.PlayerWallet.ConsumeCost(cost);
                    PageHepler.Workflow_OpenBattleChest(slotId);

                    // Only this paid path records a consume event. The paid path in the Timing
                    // branch below does not.
                    GameAnalysis.Consume(slotId.ToString(),
                        GameAnalysis.ConsumeType.提前开启战斗宝箱,
                        cost);
                }
                else
                {
                    // When funds fall short, only a warning is shown and nothing is spent. The
                    // page still hides below.
                    PageHepler.WarnLackRes(cost.CostType, string.Empty);
                }
            }
        }
        else if (battleChest.chestState == BattleChestState.Timing)
        {
            // A timing chest whose CanOpen is true opens without cost. Otherwise the price is
            // based on the time still left.
            if (battleChest.CanOpen)
            {
                PageHepler.Workflow_OpenBattleChest(slotId);
            }
            else
            {
                float time2Finish = (float) battleChest.Time2Finish;
                var needDiamond = BattleChest.CalcForceOpenNeedDiamond(time2Finish);
                var cost = new Cost(CostType.ZS, needDiamond);
                if (ProfileMgr.PlayerWallet.IsMoneyEnough(cost))
                {
                    ProfileMgr.PlayerWallet.ConsumeCost(cost);
                    PageHepler.Workflow_OpenBattleChest(slotId);
                }
                else
                {
                    PageHepler.WarnLackRes(cost.CostType, string.Empty);
                }
            }
        }
        // Runs on every path, including the shortage warning and any state other than Got or
        // Timing.
        Hide();
    }

    void RefreshReward()
    {
        BattleChest bc = ProfileMgr.BattleChestProfile.GetBattleChest(slotId);
        int chestId = bc.chestId;
        int leagueLevel = bc.league;
        // Chest ids listed in TrainingCampBoxDataDic get fixed numbers. All other ids are read
        // from config for the chest's league.
        if (IsTrainingCampBox(chestId))
        {
            RefreRefreshReward_TraningCamp(chestId, leagueLevel);
        }
        else
        {
            RefreRefreshReward_Common(chestId, leagueLevel);
        }
    }
    bool IsTrainingCampBox(int boxId)
    {
        return TrainingCampBoxDataDic.ContainsKey(boxId);
    }

    void RefreRefreshReward_TraningCamp(int boxId, int leagueLevel)
    {
        if (IsTrainingCampBox(boxId))
        {
            // The fixed path has no blueprint list and no league title, and it leaves BpItemList
            // as the last config path filled it.
            HasMore = false;
            League = string.Empty;
            Info.GetItem(0).SetUp(TrainingCampBoxDataDic[boxId]["Gold"],
                LanguageManager.GetValue("Gold"), UIDataUtils.GetCurrencySprite(CostType.JB));

            // The parts row always shows 0 on this path.
            Info.GetItem(1).SetUp(0, LanguageManager.GetValue("Parts"), UIDataUtils.GetCurrencySprite(CostType.LJ));

            Info.GetItem(2).SetUp(TrainingCampBoxDataDic[boxId]["Bp"], LanguageManager.GetValue("Blueprint"),
                UIDataUtils.GetRectBlueprintIcon(TankRarity.None));
        }
        else
        {
            RefreRefreshReward_Common(boxId, leagueLevel);
        }
    }

    void RefreRefreshReward_Common(int boxId, int leagueLevel)
    {
        // Returns blueprint keys mapped to counts. An empty result turns HasMore off.
        var dt =
            CfgDataCollection.GetSupplyBoxCfgData(true)
                .CalcAtLeastRewardBlueprint(boxId, leagueLevel);
        if (dt.Count <= 0)
        {
            HasMore = false;
        }
        else
        {
            HasMore = true;
        }
        RefreshInfobar(boxId, leagueLevel);

        League = LocalizeUtils.GetLeagueTitle(leagueLevel);

        // 逻辑
        while (BpItemList.Count < dt.Count)
        {
            BpItemList.Add(new DataItem());
        }

        // Zeroes every row first, so rows beyond the current result show 0 instead of stale
        // counts.
        foreach (DataItem v in BpItemList.Items)
        {
            v.Num = 0;
        }

        // Fills from the back: with 3 entries, the first pair enumerated goes to row 2, the second
        // to row 1 and the third to row 0.
        int i = dt.Count;
        foreach (KeyValuePair<string, int> kv in dt)
        {
            var nv = BpItemList.GetItem(--i);
            nv.Num = kv.Value;
            nv.Name = LanguageManager.GetValue(kv.Key);
            nv.Icon = UIDataUtils.GetRectBlueprintIcon(kv.Key);
        }
    }

    void RefreshState()
    {
        // Stamped first, so Update waits another second even if this refresh hides the page.
        lastRefreshTime = Time.time;
        BattleChest bc = ProfileMgr.BattleChestProfile.GetBattleChest(slotId);
        float time2Finish = (float) bc.Time2Finish;
        // The same price formula HandleTapButton uses for a timing chest, so the displayed price
        // matches what that path charges.
        var needDiamond = BattleChest.CalcForceOpenNeedDiamond(time2Finish);
        Title = LocalizeUtils.GetBattleChestName(bc.chestId);
        ChestIcon = UIDataUtils.GetBattleChestSpriteName(bc.chestId);
        // Stores the enum's integer value for the bound view.
        StateId = (int) bc.chestState;
        UnLockTime = TimeFormatter.FormatTime(bc.RealSustain, TimeFormatter.TimeUnitType.t1);
        Remind = ProfileMgr.BattleChestProfile.IsAnyOneCountingDown();
        RemainTime = TimeFormatter.FormatTime(time2Finish, TimeFormatter.TimeUnitType.t1);
        AdvancePrice = needDiamond;
        MoneyEnough = ProfileMgr.PlayerWallet.IsMoneyEnough(CostType.ZS, needDiamond);
        // Once the remaining time reaches zero or below, the page closes itself, including when it
        // is first shown.
        if (time2Finish <= 0)
        {
            Hide();
        }
    }

    void Update()
    {
        // Checked each frame, but a refresh runs only after more than one second has passed since
        // the last one.
        if (Time.time - lastRefreshTime > 1)
        {
            RefreshState();
        }
    }

    public override void OnCreate()
    {
        // Adds rows 0 (gold), 1 (parts) and 2 (blueprint). Both reward paths index these rows
        // directly and need them to exist.
        for (int i = 0; i < 3; i++)
        {
            Info.Add(new Infobar());
        }
    }

	
    public override void OnBringIn()
    {
        if (Param.ContainsKey("slotId"))
        {
            slotId = Param["slotId"].ToString();
        }
        // State is refreshed before rewards. Both read the chest for the slot id just taken from
        // the parameters.
        RefreshState();
        RefreshReward();
    }

    public override void OnDismiss()
    {
        base.OnDismiss();
        // Removes the id so a later showing without the parameter keeps the old slotId field value
        // instead of reading a stale parameter.
        if (Param.ContainsKey("slotId"))
        {
            Param.Remove("slotId");
        }
    }

    private void RefreshInfobar(int chestId, int leagueLevel)
    {
        // The three config lookups take league level first and chest id second, the reverse of
        // this method's parameter order.
        var goldRange =
            CfgDataCollection.GetLeagueSupplyBoxCfgData(true)
                .GetRewardGoldAmountRange(leagueLevel, chestId);
        var metalRange =
            CfgDataCollection.GetLeagueSupplyBoxCfgData(true)
                .GetRewardMetalAmountRange(leagueLevel, chestId);
        var amount =
            CfgDataCollection.GetLeagueSupplyBoxCfgData(true)
                .GetRewardBlueprintAmount(leagueLevel, chestId);

        // Rows are filled in the order gold, parts, blueprint to match the rows created in
        // OnCreate.
        Info.GetItem(0).SetUp(goldRange, LanguageManager.GetValue("Gold"), UIDataUtils.GetCurrencySprite(CostType.JB));

        Info.GetItem(1).SetUp(metalRange, LanguageManager.GetValue("Parts"), UIDataUtils.GetCurrencySprite(CostType.LJ));

        Info.GetItem(2).SetUp(amount, LanguageManager.GetValue("Blueprint"),
            UIDataUtils.GetRectBlueprintIcon(TankRarity.None));
    }

    public void OnTapClose()
    {
        // Closes without changing the chest.
        Hide();
    }
}
