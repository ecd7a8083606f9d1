/*
 * Holds the bindable state for a tank equipment page. TankEquipItem describes one barrel, turret
 * or armor entry, and Refit_TankEquipPageModel holds a collection of those entries plus page-level
 * flags, currency and cost data. Each public property reads through GetValue and writes through
 * SetValue on its own UIBinding property object. The two tap handlers act on the collection's
 * SelectedItem: OnTap opens a purchase popup chosen by the item's type, and OnTapUse either resets
 * the page's bottom area or makes the selected part active for the current tank and then
 * broadcasts a notification.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using UIBinding;

/// <summary>
/// One entry of Refit_TankEquipPageModel.EquipList. Type and Id together decide which popup or
/// profile call the page model's tap handlers use for this entry.
/// </summary>
public class TankEquipItem : ItemContext
{
    /// <summary>
    /// Every backing field is readonly and created at construction, so each property always reads
    /// and writes the same binding object for the item's whole life.
    /// </summary>
    private readonly IntProperty _privateSiblingProperty = new IntProperty();
    private readonly BoolProperty _privateLayoutElementProperty = new BoolProperty();
    private readonly BoolProperty _privateIsUseProperty = new BoolProperty();
    private readonly Property<string> _privateBKGProperty = new Property<string>();
    private readonly Property<string> _privateIconProperty = new Property<string>();
    private readonly Property<string> _privateNameProperty = new Property<string>();
    private readonly BoolProperty _privateIsOwnProperty = new BoolProperty();
    private readonly BoolProperty _privateIsUnlockProperty = new BoolProperty();
    private readonly IntProperty _privateIdProperty = new IntProperty();
    private readonly BoolProperty _privateActiveProperty = new BoolProperty();
    public int Sibling
    {
        get
        {
            return _privateSiblingProperty.GetValue();
        }
        set
        {
            _privateSiblingProperty.SetValue(value);
        }
    }
    public bool LayoutElement
    {
        get
        {
            return _privateLayoutElementProperty.GetValue();
        }
        set
        {
            _privateLayoutElementProperty.SetValue(value);
        }
    }
    public bool IsUse
    {
        get
        {
            return _privateIsUseProperty.GetValue();
        }
        set
        {
            _privateIsUseProperty.SetValue(value);
        }
    }
    public string BKG
    {
        get
        {
            return _privateBKGProperty.GetValue();
        }
        set
        {
            _privateBKGProperty.SetValue(value);
        }
    }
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
    public string Name
    {
        get
        {
            return _privateNameProperty.GetValue();
        }
        set
        {
            _privateNameProperty.SetValue(value);
        }
    }
    public bool IsOwn
    {
        get
        {
            return _privateIsOwnProperty.GetValue();
        }
        set
        {
            _privateIsOwnProperty.SetValue(value);
        }
    }
    public bool IsUnlock
    {
        get
        {
            return _privateIsUnlockProperty.GetValue();
        }
        set
        {
            _privateIsUnlockProperty.SetValue(value);
        }
    }
    /// <summary>
    /// Type is a plain auto-property with no binding object behind it. Set it before the item can
    /// be selected, because both tap handlers branch on it.
    /// </summary>
    public TurretTreeNodeType Type { get; set; }
    /// <summary>
    /// The same Id is passed as the popup parameter value in OnTap and as the part id in OnTapUse.
    /// </summary>
    public int Id
    {
        get
        {
            return _privateIdProperty.GetValue();
        }
        set
        {
            _privateIdProperty.SetValue(value);
        }
    }
    public bool Active
    {
        get
        {
            return _privateActiveProperty.GetValue();
        }
        set
        {
            _privateActiveProperty.SetValue(value);
        }
    }
}

/// <summary>
/// Page-level model that reacts to taps on the selected equipment entry.
/// </summary>
public class Refit_TankEquipPageModel : AbstractMode
{
    /// <summary>
    /// This field is not readonly, but it is only exposed through the EquipList getter. Its
    /// SelectedItem is what both tap handlers act on.
    /// </summary>
    private UIBinding.Collection<TankEquipItem> _privateEquipList = new UIBinding.Collection<TankEquipItem>();
    private readonly UIBinding.IntProperty _privateMarkIndexProperty = new UIBinding.IntProperty();
    private readonly UIBinding.BoolProperty _privateSelectedTypeProperty = new UIBinding.BoolProperty();
    private readonly UIBinding.BoolProperty _privateIsUseProperty = new UIBinding.BoolProperty();
    private readonly UIBinding.BoolProperty _privateIsOwnProperty = new UIBinding.BoolProperty();
    private readonly UIBinding.IntProperty _privateIsEquipedProperty = new UIBinding.IntProperty();
    private readonly UIBinding.IntProperty _privateCurrencyAmountProperty = new UIBinding.IntProperty();
    private readonly UIBinding.Property<string> _privateCostIconProperty = new UIBinding.Property<string>();
    private readonly UIBinding.BoolProperty _privateMoneyEnoughProperty = new UIBinding.BoolProperty();


    public Refit_TankEquipPageModel(AbstractPage basePage)
        : base(basePage)
    {
    }
    public UIBinding.Collection<TankEquipItem> EquipList
    {
        get
        {
            return _privateEquipList;
        }
    }
    public int MarkIndex
    {
        get
        {
            return _privateMarkIndexProperty.GetValue();
        }
        set
        {
            _privateMarkIndexProperty.SetValue(value);
        }
    }
    public bool SelectedType
    {
        get
        {
            return _privateSelectedTypeProperty.GetValue();
        }
        set
        {
            _privateSelectedTypeProperty.SetValue(value);
        }
    }
    public bool IsUse
    {
        get
        {
            return _privateIsUseProperty.GetValue();
        }
        set
        {
            _privateIsUseProperty.SetValue(value);
        }
    }
    public bool IsOwn
    {
        get
        {
            return _privateIsOwnProperty.GetValue();
        }
        set
        {
            _privateIsOwnProperty.SetValue(value);
        }
    }
    public int IsEquiped
    {
        get
        {
            return _privateIsEquipedProperty.GetValue();
        }
        set
        {
            _privateIsEquipedProperty.SetValue(value);
        }
    }
    public int CurrencyAmount
    {
        get
        {
            return _privateCurrencyAmountProperty.GetValue();
        }
        set
        {
            _privateCurrencyAmountProperty.SetValue(value);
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
    /// <summary>
    /// Opens the purchase popup for the selected entry. A selected item must exist, because the
    /// cast and the Type read below depend on it. Each type uses its own page name and parameter
    /// key. For example, a Turret with Id 5 opens "PopPage_BuyTurret" with "turretId" set to 5. A
    /// type other than these three opens nothing.
    /// </summary>
    public void OnTap()
    {
        TankEquipItem item = (TankEquipItem)EquipList.SelectedItem;
        if (item.Type == TurretTreeNodeType.Barrel)
        {
            PageMgr.ShowPopPage("PopPage_BuyBarrel", PageParam.Hash(new object[] { "barrelId", item.Id }));
            // The early returns mean that a single tap opens at most one popup.
            return;
        }
        if (item.Type == TurretTreeNodeType.Turret)
        {
            PageMgr.ShowPopPage("PopPage_BuyTurret", PageParam.Hash(new object[] { "turretId", item.Id }));
            return;
        }
        if (item.Type == TurretTreeNodeType.Armor)
        {
            PageMgr.ShowPopPage("PopPage_BuyArmor", PageParam.Hash(new object[] { "armorId", item.Id }));
        }
    }

    /// <summary>
    /// When IsUse is already true, the handler only resets the page's bottom area. If Page is not a
    /// Refit_TankEquipPage, the cast yields null and nothing happens. Otherwise the selected part
    /// becomes the active part of the current tank.
    /// </summary>
    public void OnTapUse()
    {
        if (IsUse)
        {
            var page = Page as Refit_TankEquipPage;
            if (page != null)
            {
                page.ResetBottom();
            }
        }
        else
        {
            TankEquipItem item = (TankEquipItem)EquipList.SelectedItem;
            // The tank id is read once, so the chosen part is assigned to the tank that is current
            // at the moment of the tap.
            int tankId = TankGarage.Inst.CurrentTankId;
            if (item.Type == TurretTreeNodeType.Barrel)
            {
                ProfileMgr.TurretProfile.SetActiveBarrel(tankId, item.Id);
            }
            else if (item.Type == TurretTreeNodeType.Turret)
            {
                ProfileMgr.TurretProfile.SetActiveTurret(tankId, item.Id);
            }
            else if (item.Type == TurretTreeNodeType.Armor)
            {
                ProfileMgr.TurretProfile.SetActiveArmor(tankId, item.Id, true);
            }
            // The broadcast runs after the type branches whichever branch ran, including when the
            // type matched none of them and no profile change was made.
            Messenger.Broadcast("SwitchEquip", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }
}
