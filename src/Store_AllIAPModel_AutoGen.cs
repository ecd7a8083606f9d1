/*
 * Defines the bindable item models for store pack entries and the store model that lists them.
 * Every item property reads and writes a private Property, IntProperty or FloatProperty field, so
 * item state lives in those fields and not in the wrappers. The entries take two paths. Click
 * reads the entry's current product id and passes it to IAPManager.Inst.PurchaseProduct. The info
 * handlers open a popup through PageMgr, fetch that page by the same name, and then set its title.
 * Store_AllIAPModel holds eight collections, one per pack type, which a page fills with these
 * items.
 */
using UIBinding;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// League pack entry in the store list. Each field is a bindable property so the bound UI follows
/// every set.
/// </summary>
public class LeagueItemRe : ItemContext
{
    public string ProductID
    {
        get
        {
            return _privateProductIDProperty.GetValue();
        }
        set
        {
            _privateProductIDProperty.SetValue(value);
        }
    }
    /// <summary>
    /// The backing field is readonly, so the property object is never replaced. The setter changes
    /// only the value it holds, and that keeps any binding to this object valid for the item's
    /// whole life.
    /// </summary>
    private readonly Property<string> _privateProductIDProperty = new Property<string>();

    public string Chest
    {
        get
        {
            return _privateChestProperty.GetValue();
        }
        set
        {
            _privateChestProperty.SetValue(value);
        }
    }
    private readonly Property<string> _privateChestProperty = new Property<string>();

    public int ChestID
    {
        get
        {
            return _privateChestIDProperty.GetValue();
        }
        set
        {
            _privateChestIDProperty.SetValue(value);
        }
    }
    /// <summary>
    /// ChestID is sent to the info popup under the "BX" key, next to Diamond and Gold.
    /// </summary>
    private readonly IntProperty _privateChestIDProperty = new IntProperty();

    public int Diamond
    {
        get
        {
            return _privateDiamondProperty.GetValue();
        }
        set
        {
            _privateDiamondProperty.SetValue(value);
        }
    }
    /// <summary>
    /// Diamond goes to the info popup as "ZS". Changing this property changes what the next popup
    /// shows.
    /// </summary>
    private readonly IntProperty _privateDiamondProperty = new IntProperty();

    public int Gold
    {
        get
        {
            return _privateGoldProperty.GetValue();
        }
        set
        {
            _privateGoldProperty.SetValue(value);
        }
    }
    /// <summary>
    /// Gold goes to the info popup as "JB".
    /// </summary>
    private readonly IntProperty _privateGoldProperty = new IntProperty();

    /// <summary>
    /// RemainingTime is a plain string, so any countdown formatting is done by whatever code sets
    /// it.
    /// </summary>
    public string RemainingTime
    {
        get
        {
            return _privateRemainingTimeProperty.GetValue();
        }
        set
        {
            _privateRemainingTimeProperty.SetValue(value);
        }
    }
    private readonly Property<string> _privateRemainingTimeProperty = new Property<string>();

    public string Price
    {
        get
        {
            return _privatePriceProperty.GetValue();
        }
        set
        {
            _privatePriceProperty.SetValue(value);
        }
    }
    private readonly Property<string> _privatePriceProperty = new Property<string>();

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
    private readonly Property<string> _privateTitleProperty = new Property<string>();

    /// <summary>
    /// Scale is an integer here. HolidayPackageItemRe keeps an integer Scale as well, plus a
    /// separate float LocalScale.
    /// </summary>
    public int Scale
    {
        get
        {
            return _privateScaleProperty.GetValue();
        }
        set
        {
            _privateScaleProperty.SetValue(value);
        }
    }
    private readonly IntProperty _privateScaleProperty = new IntProperty();

    public string SubTitle
    {
        get
        {
            return _privateSubTitleProperty.GetValue();
        }
        set
        {
            _privateSubTitleProperty.SetValue(value);
        }
    }
    private readonly Property<string> _privateSubTitleProperty = new Property<string>();

    public string ChestName
    {
        get
        {
            return _privateChestNameProperty.GetValue();
        }
        set
        {
            _privateChestNameProperty.SetValue(value);
        }
    }
    private readonly Property<string> _privateChestNameProperty = new Property<string>();

    public LeagueItemRe()
    {

    }

    /// <summary>
    /// The info popup gets diamond, gold and chest data plus the current league IAP push index as
    /// the chest level. The title is set after ShowPopPage, so the page must exist by then.
    /// </summary>
    public void OnClickInfo()
    {
        // Only "BXLevel" does not come from this item. It is read from ProfileMgr.PushLeagueIAP at
        // click time, so every league entry sends the same level.
        PageMgr.ShowPopPage("PopPage_IAPInfo", PageParam.Hash("ZS", Diamond, "JB", Gold, "BX", ChestID, "BXLevel", ProfileMgr.PushLeagueIAP.GetPushIapIndex()));
        // The lookup uses the same page name as ShowPopPage, and the two strings must match for
        // the title to land on the popup that was just opened.
        PopPage_IAPInfo page = PageMgr.GetPage("PopPage_IAPInfo") as PopPage_IAPInfo;
        // The cast result is used without a null check. If the page is not registered as
        // PopPage_IAPInfo, this line throws.
        page.StandardModel.Title = LanguageManager.GetValue("LeaguePackageTitle");
    }
    
    /// <summary>
    /// Tapping the entry starts a purchase of ProductID right away, with no confirmation step here.
    /// </summary>
    public override void Click()
    {
        // ProductID is read when the tap happens, so a later set changes what a tap buys.
        IAPManager.Inst.PurchaseProduct(ProductID);
    }
}

/// <summary>
/// Holiday pack entry showing two items with subtitles, a price and a scale. Tapping it buys
/// ProductId.
/// </summary>
public class HolidayPackageItemRe : ItemContext
{
    /// <summary>
    /// This property is spelled ProductId, while LeagueItemRe and PushTankItemRe use ProductID.
    /// Code that fills these items must use the exact spelling for each type.
    /// </summary>
    public string ProductId
    {
        get
        {
            return _privateProductIdProperty.GetValue();
        }
        set
        {
            _privateProductIdProperty.SetValue(value);
        }
    }
    private readonly Property<string> _privateProductIdProperty = new Property<string>();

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
    private readonly Property<string> _privateTitleProperty = new Property<string>();

    public int Scale
    {
        get
        {
            return _privateScaleProperty.GetValue();
        }
        set
        {
            _privateScaleProperty.SetValue(value);
        }
    }
    private readonly IntProperty _privateScaleProperty = new IntProperty();

    /// <summary>
    /// item1 and item2 are lowercase and pair with Item1SubTitle and Item2SubTitle for the two
    /// items the pack shows.
    /// </summary>
    public string item1
    {
        get
        {
            return _privateitem1Property.GetValue();
        }
        set
        {
            _privateitem1Property.SetValue(value);
        }
    }
    private readonly Property<string> _privateitem1Property = new Property<string>();

    public string item2
    {
        get
        {
            return _privateitem2Property.GetValue();
        }
        set
        {
            _privateitem2Property.SetValue(value);
        }
    }
    private readonly Property<string> _privateitem2Property = new Property<string>();

    public string Item1SubTitle
    {
        get
        {
            return _privateItem1SubTitleProperty.GetValue();
        }
        set
        {
            _privateItem1SubTitleProperty.SetValue(value);
        }
    }
    private readonly Property<string> _privateItem1SubTitleProperty = new Property<string>();

    public string Item2SubTitle
    {
        get
        {
            return _privateItem2SubTitleProperty.GetValue();
        }
        set
        {
            _privateItem2SubTitleProperty.SetValue(value);
        }
    }
    private readonly Property<string> _privateItem2SubTitleProperty = new Property<string>();

    public string Price
    {
        get
        {
            return _privatePriceProperty.GetValue();
        }
        set
        {
            _privatePriceProperty.SetValue(value);
        }
    }
    private readonly Property<string> _privatePriceProperty = new Property<string>();

    /// <summary>
    /// HolidayNum, index and LocalScale are only stored for binding. Click uses ProductId alone.
    /// </summary>
    public int HolidayNum
    {
        get
        {
            return _privateHolidayNumProperty.GetValue();
        }
        set
        {
            _privateHolidayNumProperty.SetValue(value);
        }
    }
    private readonly IntProperty _privateHolidayNumProperty = new IntProperty();

    public int index
    {
        get
        {
            return _privateindexProperty.GetValue();
        }
        set
        {
            _privateindexProperty.SetValue(value);
        }
    }
    private readonly IntProperty _privateindexProperty = new IntProperty();

    /// <summary>
    /// LocalScale is the only float property in these items, backed by a FloatProperty.
    /// </summary>
    public float LocalScale
    {
        get
        {
            return _privateLocalScaleProperty.GetValue();
        }
        set
        {
            _privateLocalScaleProperty.SetValue(value);
        }
    }
    private readonly FloatProperty _privateLocalScaleProperty = new FloatProperty();

    public override void Click()
    {
        // The purchase uses ProductId as it stands at click time. No popup or confirmation is
        // opened here.
        IAPManager.Inst.PurchaseProduct(ProductId);
    }
}

/// <summary>
/// Tank pack entry for the holiday list. It adds a coat icon and a tag to PushTankItem and replaces
/// the info popup.
/// </summary>
public class PushTankItemRe : PushTankItem
{
    /// <summary>
    /// IconCoat and Tag exist only on this subtype, so they are available only through
    /// HolidayTankPackage and not through PushTank.
    /// </summary>
    public string IconCoat
    {
        get
        {
            return _privateIconCoatProperty.GetValue();
        }
        set
        {
            _privateIconCoatProperty.SetValue(value);
        }
    }
    private readonly Property<string> _privateIconCoatProperty = new Property<string>();

    public string Tag
    {
        get
        {
            return _privateTagProperty.GetValue();
        }
        set
        {
            _privateTagProperty.SetValue(value);
        }
    }
    private readonly Property<string> _privateTagProperty = new Property<string>();

    /// <summary>
    /// This override does not call base.ClickInfo, so none of the base popup behavior runs for
    /// holiday tank packs.
    /// </summary>
    public override void ClickInfo()
    {
        // The popup gets only the product ID, and its title is set after it is shown.
        PageMgr.ShowPopPage("PopPage_TankPackageInfo", PageParam.Hash("ProductID", ProductID));
        // ProductID comes from PushTankItem. The popup is found by the name passed to ShowPopPage,
        // and if it is not a PopPage_TankPackageInfo, the cast gives null and the next line
        // throws.
        PopPage_TankPackageInfo page = PageMgr.GetPage("PopPage_TankPackageInfo") as PopPage_TankPackageInfo;
        page.StandardModel.Title = LanguageManager.GetValue("TankPackageTitle");
    }
}

/// <summary>
/// Store model holding one collection per pack type. Each collection is created once in the
/// constructor and exposed read-only, so bindings keep the same instance.
/// </summary>
public class Store_AllIAPModel : AbstractMode
{
    /// <summary>
    /// Each collection property has only a getter, so callers can change the items inside but
    /// cannot swap the collection.
    /// </summary>
    public Collection<IapItem> StoreDiamondList
    {
        get
        {
            return _privateStoreDiamondList;
        }
    }
    private readonly Collection<IapItem> _privateStoreDiamondList;

    public Collection<NoviceGiftItem> NoviceGift
    {
        get
        {
            return _privateNoviceGift;
        }
    }
    private readonly Collection<NoviceGiftItem> _privateNoviceGift;

    public Collection<PushTankItem> PushTank
    {
        get
        {
            return _privatePushTank;
        }
    }
    private readonly Collection<PushTankItem> _privatePushTank;

    public Collection<LeagueItemRe> League
    {
        get
        {
            return _privateLeague;
        }
    }
    private readonly Collection<LeagueItemRe> _privateLeague;

    public Collection<TeamSupplyPackageItem> TeamSupplyPackageList
    {
        get
        {
            return _privateTeamSupplyPackageList;
        }
    }
    private readonly Collection<TeamSupplyPackageItem> _privateTeamSupplyPackageList;

    public Collection<CardItem> MothlyCard
    {
        get
        {
            return _privateMothlyCard;
        }
    }
    private readonly Collection<CardItem> _privateMothlyCard;

    public Collection<HolidayPackageItemRe> HolidayPackage
    {
        get
        {
            return _privateHolidayPackage;
        }
    }
    private readonly Collection<HolidayPackageItemRe> _privateHolidayPackage;

    /// <summary>
    /// Holiday tank packs use the extended item type with coat icon and tag, unlike PushTank.
    /// </summary>
    public Collection<PushTankItemRe> HolidayTankPackage
    {
        get
        {
            return _privateHolidayTankPackage;
        }
    }
    private readonly Collection<PushTankItemRe> _privateHolidayTankPackage;

    /// <summary>
    /// The base constructor receives the owning page first. All eight readonly fields must be
    /// assigned here, since C# allows readonly fields to be set only in a constructor or
    /// initializer.
    /// </summary>
    public Store_AllIAPModel(AbstractPage basePage) : base(basePage) 
    {
        // The collections start empty, and nothing in this model adds items to them.
        _privateStoreDiamondList = new Collection<IapItem>();
        _privateNoviceGift = new Collection<NoviceGiftItem>();
        _privatePushTank = new Collection<PushTankItem>();
        _privateLeague = new Collection<LeagueItemRe>();
        _privateTeamSupplyPackageList = new Collection<TeamSupplyPackageItem>();
        _privateMothlyCard = new Collection<CardItem>();
        _privateHolidayPackage = new Collection<HolidayPackageItemRe>();
        _privateHolidayTankPackage = new Collection<PushTankItemRe>();
    }
}
