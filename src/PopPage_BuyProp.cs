/*
 * Shows a purchase popup for one prop and buys it on tap. OnBringIn reads propId from Param, fills
 * the bindable properties through Refresh from the prop config, wallet and prop profile, and
 * subscribes Refresh to the "UserProfileUpdate" message so the values follow profile changes while
 * shown. OnTapBuy purchases and equips the prop when MoneyEnough is set, or warns about lacking
 * currency. OnTapClose plays a weapon animation on the equip page if something was bought, then
 * hides, and OnDismiss removes the listener and clears propId.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UIBinding;

public class PopPage_BuyProp : AbstractPage
{

    /// <summary>
    /// Backing stores for the public bindable properties below; each public getter and setter
    /// forwards to one of these.
    /// </summary>
    private readonly Property<string> _privateTitleProperty;
    private readonly Property<string> _privateNameProperty;
    private readonly IntProperty _privateLeftNumProperty;
    private readonly Property<string> _privateAddTipProperty;
    private readonly Property<string> _privateIconProperty;
    private readonly Property<string> _privateEffectNameProperty;
    private readonly Property<string> _privateEffectValueProperty;
    private readonly BoolProperty _privateIsOwnProperty;
    private readonly Property<string> _privateCostIconProperty;
    private readonly IntProperty _privateCostValueProperty;
    private readonly Property<string> _privateSustainProperty;
    private readonly Property<string> _privateCoolingTimeProperty;
    private readonly BoolProperty _privateMoneyEnoughProperty;
    public PopPage_BuyProp()
    {
        _privateTitleProperty = new Property<string>();
        _privateNameProperty = new Property<string>();
        _privateLeftNumProperty = new IntProperty();
        _privateAddTipProperty = new Property<string>();
        _privateIconProperty = new Property<string>();
        _privateEffectNameProperty = new Property<string>();
        _privateEffectValueProperty = new Property<string>();
        _privateIsOwnProperty = new BoolProperty();
        _privateCostIconProperty = new Property<string>();
        _privateCostValueProperty = new IntProperty();
        _privateSustainProperty = new Property<string>();
        _privateCoolingTimeProperty = new Property<string>();
        _privateMoneyEnoughProperty = new BoolProperty();
    }
    /// <summary>
    /// propId comes from Param; cost is cached by Refresh for OnTapBuy; bought is set by OnTapBuy,
    /// reset on every OnBringIn and read by OnTapClose.
    /// </summary>
    private int propId;
    private Cost cost;
    private bool bought;

    public String Title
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
    public String Name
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
    public Int32 LeftNum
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
    public String AddTip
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
    public String Icon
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
    public String EffectName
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
    public String EffectValue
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
    public Boolean IsOwn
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
    public String CostIcon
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
    public Int32 CostValue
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
    public String Sustain
    {
        get
        {
            return _privateSustainProperty.GetValue();
        }
        set
        {
            _privateSustainProperty.SetValue(value);
        }
    }
    public String CoolingTime
    {
        get
        {
            return _privateCoolingTimeProperty.GetValue();
        }
        set
        {
            _privateCoolingTimeProperty.SetValue(value);
        }
    }
    public Boolean MoneyEnough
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
    /// Reads the prop config and profile afresh on each call, so the display matches the state at
    /// the last call or "UserProfileUpdate" message.
    /// </summary>
    private void Refresh()
    {
        var propCfg = CfgDataCollection.GetPropCfgData(true);
        var propProfile = ProfileMgr.PropProfile;
        var cfgItem = propCfg.GetPropCfgItem(propId);
        Title = LanguageManager.GetValue("BuyProp");
        Name = LocalizeUtils.GetPropName(propId);
        // With a usageCount of 5 this reads as the localized "UseNum" label followed by ": +5".
        AddTip = string.Format("{0}: +{1}", LanguageManager.GetValue("UseNum"), cfgItem.usageCount);
        EffectName = LocalizeUtils.GetPropEffect(cfgItem.effect);
        // The {0:0%} format multiplies by 100 with no decimals, so 0.2 shows as "+20%".
        EffectValue = string.Format("+{0:0%}", cfgItem.effectValue);
        // sustain and coolingTime are shown as plain numbers followed by the localized seconds
        // label.
        Sustain = string.Format("{0}{1}", cfgItem.sustain, LanguageManager.GetValue("SEC"));
        CoolingTime = string.Format("{0}{1}", cfgItem.coolingTime, LanguageManager.GetValue("SEC"));
        Icon = UIDataUtils.GetPropIconName(propId);

        cost = cfgItem.price;
        // MoneyEnough is decided here and OnTapBuy trusts it, so it is only as current as the last
        // Refresh.
        MoneyEnough = ProfileMgr.PlayerWallet.IsMoneyEnough(cost);
        CostIcon = UIDataUtils.GetCurrencySprite(cost.CostType);
        CostValue = cost.Value;
        LeftNum = propProfile.GetPropAmount(propId);
    }

    /// <summary>
    /// The listener is added only when propId is present, while bought is reset on every bring-in.
    /// </summary>
    public override void OnBringIn()
    {
        if (Param.ContainsKey("propId"))
        {
            propId = (int)Param["propId"];
            Refresh();
            Messenger.AddListener("UserProfileUpdate", Refresh);
        }
        bought = false;
    }

    public override void OnCreate()
    {
    }

    public override void OnDismiss()
    {
        // The listener is removed on every dismiss, including when OnBringIn never added one.
        Messenger.RemoveListener("UserProfileUpdate", Refresh);
        base.OnDismiss();
        if (Param.ContainsKey("propId"))
        {
            Param.Remove("propId");
        }
    }

    /// <summary>
    /// Purchases and then equips, in that order, records the spend with the cached cost, and shows
    /// a tip with the usage count and prop name. Each tap with MoneyEnough set buys again.
    /// </summary>
    public void OnTapBuy()
    {
        if (MoneyEnough)
        {
            var propProfile = ProfileMgr.PropProfile;
            propProfile.PurchaseProp(propId);
            propProfile.EquipProp(propId);
            bought = true;
            GameAnalysis.Consume(propId.ToString(), GameAnalysis.ConsumeType.购买道具, cost);
            var propCfg = CfgDataCollection.GetPropCfgData(true);
            var cfgItem = propCfg.GetPropCfgItem(propId);
            MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("YouReceivedTip",
                cfgItem.usageCount, Name), Color.white);
        }
        else
        {
            PageHepler.WarnLackRes(cost.CostType, PageName, null);
        }
    }

    /// <summary>
    /// The weapon animation plays only when something was bought and the equip page comes back as
    /// an Equip_PropPage; a null result skips it.
    /// </summary>
    public void OnTapClose()
    {
        if (bought)
        {
            var equipPage = PageMgr.GetPage("Equip_PropPage", null, true) as Equip_PropPage;
            if(equipPage != null)
            {
                equipPage.PlayWeaponAnim(propId);
            }
        }
        Hide();
    }
}
