/*
 * A bindable list-item model for a purchasable tank package. Each public property reads and writes
 * its own backing Property, IntProperty or BoolProperty field. Click checks whether the player
 * already owns the tank under TankID; if so it shows a localized tip, and otherwise it starts a
 * one-unit in-app purchase of ProductID. OnClickInfo goes through the virtual ClickInfo, which
 * opens a package info popup for ProductID and sets that popup's title.
 */
using UIBinding;

public class PushTankItem : ItemContext
{
    /// <summary>
    /// The backing fields are public readonly, so a binding layer can reach each Property object
    /// directly while the wrapper properties below only forward GetValue and SetValue.
    /// </summary>
    public readonly Property<string> _privateTankBKGProperty = new Property<string>();
    public readonly Property<string> _privateTitleProperty = new Property<string>();
    public readonly Property<string> _privateIconProperty = new Property<string>();
    public readonly Property<string> _privatePriceProperty = new Property<string>();
    public readonly Property<string> _privateRemainingTimeProperty = new Property<string>();
    public readonly Property<string> _privateProductIDProperty = new Property<string>();
    public readonly IntProperty _privateScaleProperty = new IntProperty();
    public readonly IntProperty _privateTankIDProperty = new IntProperty();
    public readonly BoolProperty _privateIsTankProperty = new BoolProperty();
    public readonly Property<string> _privateIcon2Property = new Property<string>();
    public readonly IntProperty _privateAmountProperty = new IntProperty();

    public string TankBKG
    {
        get { return this._privateTankBKGProperty.GetValue(); }
        set { this._privateTankBKGProperty.SetValue(value); }
    }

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


    public string Price
    {
        get { return this._privatePriceProperty.GetValue(); }
        set { this._privatePriceProperty.SetValue(value); }
    }
    public string RemainingTime
    {
        get { return this._privateRemainingTimeProperty.GetValue(); }
        set { this._privateRemainingTimeProperty.SetValue(value); }
    }

    public string ProductID
    {
        get { return this._privateProductIDProperty.GetValue(); }
        set { this._privateProductIDProperty.SetValue(value); }
    }

    public int Scale
    {
        get { return this._privateScaleProperty.GetValue(); }
        set { this._privateScaleProperty.SetValue(value); }
    }

    public int TankID
    {
        get { return this._privateTankIDProperty.GetValue(); }
        set { this._privateTankIDProperty.SetValue(value); }
    }
    public bool IsTank
    {
        get { return this._privateIsTankProperty.GetValue(); }
        set { this._privateIsTankProperty.SetValue(value); }
    }

    public string Icon2
    {
        get { return this._privateIcon2Property.GetValue(); }
        set { this._privateIcon2Property.SetValue(value); }
    }

    public int Amount
    {
        get { return this._privateAmountProperty.GetValue(); }
        set { this._privateAmountProperty.SetValue(value); }
    }

    /// <summary>
    /// Unlike the other backing fields, the Index backing field is private, so Index can only be
    /// reached through its wrapper property.
    /// </summary>
    private readonly IntProperty _privateIndexProperty = new IntProperty();
    public int Index
    {
        get { return this._privateIndexProperty.GetValue(); }
        set { this._privateIndexProperty.SetValue(value); }
    }

    public readonly BoolProperty _privateIsBuyProperty = new BoolProperty();
    public bool IsBuy
    {
        get { return this._privateIsBuyProperty.GetValue(); }
        set { this._privateIsBuyProperty.SetValue(value); }
    }

    /// <summary>
    /// Ownership is checked against the tank profile first, so an owned tank never reaches the
    /// purchase call.
    /// </summary>
    public override void Click()
    {
        if (ProfileMgr.TankProfile.IsOwned(TankID))
        {
            // The tip text comes from the localization key "IsPurchase" and is shown in white.
            MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("IsPurchase"), UnityEngine.Color.white);
        }
        else
        {
            // The purchase uses ProductID, not TankID, and the quantity is always 1.
            Singleton<IAPManager>.Inst.PurchaseProduct(ProductID, 1);
        }
    }
    public void OnClickInfo()
    {
        ClickInfo();
    }
    /// <summary>
    /// Virtual, so a subclass can replace what the info button opens; OnClickInfo always routes
    /// through this method.
    /// </summary>
    public virtual void ClickInfo()
    {
        PageMgr.ShowPopPage("PopPage_TankPackageInfo", PageParam.Hash("ProductID", ProductID));
        // The page is fetched by the same name only after ShowPopPage has run, so the title is
        // written once the popup has been shown with the ProductID parameter.
        var page = PageMgr.GetPage("PopPage_TankPackageInfo") as PopPage_TankPackageInfo;
        page.StandardModel.Title = LanguageManager.GetValue("TankPackageTitle");
    }
}
