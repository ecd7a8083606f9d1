/*
 * Defines five list-item view models for in-app purchase and gift packages, each derived from
 * ItemContext. Every public property reads and writes a private binding property object, so
 * assigning a value goes through SetValue for the bound view. Click overrides either start a store
 * purchase through IAPManager.PurchaseProduct with a quantity of 1, show the localized IsPurchase
 * tip, or open another pop page. The OnClickInfo methods first show PopPage_IAPInfo with a hash of
 * reward values, then fetch that same page to replace its title, so the show call must come before
 * the fetch.
 */
using System;
using UnityEngine;
using UIBinding;

/// <summary>
/// View model for a league package entry, where the already-bought check reads
/// ProfileMgr.PushLeagueIAP rather than this item's own IsBuy property.
/// </summary>
public class LeagueItem : ItemContext
{
    /// <summary>
    /// Each backing field is readonly and created once, so a binding keeps pointing at the same
    /// property object and only the held value changes through SetValue.
    /// </summary>
    private readonly Property<string> _privateProductIDProperty = new Property<string>();
    private readonly Property<string> _privateChestProperty = new Property<string>();
    /// <summary>
    /// ChestID, Diamond and Gold are not used by Click; they are read only by OnClickInfo to fill
    /// the info page hash.
    /// </summary>
    private readonly IntProperty _privateChestIDProperty = new IntProperty();
    private readonly IntProperty _privateDiamondProperty = new IntProperty();
    private readonly IntProperty _privateGoldProperty = new IntProperty();
    private readonly Property<string> _privateRemainingTimeProperty = new Property<string>();
    private readonly Property<string> _privatePriceProperty = new Property<string>();
    private readonly Property<string> _privateTitleProperty = new Property<string>();
    private readonly IntProperty _privateScaleProperty = new IntProperty();
    private readonly Property<string> _privateSubTitleProperty = new Property<string>();
    private readonly Property<string> _privateChestNameProperty = new Property<string>();
    private readonly Property<string> _privateBuyTipProperty = new Property<string>();
    private readonly BoolProperty _privateIsBuyProperty = new BoolProperty();

    /// <summary>
    /// ProductID is the identifier handed to IAPManager.PurchaseProduct when the item is clicked.
    /// </summary>
    public string ProductID
    {
        get { return this._privateProductIDProperty.GetValue(); }
        set { this._privateProductIDProperty.SetValue(value); }
    }

    public string Chest
    {
        get { return this._privateChestProperty.GetValue(); }
        set { this._privateChestProperty.SetValue(value); }
    }

    public int ChestID
    {
        get { return this._privateChestIDProperty.GetValue(); }
        set { this._privateChestIDProperty.SetValue(value); }
    }

    public int Diamond
    {
        get { return this._privateDiamondProperty.GetValue(); }
        set { this._privateDiamondProperty.SetValue(value); }
    }

    public int Gold
    {
        get { return this._privateGoldProperty.GetValue(); }
        set { this._privateGoldProperty.SetValue(value); }
    }

    public string RemainingTime
    {
        get { return this._privateRemainingTimeProperty.GetValue(); }
        set { this._privateRemainingTimeProperty.SetValue(value); }
    }

    public string Price
    {
        get { return this._privatePriceProperty.GetValue(); }
        set { this._privatePriceProperty.SetValue(value); }
    }

    public string Title
    {
        get { return this._privateTitleProperty.GetValue(); }
        set { this._privateTitleProperty.SetValue(value); }
    }

    public int Scale
    {
        get { return this._privateScaleProperty.GetValue(); }
        set { this._privateScaleProperty.SetValue(value); }
    }

    public string SubTitle
    {
        get { return this._privateSubTitleProperty.GetValue(); }
        set { this._privateSubTitleProperty.SetValue(value); }
    }

    public string ChestName
    {
        get { return this._privateChestNameProperty.GetValue(); }
        set { this._privateChestNameProperty.SetValue(value); }
    }

    public string BuyTip
    {
        get { return this._privateBuyTipProperty.GetValue(); }
        set { this._privateBuyTipProperty.SetValue(value); }
    }

    public bool IsBuy
    {
        get { return this._privateIsBuyProperty.GetValue(); }
        set { this._privateIsBuyProperty.SetValue(value); }
    }

    /// <summary>
    /// Opens the package contents page for this league package, passing Diamond, Gold and ChestID
    /// together with the current index from ProfileMgr.PushLeagueIAP.GetPushIapIndex.
    /// </summary>
    public void OnClickInfo()
    {
        // The page is fetched by name right after ShowPopPage, and its StandardModel title is then
        // overwritten with the localized LeaguePackageTitle text, so the same info page can carry
        // a different heading for each package type.
        PageMgr.ShowPopPage("PopPage_IAPInfo", PageParam.Hash("ZS", Diamond, "JB", Gold, "BX", ChestID, "BXLevel", ProfileMgr.PushLeagueIAP.GetPushIapIndex())); PopPage_IAPInfo pageInfo = PageMgr.GetPage("PopPage_IAPInfo", null, true) as PopPage_IAPInfo; pageInfo.StandardModel.Title = LanguageManager.GetValue("LeaguePackageTitle");
    }
    //点击购买
    public override void Click()
    {
        //点击次数上限
        if (ProfileMgr.PushLeagueIAP.IsBuyCurPackage)
        {
            // When PushLeagueIAP reports the current package as bought, the localized IsPurchase
            // tip is shown in white and the method returns early, so PurchaseProduct is never
            // reached for that package.
            MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("IsPurchase"), Color.white);
            return;
        }
        // The quantity is fixed at 1, so each click asks the store for a single unit of the
        // product.
        Singleton<IAPManager>.Inst.PurchaseProduct(ProductID, 1);
    }

}

/// <summary>
/// View model for a holiday gift entry that can be either a paid store product or a free gift,
/// decided by whether ProductId is empty.
/// </summary>
public class HolidayPackageItem : ItemContext
{
    private readonly Property<string> _privateProductIdProperty = new Property<string>();
    private readonly Property<string> _privateTitleProperty = new Property<string>();
    private readonly IntProperty _privateScaleProperty = new IntProperty();
    private readonly Property<string> _privateitem1Property = new Property<string>();
    private readonly Property<string> _privateitem2Property = new Property<string>();
    private readonly Property<string> _privateItem1SubTitleProperty = new Property<string>();
    private readonly Property<string> _privateItem2SubTitleProperty = new Property<string>();
    private readonly Property<string> _privatePriceProperty = new Property<string>();
    private readonly IntProperty _privateHolidayNumProperty = new IntProperty();
    /// <summary>
    /// The index backing field holds the position checked in ProfileMgr.FestivalGiftRecordProfile
    /// when the item is clicked.
    /// </summary>
    private readonly IntProperty _privateindexProperty = new IntProperty();
    private readonly FloatProperty _privateLocalScaleProperty = new FloatProperty();
    private readonly Property<string> _privateBuyTipProperty = new Property<string>();
    private readonly BoolProperty _privateIsBuyProperty = new BoolProperty();
    private readonly Property<string> _privatetagProperty = new Property<string>();
    private readonly Property<string> _privateBKGProperty = new Property<string>();
    private readonly Property<string> _privateLeagueStrProperty = new Property<string>();
    private readonly BoolProperty _privateHasChestProperty = new BoolProperty();

    public string ProductId
    {
        get { return this._privateProductIdProperty.GetValue(); }
        set { this._privateProductIdProperty.SetValue(value); }
    }

    public string Title
    {
        get { return this._privateTitleProperty.GetValue(); }
        set { this._privateTitleProperty.SetValue(value); }
    }

    public int Scale
    {
        get { return this._privateScaleProperty.GetValue(); }
        set { this._privateScaleProperty.SetValue(value); }
    }
    public string item1
    {
        get { return this._privateitem1Property.GetValue(); }
        set { this._privateitem1Property.SetValue(value); }
    }
    public string item2
    {
        get { return this._privateitem2Property.GetValue(); }
        set { this._privateitem2Property.SetValue(value); }
    }

    public string Item1SubTitle
    {
        get { return this._privateItem1SubTitleProperty.GetValue(); }
        set { this._privateItem1SubTitleProperty.SetValue(value); }
    }

    public string Item2SubTitle
    {
        get { return this._privateItem2SubTitleProperty.GetValue(); }
        set { this._privateItem2SubTitleProperty.SetValue(value); }
    }

    public string Price
    {
        get { return this._privatePriceProperty.GetValue(); }
        set { this._privatePriceProperty.SetValue(value); }
    }

    public int HolidayNum
    {
        get { return this._privateHolidayNumProperty.GetValue(); }
        set { this._privateHolidayNumProperty.SetValue(value); }
    }

    public int index
    {
        get { return this._privateindexProperty.GetValue(); }
        set { this._privateindexProperty.SetValue(value); }
    }

    public float LocalScale
    {
        get { return this._privateLocalScaleProperty.GetValue(); }
        set { this._privateLocalScaleProperty.SetValue(value); }
    }
    /// <summary>
    /// leagueLevel, chestId and diamondAmout are plain public fields, not binding properties, so
    /// assigning them does not go through SetValue; they are only read by OnClickInfo.
    /// </summary>
    public int leagueLevel;
    public int chestId;
    public int diamondAmout;
    public string BuyTip
    {
        get { return this._privateBuyTipProperty.GetValue(); }
        set { this._privateBuyTipProperty.SetValue(value); }
    }

    public bool IsBuy
    {
        get { return this._privateIsBuyProperty.GetValue(); }
        set { this._privateIsBuyProperty.SetValue(value); }
    }

    public string tag
    {
        get { return this._privatetagProperty.GetValue(); }
        set { this._privatetagProperty.SetValue(value); }
    }

    public string BKG
    {
        get { return this._privateBKGProperty.GetValue(); }
        set { this._privateBKGProperty.SetValue(value); }
    }

    public string LeagueStr
    {
        get { return this._privateLeagueStrProperty.GetValue(); }
        set { this._privateLeagueStrProperty.SetValue(value); }
    }

    public bool HasChest
    {
        get { return this._privateHasChestProperty.GetValue(); }
        set { this._privateHasChestProperty.SetValue(value); }
    }

    public void OnClickInfo()
    {
        // Unlike the league package, this hash has no JB entry and takes BXLevel from the
        // leagueLevel field, and the page title is replaced with the localized GiftBagContent
        // text.
        PageMgr.ShowPopPage("PopPage_IAPInfo", PageParam.Hash("ZS", diamondAmout, "BX", chestId, "BXLevel", leagueLevel)); PopPage_IAPInfo pageInfo = PageMgr.GetPage("PopPage_IAPInfo", null, true) as PopPage_IAPInfo; pageInfo.StandardModel.Title = LanguageManager.GetValue("GiftBagContent");
    }
    //点击购买
    public override void Click()
    {
        //点击次数上限
        if (!ProfileMgr.FestivalGiftRecordProfile[index])
        {
            // A false record at index blocks the click: the IsPurchase tip is shown and nothing is
            // requested. For example, with record[2] false, an item whose index is 2 stops here,
            // while a true record lets the flow continue below.
            MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("IsPurchase"), Color.white);
            return;
        }
        // A null or empty ProductId marks a free gift, so the store is skipped and the server
        // request path is used instead.
        if (string.IsNullOrEmpty(ProductId))
        {
            // The result of HandRequest is not checked here, so the two reward reports below run
            // straight after the request is issued.
            MonoSingleton<Server>.Inst.HandRequest("ReceiveFreeFestivalGift");
            // Gold and diamond reward amounts are read from the misc config fields JRLBGold and
            // JRLBDiamond and reported to GameAnalysis under the same reward source, one report
            // per currency.
            GameAnalysis.RewardJB(CfgDataCollection.GetMiscCfgData(true).JRLBGold, GameAnalysis.RewardSource.运营活动);
            GameAnalysis.RewardZS(CfgDataCollection.GetMiscCfgData(true).JRLBDiamond, GameAnalysis.RewardSource.运营活动);
        }
        else
            Singleton<IAPManager>.Inst.PurchaseProduct(ProductId, 1);
    }

}

/// <summary>
/// View model for a lucky gift entry whose Click never buys directly; it only opens the lucky gift
/// purchase page for this item's Index.
/// </summary>
public class LuckyGiftItem : ItemContext
{
    private readonly Property<string> _privateTitleProperty = new Property<string>();
    private readonly Property<string> _privateIconProperty = new Property<string>();
    /// <summary>
    /// Price is held as a float with a separate Currency string, while the other items in this file
    /// keep their price as a single display string.
    /// </summary>
    private readonly FloatProperty _privatePriceProperty = new FloatProperty();
    private readonly Property<string> _privateCurrencyProperty = new Property<string>();
    private readonly IntProperty _privateIndexProperty = new IntProperty();
    /// <summary>
    /// IconSize is a Vector3 binding value, so the bound view can take all three components from
    /// it.
    /// </summary>
    private readonly Vector3Property _privateIconSizeProperty = new Vector3Property();
    private readonly IntProperty _privateChestIdProperty = new IntProperty();
    private readonly Property<string> _privateBaseIconProperty = new Property<string>();

    public string Title
    {
        get { return this._privateTitleProperty.GetValue(); }
        set { this._privateTitleProperty.SetValue(value); }
    }

    public string Icon
    {
        get { return this._privateIconProperty.GetValue(); }
        set { this._privateIconProperty.SetValue(value); }
    }

    public float Price
    {
        get { return this._privatePriceProperty.GetValue(); }
        set { this._privatePriceProperty.SetValue(value); }
    }

    public string Currency
    {
        get { return this._privateCurrencyProperty.GetValue(); }
        set { this._privateCurrencyProperty.SetValue(value); }
    }

    public int Index
    {
        get { return this._privateIndexProperty.GetValue(); }
        set { this._privateIndexProperty.SetValue(value); }
    }

    public Vector3 IconSize
    {
        get { return this._privateIconSizeProperty.GetValue(); }
        set { this._privateIconSizeProperty.SetValue(value); }
    }

    public int ChestId
    {
        get { return this._privateChestIdProperty.GetValue(); }
        set { this._privateChestIdProperty.SetValue(value); }
    }

    public string BaseIcon
    {
        get { return this._privateBaseIconProperty.GetValue(); }
        set { this._privateBaseIconProperty.SetValue(value); }
    }

    public override void Click()
    {
        // Only Index is passed in the page hash, so the purchase page has to resolve everything
        // else about the gift from that index.
        PageMgr.ShowPopPage("PopPage_PurchaseLuckyGift", PageParam.Hash("Index", Index));
    }
}

/// <summary>
/// View model for a team supply package with two entry points: Click buys the product at once, and
/// OnTapQuest opens the supply box page keyed by ProductId.
/// </summary>
public class TeamSupplyPackageItem: ItemContext
{
    private readonly IntProperty _privateIndexProperty = new IntProperty();
    private readonly IntProperty _privateDiamondAmountProperty = new IntProperty();
    private readonly IntProperty _privateSupplyBoxAmountProperty = new IntProperty();
    private readonly Property<string> _privatePriceProperty = new Property<string>();
    private readonly Property<string> _privateTitleProperty = new Property<string>();
    private readonly Property<string> _privateProductIdProperty = new Property<string>();
    private readonly Property<string> _privateIconProperty = new Property<string>();
    /// <summary>
    /// OneSupplyDiamondAmount is a separate bound value next to DiamondAmount and SupplyBoxAmount;
    /// nothing in this class reads it.
    /// </summary>
    private readonly IntProperty _privateOneSupplyDiamondAmountProperty = new IntProperty();

    public int Index
    {
        get { return this._privateIndexProperty.GetValue(); }
        set { this._privateIndexProperty.SetValue(value); }
    }
    
    public int DiamondAmount
    {
        get { return this._privateDiamondAmountProperty.GetValue(); }
        set { this._privateDiamondAmountProperty.SetValue(value); }
    }

    public int SupplyBoxAmount
    {
        get { return this._privateSupplyBoxAmountProperty.GetValue(); }
        set { this._privateSupplyBoxAmountProperty.SetValue(value); }
    }

    public string Price
    {
        get { return this._privatePriceProperty.GetValue(); }
        set { this._privatePriceProperty.SetValue(value); }
    }

    public string Title
    {
        get { return this._privateTitleProperty.GetValue(); }
        set { this._privateTitleProperty.SetValue(value); }
    }

    public string ProductId
    {
        get { return this._privateProductIdProperty.GetValue(); }
        set { this._privateProductIdProperty.SetValue(value); }
    }

    public string Icon
    {
        get { return this._privateIconProperty.GetValue(); }
        set { this._privateIconProperty.SetValue(value); }
    }

    public int OneSupplyDiamondAmount
    {
        get { return this._privateOneSupplyDiamondAmountProperty.GetValue(); }
        set { this._privateOneSupplyDiamondAmountProperty.SetValue(value); }
    }
    public override void Click()
    {
        // No already-bought or purchase-count check runs before this call, so every click goes
        // straight to the store with a quantity of 1.
        Singleton<IAPManager>.Inst.PurchaseProduct(ProductId, 1);
    }
    public void OnTapQuest()
    {
        // The page receives only ProductId in its hash, so that identifier has to be set before
        // the tap for the page to get a usable value.
        PageMgr.ShowPopPage("PopPage_PurchaseTeamSupplyBox",PageParam.Hash("ProductId",ProductId));
    }
}

/// <summary>
/// View model for the novice gift package, whose purchase limit is taken from the IAP purchase
/// record rather than from this item's IsBuy property.
/// </summary>
public class NoviceGiftItem : ItemContext
{
    private readonly Property<string> _privateRemainingTimeProperty = new Property<string>();
    private readonly Property<string> _privatePriceProperty = new Property<string>();
    private readonly IntProperty _privateScaleProperty = new IntProperty();
    private readonly Property<string> _privateProductIdProperty = new Property<string>();
    private readonly Property<string> _privateBuyTipProperty = new Property<string>();
    private readonly BoolProperty _privateIsBuyProperty = new BoolProperty();
    private readonly IntProperty _privateDiamondProperty = new IntProperty();
    private readonly Property<string> _privateChestNameProperty = new Property<string>();
    private readonly IntProperty _privateChestIDProperty = new IntProperty();

    public string RemainingTime
    {
        get { return this._privateRemainingTimeProperty.GetValue(); }
        set { this._privateRemainingTimeProperty.SetValue(value); }
    }

    public string Price
    {
        get { return this._privatePriceProperty.GetValue(); }
        set { this._privatePriceProperty.SetValue(value); }
    }

    public int Scale
    {
        get { return this._privateScaleProperty.GetValue(); }
        set { this._privateScaleProperty.SetValue(value); }
    }

    public string ProductId
    {
        get { return this._privateProductIdProperty.GetValue(); }
        set { this._privateProductIdProperty.SetValue(value); }
    }

    public string BuyTip
    {
        get { return this._privateBuyTipProperty.GetValue(); }
        set { this._privateBuyTipProperty.SetValue(value); }
    }

    public bool IsBuy
    {
        get { return this._privateIsBuyProperty.GetValue(); }
        set { this._privateIsBuyProperty.SetValue(value); }
    }

    public int Diamond
    {
        get { return this._privateDiamondProperty.GetValue(); }
        set { this._privateDiamondProperty.SetValue(value); }
    }

    public string ChestName
    {
        get { return this._privateChestNameProperty.GetValue(); }
        set { this._privateChestNameProperty.SetValue(value); }
    }

    public int ChestID
    {
        get { return this._privateChestIDProperty.GetValue(); }
        set { this._privateChestIDProperty.SetValue(value); }
    }

    public void OnClickInfo()
    {
        // This hash carries only ZS and BX, with no JB or BXLevel entry, and the page title is
        // replaced with the localized NoviceGiftPackage text.
        PageMgr.ShowPopPage("PopPage_IAPInfo", PageParam.Hash("ZS", Diamond, "BX", ChestID)); PopPage_IAPInfo pageInfo = PageMgr.GetPage("PopPage_IAPInfo", null, true) as PopPage_IAPInfo; pageInfo.StandardModel.Title = LanguageManager.GetValue("NoviceGiftPackage");
    }
    
    //点击购买
    public override void Click()
    {
        // A recorded count of 0 for DataType.XSLB with argument 1 allows the purchase; any other
        // count, for example 1 after a first buy, falls through to the IsPurchase tip instead.
        if (ProfileMgr.IAPRecordProfile.GetTimes(DataType.XSLB, 1) == 0)
        {
            Singleton<IAPManager>.Inst.PurchaseProduct(ProductId, 1);
        }
        else
        {
            // The tip is shown in white, the same call used by the other items when a package
            // cannot be bought again.
            MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("IsPurchase"), Color.white);
        }
    }
}
