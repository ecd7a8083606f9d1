/*
 * Fills a popup for buying ammunition for one weapon: it shows the title, the weapon's name and
 * icon, the bullets one purchase adds, one row per stat bonus, the price, affordability and the
 * amount the player has left. OnBringIn reads the weapon id and type from the page parameters,
 * with defaults when they are missing, then refreshes and re-runs Refresh on each
 * "UserProfileUpdate" until OnDismiss. Buying keeps the page open and sets a flag. Closing while
 * that flag is set asks the equip weapon page to play its animation for this weapon.
 */
using UIBinding;
using UnityEngine;
using XLua;
using System.Collections.Generic;


/// <summary>
/// Binding context for one row of the effect list: a localized attribute name and its bonus as
/// text.
/// </summary>
public class WeaponEffectModel : ItemContext
{
    public string EffectName
    {
        get
        {
            return _privateEffectNameProperty.GetValue();
        }
        set
        {
            _privateEffectNameProperty.SetValue(value);
        }
    }
    public string EffectValue
    {
        get
        {
            return _privateEffectValueProperty.GetValue();
        }
        set
        {
            _privateEffectValueProperty.SetValue(value);
        }
    }
    private readonly Property<string> _privateEffectNameProperty = new Property<string>();
    private readonly Property<string> _privateEffectValueProperty = new Property<string>();
}


/// <summary>
/// Public properties wrap UIBinding properties created in the constructor; EffectList has no
/// setter, so rows are changed in place and never replaced as a whole.
/// </summary>
public class PopPage_BuyWeapon : AbstractPage
{
    public PopPage_BuyWeapon()
    {
        _privateTitleProperty = new Property<string>();
        _privateNameProperty = new Property<string>();
        _privateLeftNumProperty = new IntProperty();
        _privateAddTipProperty = new Property<string>();
        _privateIconProperty = new Property<string>();
        _privateCostIconProperty = new Property<string>();
        _privateCostValueProperty = new IntProperty();
        _privateMoneyEnoughProperty = new BoolProperty();
        _privateEffectList = new Collection<WeaponEffectModel>();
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
    public int LeftNum
    {
        get
        {
            return _privateLeftNumProperty.GetValue();
        }
        set
        {
            _privateLeftNumProperty.SetValue(value);
        }
    }
    public string AddTip
    {
        get
        {
            return _privateAddTipProperty.GetValue();
        }
        set
        {
            _privateAddTipProperty.SetValue(value);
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
    public Collection<WeaponEffectModel> EffectList
    {
        get
        {
            return _privateEffectList;
        }
    }
    private readonly Property<string> _privateTitleProperty;
    private readonly Property<string> _privateNameProperty;
    private readonly IntProperty _privateLeftNumProperty;
    private readonly Property<string> _privateAddTipProperty;
    private readonly Property<string> _privateIconProperty;
    private readonly Property<string> _privateCostIconProperty;
    private readonly IntProperty _privateCostValueProperty;
    private readonly BoolProperty _privateMoneyEnoughProperty;
    private readonly Collection<WeaponEffectModel> _privateEffectList;
    private int weaponId;
    private TankType weaponType;
    private Cost cost;
    /// <summary>
    /// Rebuilds all bound values from the weapon config entry for the current type and id, plus the
    /// weapon profile and wallet.
    /// </summary>
    private void Refresh()
    {
        IWeaponCfgData weaponCfgData = CfgDataCollection.GetWeaponCfgData();
        IWeaponProfile weaponProfile = ProfileMgr.WeaponProfile;
        WeaponDataItem weaponDataItem = weaponCfgData.GetWeaponDataItem(this.weaponType, this.weaponId);
        this.Title = string.Format("{0}", LanguageManager.GetValue("BuyWeapon"));
        this.Name = LocalizeUtils.GetWeaponName(this.weaponId);
        this.AddTip = string.Format("+{0} {1}", weaponDataItem.Amount, LanguageManager.GetValue("Bullets"));
        // Counts the rows filled so far; after the loop it equals the number of effects.
        int num = 0;
        foreach (var current in weaponDataItem.Effect)
        {
            // Takes the row at this index from the collection, so rows from an earlier refresh are
            // reused instead of rebuilt.
            WeaponEffectModel item = UIBindingHelper.GetItem<WeaponEffectModel>(num++, this.EffectList);
            item.EffectName = LocalizeUtils.GetTankAttrName(current.Key);
            // The "0%" format multiplies by 100 and rounds to a whole percent: 0.15 shows as
            // "+15%".
            item.EffectValue = string.Format("+{0:0%}", current.Value);
        }
        // Drops rows past the last index filled, so a weapon with two effects shown after one with
        // four leaves two rows.
        PageHepler.RemoveMoreoutItem<Collection<WeaponEffectModel>>(num, this.EffectList);
        this.Icon = UIDataUtils.GetWeaponIconName(this.weaponType.ToString(), this.weaponId);
        this.cost = weaponDataItem.Price;
        // Checked against the price just cached; OnTapBuy and OnTapClose depend on these fields
        // staying current.
        this.MoneyEnough = ProfileMgr.PlayerWallet.IsMoneyEnough(this.cost);
        this.CostIcon = UIDataUtils.GetCurrencySprite(this.cost.CostType);
        this.CostValue = this.cost.Value;
        this.LeftNum = weaponProfile.GetWeaponAmount(this.weaponType, this.weaponId);
    }
    /// <summary>
    /// Set once a purchase succeeds while the page is open, and cleared on each bring-in.
    /// </summary>
    bool bought;
    /// <summary>
    /// A missing "weaponId" falls back to 0 and a missing "weaponType" to TankType.LT.
    /// </summary>
    public override void OnBringIn()
    {
        if(Param.ContainsKey("weaponId"))
        {
            this.weaponId = (int)Param["weaponId"];
        }
        else
        {
            this.weaponId = 0;
        }
		
		if(Param.ContainsKey("weaponType"))
		{
            this.weaponType = (TankType)Param["weaponType"];
        }
        else
        {
            this.weaponType = TankType.LT;
        }
        Refresh();
        bought = false;
        // Subscribes so that the remaining amount and affordability update after each purchase.
        Messenger.AddListener("UserProfileUpdate", new Messegers.Callback(this.Refresh));
    }
    public override void OnCreate()
    {
    }
    /// <summary>
    /// Unsubscribes first, then clears both parameters so the next bring-in falls back to the
    /// defaults unless new values are passed.
    /// </summary>
    public override void OnDismiss()
    {
        Messenger.RemoveListener("UserProfileUpdate", new Messegers.Callback(this.Refresh));
        base.OnDismiss();
        if (Param.ContainsKey("weaponId"))
        {
            Param.Remove("weaponId");
        }
		if(Param.ContainsKey("weaponType"))
		{
            Param.Remove("weaponType");
        }
    }
    /// <summary>
    /// Does not hide the page, so the player can buy several times in a row; each successful buy
    /// triggers a profile update that refreshes the counts.
    /// </summary>
    public void OnTapBuy()
    {
        
        if(MoneyEnough)
        {
            var wp = ProfileMgr.WeaponProfile;
            wp.PurchaseWeapon(weaponType, weaponId);
            // Purchases the weapon and then makes it the active weapon of its type.
            wp.SetActiveWeapon(weaponType, weaponId);
            bought = true;
            GameAnalysis.Consume(weaponType.ToString() + "-" + weaponId, GameAnalysis.ConsumeType.购买武器, cost);
            var cfg = CfgDataCollection.GetWeaponCfgData().GetWeaponDataItem(weaponType, weaponId);
            // Shows the amount from the config entry together with the displayed Name in a white
            // tip.
            TipsMar.Inst.Create(LanguageManager.GetValue("YouReceivedTip", cfg.Amount, Name), Color.white);
        }
        else
        {
            // Warns about the missing currency, passing this page's name so the warning knows its
            // source page.
            PageHepler.WarnLackRes(cost.CostType, this.PageName);
        }
    }
    /// <summary>
    /// Only after a purchase made in this session does closing play the weapon animation, and only
    /// when the "Equip_WeaponPage" page exists and casts to that type.
    /// </summary>
    public void OnTapClose()
    {
        if (bought)
        {
            var pg = PageMgr.GetPage("Equip_WeaponPage") as Equip_WeaponPage;
            if (pg != null)
            {
                pg.PlayWeaponAnim(weaponId);
            }
        }
        this.Hide();
    }
}
