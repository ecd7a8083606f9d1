/*
 * Fills a purchase popup for one daily-selection goods item and handles the buy tap. OnRefresh
 * reads the "Slot" parameter into the model's Id, fetches that goods item from the daily selection
 * profile, and picks a builder by the item's k1 key: chest when it starts with "BX:", currency for
 * JB, ZS or LJ, blueprint for the four "LT:" keys. Each builder writes display values into the
 * model's bound properties and ends with SetPrice, which stores the cost and whether the wallet
 * can pay it. OnTapPurchase later reads Id, MoneyEnough and cost to start the purchase or warn,
 * then closes the popup.
 */
using System;
using UnityEngine;

/// <summary>
/// Each public property wraps a private UIBinding property, so every read and write goes through
/// GetValue or SetValue; cost and DailySelectionGoodsItem are plain fields outside the binding
/// system.
/// </summary>
public class PopPage_PurchaseDailySelectionModel : AbstractMode
{
    public PopPage_PurchaseDailySelectionModel(AbstractPage basePage) : base(basePage)
    {
    }

    /// <summary>
    /// Set only by SetPrice; OnTapPurchase reads its CostType when money is short, so it stays null
    /// if no builder has run.
    /// </summary>
    public Cost cost;
    /// <summary>
    /// Assigned in OnRefresh from the profile lookup for the current Id, before the builder for
    /// that item runs.
    /// </summary>
    public DailySelectionGoodsItem DailySelectionGoodsItem;

    /// <summary>
    /// Backing bindings for the public properties below; each is created once with the model and
    /// never replaced.
    /// </summary>
    private readonly UIBinding.IntProperty _privateIdProperty = new UIBinding.IntProperty();
    private readonly UIBinding.IntProperty _privateTypeProperty = new UIBinding.IntProperty();
    private readonly UIBinding.Property<string> _privateIconProperty = new UIBinding.Property<string>();
    private readonly UIBinding.Property<string> _privateTitleProperty = new UIBinding.Property<string>();
    private readonly UIBinding.ColorProperty _privateBlueprintColorProperty = new UIBinding.ColorProperty();
    private readonly UIBinding.Property<string> _privateBlueprintStrProperty = new UIBinding.Property<string>();
    private readonly UIBinding.Property<string> _privateTankBKGProperty = new UIBinding.Property<string>();
    private readonly UIBinding.IntProperty _privateAmountProperty = new UIBinding.IntProperty();
    private readonly UIBinding.BoolProperty _privateIsOwnedProperty = new UIBinding.BoolProperty();
    private readonly UIBinding.Property<string> _privatePriceProperty = new UIBinding.Property<string>();
    private readonly UIBinding.Property<string> _privateCurrencyProperty = new UIBinding.Property<string>();
    private readonly UIBinding.Property<string> _privateTopMetalIconProperty = new UIBinding.Property<string>();
    private readonly UIBinding.IntProperty _privateMetalAmountProperty = new UIBinding.IntProperty();
    private readonly UIBinding.IntProperty _privateLeagueLevelProperty = new UIBinding.IntProperty();
    private readonly UIBinding.ColorProperty _privateColorProperty = new UIBinding.ColorProperty();
    private readonly UIBinding.Property<string> _privateSmallBlueprintProperty = new UIBinding.Property<string>();
    private readonly UIBinding.Property<string> _privateBlueprintProperty = new UIBinding.Property<string>();
    private readonly UIBinding.BoolProperty _privateIsFreeProperty = new UIBinding.BoolProperty();
    private readonly UIBinding.Property<string> _privateFillIconProperty = new UIBinding.Property<string>();
    private UIBinding.FloatProperty _privateUpgradeProgressProperty = new UIBinding.FloatProperty();
    private UIBinding.IntProperty _privateStateIdProperty = new UIBinding.IntProperty();
    private UIBinding.IntProperty _privateBpStateIdProperty = new UIBinding.IntProperty();

    private readonly UIBinding.Property<string> _privateHandleIconProperty = new UIBinding.Property<string>();
    private UIBinding.Property<string> _privateProgressLabelProperty = new UIBinding.Property<string>();
    private UIBinding.BoolProperty _privateMoneyEnoughProperty = new UIBinding.BoolProperty();



    public int Id
    {
        get
        {
            return this._privateIdProperty.GetValue();
        }
        set
        {
            this._privateIdProperty.SetValue(value);
        }
    }
    public int Type
    {
        get
        {
            return this._privateTypeProperty.GetValue();
        }
        set
        {
            this._privateTypeProperty.SetValue(value);
        }
    }
    public string Icon
    {
        get
        {
            return this._privateIconProperty.GetValue();
        }
        set
        {
            this._privateIconProperty.SetValue(value);
        }
    }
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
    public Color BlueprintColor
    {
        get
        {
            return this._privateBlueprintColorProperty.GetValue();
        }
        set
        {
            this._privateBlueprintColorProperty.SetValue(value);
        }
    }
    public string BlueprintStr
    {
        get
        {
            return this._privateBlueprintStrProperty.GetValue();
        }
        set
        {
            this._privateBlueprintStrProperty.SetValue(value);
        }
    }
    public string TankBKG
    {
        get
        {
            return this._privateTankBKGProperty.GetValue();
        }
        set
        {
            this._privateTankBKGProperty.SetValue(value);
        }
    }
    public int Amount
    {
        get
        {
            return this._privateAmountProperty.GetValue();
        }
        set
        {
            this._privateAmountProperty.SetValue(value);
        }
    }
    public bool IsOwned
    {
        get
        {
            return this._privateIsOwnedProperty.GetValue();
        }
        set
        {
            this._privateIsOwnedProperty.SetValue(value);
        }
    }
    public string Price
    {
        get
        {
            return this._privatePriceProperty.GetValue();
        }
        set
        {
            this._privatePriceProperty.SetValue(value);
        }
    }
    public string Currency
    {
        get
        {
            return this._privateCurrencyProperty.GetValue();
        }
        set
        {
            this._privateCurrencyProperty.SetValue(value);
        }
    }
    public string TopMetalIcon
    {
        get
        {
            return this._privateTopMetalIconProperty.GetValue();
        }
        set
        {
            this._privateTopMetalIconProperty.SetValue(value);
        }
    }
    public int MetalAmount
    {
        get
        {
            return this._privateMetalAmountProperty.GetValue();
        }
        set
        {
            this._privateMetalAmountProperty.SetValue(value);
        }
    }
    public int LeagueLevel
    {
        get
        {
            return this._privateLeagueLevelProperty.GetValue();
        }
        set
        {
            this._privateLeagueLevelProperty.SetValue(value);
        }
    }
    public Color Color
    {
        get
        {
            return this._privateColorProperty.GetValue();
        }
        set
        {
            this._privateColorProperty.SetValue(value);
        }
    }
    public string SmallBlueprint
    {
        get
        {
            return this._privateSmallBlueprintProperty.GetValue();
        }
        set
        {
            this._privateSmallBlueprintProperty.SetValue(value);
        }
    }
    public string Blueprint
    {
        get
        {
            return this._privateBlueprintProperty.GetValue();
        }
        set
        {
            this._privateBlueprintProperty.SetValue(value);
        }
    }
    public bool IsFree
    {
        get
        {
            return this._privateIsFreeProperty.GetValue();
        }
        set
        {
            this._privateIsFreeProperty.SetValue(value);
        }
    }
    public string FillIcon
    {
        get
        {
            return this._privateFillIconProperty.GetValue();
        }
        set
        {
            this._privateFillIconProperty.SetValue(value);
        }
    }
    public float UpgradeProgress
    {
        get
        {
            return this._privateUpgradeProgressProperty.GetValue();
        }
        set
        {
            this._privateUpgradeProgressProperty.SetValue(value);
        }
    }
    /// <summary>
    /// Only BlueprintCtor in this file sets it, so chest and currency items leave it unchanged.
    /// </summary>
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
    /// <summary>
    /// 2 when the tank's level is full, 1 when owned blueprints reach the amount needed, 0
    /// otherwise; it also chooses the slider handle and fill icons.
    /// </summary>
    public int BpStateId
    {
        get
        {
            return this._privateBpStateIdProperty.GetValue();
        }
        set
        {
            this._privateBpStateIdProperty.SetValue(value);
        }
    }
    public string HandleIcon
    {
        get
        {
            return this._privateHandleIconProperty.GetValue();
        }
        set
        {
            this._privateHandleIconProperty.SetValue(value);
        }
    }
    public string ProgressLabel
    {
        get
        {
            return this._privateProgressLabelProperty.GetValue();
        }
        set
        {
            this._privateProgressLabelProperty.SetValue(value);
        }
    }
    /// <summary>
    /// Set once in SetPrice from the wallet at refresh time, so it does not follow later wallet
    /// changes until OnRefresh runs again.
    /// </summary>
    public bool MoneyEnough
    {
        get
        {
            return this._privateMoneyEnoughProperty.GetValue();
        }
        set
        {
            this._privateMoneyEnoughProperty.SetValue(value);
        }
    }

/// <summary>
/// Decides from the MoneyEnough value stored at refresh: enough starts the purchase workflow for
/// this item's Id, otherwise a shortage warning is shown for the stored cost's currency.
/// </summary>
public void OnTapPurchase()
    {
        if (this.MoneyEnough)
        {
            PageHepler.Workflow_PurchaseDailySelection(this.Id);
        }
        else
        {
            PageHepler.WarnLackRes(this.cost.CostType, string.Empty, null);
        }

        // Runs after either branch, so the popup closes even when only the warning was shown.
        base.OnTapClose();
    }
}



/// <summary>
/// OnCreate caches the tank info manager; each OnRefresh rebuilds the model from the goods item
/// picked by the "Slot" parameter.
/// </summary>
public class PopPage_PurchaseDailySelection : AbstractPage<PopPage_PurchaseDailySelectionModel>
{
    public PopPage_PurchaseDailySelection()
    {
    }

    public override void OnCreate()
    {
        // Cached for BlueprintCtor's owned, unlocked and progress checks; BlueprintCtor still
        // calls Inst directly for GetNeedBp.
        tankInfoMgr = MonoSingleton<TankInfoManager>.Inst;
    }

    public override void OnBringIn()
    {
    }

    private TankInfoManager tankInfoMgr;
    public override void OnRefresh()
    {
        // int.Parse throws on non-numeric text. When the key is missing only an error is logged,
        // Id keeps its previous value, and the lookup below still runs with it.
        if (Param.ContainsKey("Slot"))
        {
            StandardModel.Id = int.Parse(Param["Slot"].ToString());
        }
        else
        {
            Debug.LogError("加载界面的Index不存在,无法进行初始化");
        }

        var data = ProfileMgr.DailySelectionProfile.GetGoodsItem(StandardModel.Id);
        StandardModel.DailySelectionGoodsItem = data;

        // Chest keys carry a profile id after the colon, for example "BX:3" gives profile 3 in
        // ChestCtor, so they are matched by prefix instead of in the switch.
        if (data.k1.StartsWith("BX:"))
        {
            StandardModel.Type = (int)PurchaseDailyGoodsModel.ItemType.Chest;
            ChestCtor(data);
        }
        else
        {
            // A k1 that matches no case sets neither Type nor any display value and skips
            // SetPrice, so cost and MoneyEnough keep earlier values.
            switch (data.k1)
            {
                case "JB":
                case "ZS":
                case "LJ":
                    StandardModel.Type = (int)PurchaseDailyGoodsModel.ItemType.Metal;
                    MetalCtor(data);
                    break;
                case "LT:PT":
                case "LT:XY":
                case "LT:SS":
                case "LT:CQ":
                    StandardModel.Type = (int)PurchaseDailyGoodsModel.ItemType.Blueprint;
                    BlueprintCtor(data);
                    break;
            }
        }
    }

    //图纸构造
    public void BlueprintCtor(DailySelectionGoodsItem obj)
    {
        // For blueprint items k2 holds the tank id used by every lookup below.
        int tankid = Convert.ToInt32(obj.k2);
        var tankRare = CfgDataCollection.GetTankEtcInfoCfgData(true).GetTankRarity(tankid);
        int tankLv = ProfileMgr.TankLevelProfile.GetTankLevel(tankid);
        int hadbp = ProfileMgr.BlueprintProfile.GetOwnBlueprint(tankid);
        // The blueprint count for the tank's current level; with hadbp it forms the label, for
        // example hadbp 12 and needbp 30 give "12/30".
        int needbp = MonoSingleton<TankInfoManager>.Inst.GetNeedBp(tankid, tankLv);

        StandardModel.Title = LocalizeUtils.GetTankName(tankid);
        StandardModel.BlueprintColor = UIDataUtils.GetTankRarityColor32(tankRare);
        StandardModel.BlueprintStr = LocalizeUtils.GetBpTypeName(tankRare);
        StandardModel.TankBKG = UIDataUtils.GetTankBlueprintBottomSpritePath(tankRare);
        StandardModel.Icon = UIDataUtils.GetTankBlueprintSpritePath(tankid);
        StandardModel.Amount = obj.amount;
        // Comes from the tank profile, while StateId below is taken from the tank info manager's
        // own owned and unlocked checks.
        StandardModel.IsOwned = ProfileMgr.TankProfile.IsOwned(tankid);
        // 0未解锁 1未拥有 2已拥有
        if (tankInfoMgr.IsOwned(tankid))
            StandardModel.StateId = 2;
        else
        {
            if (tankInfoMgr.IsUnlocked(tankid))
                StandardModel.StateId = 1;
            else
                StandardModel.StateId = 0;
        }

        // A full level wins over blueprint counts: hadbp 40 with needbp 30 gives 2 when full, 1
        // when not; hadbp 10 with needbp 30 and not full gives 0.
        if (ProfileMgr.TankLevelProfile.IsLevelFull(tankid))
            StandardModel.BpStateId = 2;
        else
        {
            if (hadbp >= needbp)
                StandardModel.BpStateId = 1;
            else
                StandardModel.BpStateId = 0;
        }
        // The slider value comes from the manager, not from the hadbp and needbp values read here.
        StandardModel.UpgradeProgress = tankInfoMgr.GetUpgradeBlueprintProgress(tankid);
        StandardModel.ProgressLabel = string.Format("{0}/{1}", hadbp, needbp);
        // Both icons depend on BpStateId, so it must be set before these two lines.
        StandardModel.HandleIcon = UIDataUtils.GetBpSliderHandleIcon(StandardModel.BpStateId);
        StandardModel.FillIcon = UIDataUtils.GetBpSliderFillIcon(StandardModel.BpStateId);
        // Called last, like in the other builders, so the price and affordability come from the
        // same goods item.
        SetPrice(obj);
    }

    public void MetalCtor(DailySelectionGoodsItem obj)
    {
        // k1 selects the icon pair, the wallet balance and the title: JB uses Gold, ZS Diamond, LJ
        // Metal. MetalAmount shows the current balance, Amount the quantity offered.
        switch (obj.k1)
        {
            case "JB":
                {
                    StandardModel.Icon = "Icon_Gold_Big";
                    StandardModel.TopMetalIcon = "Icon_Gold";
                    StandardModel.MetalAmount = ProfileMgr.PlayerWallet.Gold;
                    StandardModel.Title = LocalizeUtils.GetCostName(CostType.JB);
                    break;
                }
            case "ZS":
                {
                    StandardModel.Icon = "Icon_Diamond_Big";
                    StandardModel.TopMetalIcon = "Icon_Diamond";
                    StandardModel.MetalAmount = ProfileMgr.PlayerWallet.Diamond;
                    StandardModel.Title = LocalizeUtils.GetCostName(CostType.ZS);
                    break;
                }
            case "LJ":
                {
                    StandardModel.Icon = "Icon_Part_Big";
                    StandardModel.TopMetalIcon = "Icon_Part";
                    StandardModel.MetalAmount = ProfileMgr.PlayerWallet.Metal;
                    StandardModel.Title = LocalizeUtils.GetCostName(CostType.LJ);
                    break;
                }
        }
        // Set after the switch, so it applies even if k1 matched none of the three cases.
        StandardModel.Amount = obj.amount;
        SetPrice(obj);
    }

    public void ChestCtor(DailySelectionGoodsItem obj)
    {
        // For chests k2 holds the level, passed on as LeagueLevel to the reward calculation.
        int level = Convert.ToInt32(obj.k2);
        // OnRefresh only sends keys starting with "BX:", so the split gives at least two parts and
        // cos[1] exists; "BX:3" splits to "BX" and "3".
        var cos = obj.k1.Split(':');
        int profileid = 1;
        // TryParse leaves 0 on failure, so the fallback reassigns 1; "BX:" or "BX:A" both use
        // profile 1.
        if (!int.TryParse(cos[1], out profileid))
            profileid = 1;

        StandardModel.LeagueLevel = level;
        // Fixed grey used for every chest, regardless of profile or level.
        StandardModel.Color = new Color32(112, 119, 125, 255);
        StandardModel.Icon = UIDataUtils.GetBattleChestSpriteName(profileid);
        StandardModel.Title = LocalizeUtils.GetBattleChestName(profileid);
        // The minimum guaranteed blueprint reward for this profile and level, keyed by a tag and
        // valued by amount.
        var dic = CfgDataCollection.GetSupplyBoxCfgData(true).CalcAtLeastRewardBlueprint(profileid, StandardModel.LeagueLevel);
        // Only the first enumerated entry is shown, then the loop breaks; an empty result leaves
        // Amount and Blueprint at their previous values.
        foreach (var de in dic)
        {
            StandardModel.Amount = de.Value;
            StandardModel.Blueprint = LocalizeUtils.GetBlueprintTypeByTag(de.Key);
            break;
        }
        SetPrice(obj);
    }

    public void SetPrice(DailySelectionGoodsItem obj)
    {
        // A price Value of exactly 0 marks the item free; the price text still shows "0".
        StandardModel.IsFree = obj.price.Value == 0 ? true : false;
        StandardModel.cost = obj.price;
        StandardModel.Price = obj.price.Value.ToString();
        StandardModel.Currency = UIDataUtils.GetCurrencySprite(obj.price.CostType);
        // Stored for OnTapPurchase, which branches on it instead of checking the wallet again at
        // tap time.
        StandardModel.MoneyEnough = ProfileMgr.PlayerWallet.IsMoneyEnough(obj.price);
    }
}
