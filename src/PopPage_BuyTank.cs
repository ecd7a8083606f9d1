/*
 * A popup page that shows one tank's blueprint progress, stats, fuel recovery rate and price, and
 * lets the player buy the tank. OnCreate makes sure Attr exists. OnBringIn reads the tank id from
 * Param and calls Refresh, which pushes values from the tank info manager, the profiles and the
 * config into the bound properties. OnDismiss removes the id again. OnTapBuy takes the price from
 * config, charges the wallet and sends a purchase request; a positive reply makes the bought tank
 * active.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine;
using System;

public class PopPage_BuyTank : AbstractPage
{
    #region Binding Properties

    /// <summary>
    /// Backing binding for TankDescription, kept apart from the other backing fields.
    /// </summary>
    private readonly UIBinding.Property<string> _privateTankDescriptionProperty = new UIBinding.Property<string>();

    #endregion

    #region Inner Class

    /// <summary>
    /// Set only in OnBringIn from Param. Refresh and OnTapBuy both read it, so it keeps its last
    /// value while the page is shown.
    /// </summary>
    private int tankId;

    #endregion

    #region Properties

    /// <summary>
    /// This and the properties after it, except Attr, forward get and set to a UIBinding property,
    /// so assigning one updates whatever UI is bound to it.
    /// </summary>
    public string Icon
    {
        get
        {
            return _privateIconProperty.GetValue();
        }
        set
        {
            _privateIconProperty.SetValue(value);
        }
    }
    private UIBinding.Property<string> _privateIconProperty = new UIBinding.Property<string>();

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
    private UIBinding.Property<string> _privateTitleProperty = new UIBinding.Property<string>();

    public string BottomIcon
    {
        get
        {
            return _privateBottomIconProperty.GetValue();
        }
        set
        {
            _privateBottomIconProperty.SetValue(value);
        }
    }
    private UIBinding.Property<string> _privateBottomIconProperty = new UIBinding.Property<string>();

    public string Rarity
    {
        get
        {
            return _privateRarityProperty.GetValue();
        }
        set
        {
            _privateRarityProperty.SetValue(value);
        }
    }
    private UIBinding.Property<string> _privateRarityProperty = new UIBinding.Property<string>();

    public string Type
    {
        get
        {
            return _privateTypeProperty.GetValue();
        }
        set
        {
            _privateTypeProperty.SetValue(value);
        }
    }
    private UIBinding.Property<string> _privateTypeProperty = new UIBinding.Property<string>();

    public string TypeIcon
    {
        get
        {
            return _privateTypeIconProperty.GetValue();
        }
        set
        {
            _privateTypeIconProperty.SetValue(value);
        }
    }
    private UIBinding.Property<string> _privateTypeIconProperty = new UIBinding.Property<string>();

    public string RecoverTime
    {
        get
        {
            return _privateRecoverTimeProperty.GetValue();
        }
        set
        {
            _privateRecoverTimeProperty.SetValue(value);
        }
    }
    private UIBinding.Property<string> _privateRecoverTimeProperty = new UIBinding.Property<string>();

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
    private UIBinding.BoolProperty _privateMoneyEnoughProperty = new UIBinding.BoolProperty();

    public string TankDescription
    {
        get { return _privateTankDescriptionProperty.GetValue(); }
        set { _privateTankDescriptionProperty.SetValue(value); }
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
    private UIBinding.Property<string> _privateCostIconProperty = new UIBinding.Property<string>();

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
    private UIBinding.IntProperty _privateCostValueProperty = new UIBinding.IntProperty();

    public float UpgradeProgress
    {
        get
        {
            return _privateUpgradeProgressProperty.GetValue();
        }
        set
        {
            _privateUpgradeProgressProperty.SetValue(value);
        }
    }
    private UIBinding.FloatProperty _privateUpgradeProgressProperty = new UIBinding.FloatProperty();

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
    private UIBinding.Property<string> _privateProgressLabelProperty = new UIBinding.Property<string>();

    /// <summary>
    /// Holds a TankBpSliderRes value cast to int, chosen at the end of Refresh; FillIcon is derived
    /// from it.
    /// </summary>
    public int BpStateId
    {
        get
        {
            return _privateBpStateIdProperty.GetValue();
        }
        set
        {
            _privateBpStateIdProperty.SetValue(value);
        }
    }
    private UIBinding.IntProperty _privateBpStateIdProperty = new UIBinding.IntProperty();

    public string FillIcon
    {
        get { return _privateFillIconProperty.GetValue(); }
        set { _privateFillIconProperty.SetValue(value); }
    }
    private readonly UIBinding.Property<string> _privateFillIconProperty = new UIBinding.Property<string>();

    /// <summary>
    /// Refresh writes into this object's fields rather than replacing it, so it must be non-null
    /// first; OnCreate ensures that.
    /// </summary>
    public TankAttrModel Attr { get; set; }

    #endregion

    #region Methods

    /// <summary>
    /// Fills every bound property for tankId. The needed blueprint count depends on the current
    /// level, so the level is read before GetNeedBp.
    /// </summary>
    private void Refresh()
    {
        TankEtcInfo tankInfo = MonoSingleton<TankInfoManager>.Inst.GetTankEtcInfo(tankId);
        int level = MonoSingleton<TankInfoManager>.Inst.GetTankLevel(tankId);
        bool isFull = ProfileMgr.TankLevelProfile.IsLevelFull(tankId);
        var ownBp = ProfileMgr.BlueprintProfile.GetOwnBlueprint(tankId);
        var needBp = MonoSingleton<TankInfoManager>.Inst.GetNeedBp(tankId, level);

        // 图纸相关
        Icon = UIDataUtils.GetTankBlueprintSpritePath(tankId);
        Title = MonoSingleton<TankInfoManager>.Inst.GetTankName(tankId);
        BottomIcon = UIDataUtils.GetTankBlueprintBottomSpritePath(tankInfo.TankRarity);
        // For example, 12 owned and 30 needed shows "12/30".
        ProgressLabel = string.Format("{0}/{1}", ownBp, needBp);
        UpgradeProgress = MonoSingleton<TankInfoManager>.Inst.GetUpgradeBlueprintProgress(tankId);
        CostIcon = UIDataUtils.GetCurrencySprite(tankInfo.Cost.CostType);
        CostValue = tankInfo.Cost.Value;
        TankDescription = LocalizeUtils.GetTankDescription(tankId);
        MoneyEnough = ProfileMgr.PlayerWallet.IsMoneyEnough(tankInfo.Cost);

        // 坦克属性
        var attrModel = MonoSingleton<TankInfoManager>.Inst.GetAttrModel(tankId);
        Attr.Damage = attrModel.Damage;
        Attr.Hp = attrModel.Hp;
        Attr.ROF = attrModel.ROF;
        Attr.Speed = attrModel.Speed;
        Attr.Angular = attrModel.Angular;
        Rarity = LocalizeUtils.GetTankRarity(tankInfo.TankRarity);
        Type = LocalizeUtils.GetTankType(tankInfo.TankType);
        TypeIcon = UIDataUtils.GetTankTypeIcon(tankInfo.TankType);
        int totalStamia = ProfileMgr.TankStaminaProfile.GetTotalStaminaRecoverNeedTime(tankId);
        int maxStamina = CfgDataCollection.GetMiscCfgData(true).MaxStaminaPoint;
        // The 3600f literal makes this floating-point division. For example, 100 max points with a
        // full recovery of 7200 seconds gives 100 * 3600 / 7200 = 50 points per hour.
        float recoverPerHour = maxStamina * 3600f / totalStamia;
        // The format keeps at most two decimals, so 33.3333 shows as "33.33" and 50 shows as "50".
        RecoverTime = LanguageManager.GetValue("FuelRecoverSPD", string.Format("{0:0.##}", recoverPerHour));

        // 图纸进度统计
        if (isFull)
        {
            // A full level takes precedence over the blueprint counts.
            BpStateId = (int)TankBpSliderRes.FullIcon;
        }
        else
        {
            // If blueprints are still missing, the "need" icon is used; if owned equals or exceeds
            // needed, the "can upgrade" icon is used. With 12 of 30 the result is NeedIcon, and
            // with 30 of 30 it is CanUpgradeIcon.
            BpStateId = needBp - ownBp > 0
                ? (int)TankBpSliderRes.NeedIcon
                : (int)TankBpSliderRes.CanUpgradeIcon;
        }

        // Reads BpStateId back through its getter, so it must come after the branch above.
        FillIcon = UIDataUtils.GetBpSliderFillIcon(BpStateId);
    }

    public override void OnCreate()
    {
        if (Attr == null)
            Attr = new TankAttrModel();
    }

    public override void OnBringIn()
    {
        // Without the key, nothing is refreshed and the page keeps its previous values.
        if (Param.ContainsKey("tankId"))
        {
            // Unboxing cast: the stored object must be a boxed int.
            tankId = (int)Param["tankId"];
            Refresh();
        }
    }

    public override void OnDismiss()
    {
        base.OnDismiss();
        if (Param.ContainsKey("tankId"))
        {
            // Clearing the id means a later OnBringIn without a fresh id skips Refresh.
            Param.Remove("tankId");
        }
    }

    public void OnTapBuy()
    {
        Cost cost = new Cost();
        int giveTankId = 0;
        // GetPurchaseInfo fills giveTankId and cost through ref. If giveTankId stays at 0 or
        // below, the tap does nothing and the page stays open.
        CfgDataCollection.GetTankEtcInfoCfgData(true).GetPurchaseInfo(tankId, ref giveTankId, ref cost);
        if (giveTankId > 0)
        {
            var isMoneyEnough = ProfileMgr.PlayerWallet.IsMoneyEnough(cost);
            if (isMoneyEnough)
            {
                // The wallet is charged before the server request. The page is hidden below
                // whatever the request returns.
                ProfileMgr.PlayerWallet.ConsumeCost(cost);
                int ret = MonoSingleton<Server>.Inst.HandRequest("PurchaseTank", tankId, giveTankId);
                // Only a positive return triggers analytics, the active-tank change, the broadcast
                // and the particle effect.
                if (ret > 0)
                {
                    GameAnalysis.Consume(tankId.ToString(), GameAnalysis.ConsumeType.购买坦克, cost);
                    ProfileMgr.LocalUserProfile.ActiveTank = tankId;
                    // Broadcast mode that does not require a listener to be subscribed.
                    Messenger<int>.Broadcast("SwitchBattleTank", tankId, MessengerMode.DONT_REQUIRE_LISTENER);
                    // Exist is checked first, so the effect plays only when a garage instance is
                    // present.
                    if (MonoSingleton<TankGarage>.Exist())
                    {
                        MonoSingleton<TankGarage>.Inst.MakeGotTankParticle();
                    }

                }
                Hide();
            }
            else
            {
                // 金钱不足打开提示
                PageHepler.WarnLackRes(cost.CostType, PageName, null);
            }
        }
    }

    /// <summary>
    /// Closes the page without buying.
    /// </summary>
    public void OnTapClose()
    {
        Hide();
    }
    #endregion
}
