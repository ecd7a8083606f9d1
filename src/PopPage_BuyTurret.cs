/*
 * Fills a popup that offers one turret for the garage's current tank: it shows the turret's name,
 * icon, price and whether it is owned, equipped and affordable. It also shows turret rotate speed
 * and HP with the turret fitted, plus how far each differs from the tank's baseline. OnCreate must
 * run first because it caches the turret profile and turret config that Refresh reads. OnBringIn
 * reads the turret id from the page parameters, refreshes, and re-runs Refresh on every
 * "UserProfileUpdate" until OnDismiss unsubscribes. The tap handlers buy, equip or close, always
 * hiding the page.
 */
using UIBinding;
using UnityEngine;
using XLua;
using System.Collections.Generic;


/// <summary>
/// Each public property wraps a UIBinding property object created in the constructor, so setting it
/// updates whatever view is bound to that name.
/// </summary>
public class PopPage_BuyTurret : AbstractPage
{
    public PopPage_BuyTurret()
    {
        _privateTitleProperty = new Property<string>();
        _privateIconProperty = new Property<string>();
        _privateTRSProperty = new Property<string>();
        _privateTRSDeltaProperty = new FloatProperty();
        _privateTRSDeltaAbsProperty = new FloatProperty();
        _privateHPProperty = new Property<string>();
        _privateHPDeltaProperty = new FloatProperty();
        _privateHPDeltaAbsProperty = new FloatProperty();
        _privateCostIconProperty = new Property<string>();
        _privateCostValueProperty = new IntProperty();
        _privateIsOwnProperty = new BoolProperty();
        _privateIsEquipedProperty = new BoolProperty();
        _privateMoneyEnoughProperty = new BoolProperty();
        _privateIconBKGProperty = new Property<string>();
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
    public string TRS
    {
        get
        {
            return _privateTRSProperty.GetValue();
        }
        set
        {
            _privateTRSProperty.SetValue(value);
        }
    }
    public float TRSDelta
    {
        get
        {
            return _privateTRSDeltaProperty.GetValue();
        }
        set
        {
            _privateTRSDeltaProperty.SetValue(value);
        }
    }
    public float TRSDeltaAbs
    {
        get
        {
            return _privateTRSDeltaAbsProperty.GetValue();
        }
        set
        {
            _privateTRSDeltaAbsProperty.SetValue(value);
        }
    }
    public string HP
    {
        get
        {
            return _privateHPProperty.GetValue();
        }
        set
        {
            _privateHPProperty.SetValue(value);
        }
    }
    public float HPDelta
    {
        get
        {
            return _privateHPDeltaProperty.GetValue();
        }
        set
        {
            _privateHPDeltaProperty.SetValue(value);
        }
    }
    public float HPDeltaAbs
    {
        get
        {
            return _privateHPDeltaAbsProperty.GetValue();
        }
        set
        {
            _privateHPDeltaAbsProperty.SetValue(value);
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
    public bool IsEquiped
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
    public string IconBKG
    {
        get
        {
            return _privateIconBKGProperty.GetValue();
        }
        set
        {
            _privateIconBKGProperty.SetValue(value);
        }
    }
    private readonly Property<string> _privateTitleProperty;
    private readonly Property<string> _privateIconProperty;
    private readonly Property<string> _privateTRSProperty;
    private readonly FloatProperty _privateTRSDeltaProperty;
    private readonly FloatProperty _privateTRSDeltaAbsProperty;
    private readonly Property<string> _privateHPProperty;
    private readonly FloatProperty _privateHPDeltaProperty;
    private readonly FloatProperty _privateHPDeltaAbsProperty;
    private readonly Property<string> _privateCostIconProperty;
    private readonly IntProperty _privateCostValueProperty;
    private readonly BoolProperty _privateIsOwnProperty;
    private readonly BoolProperty _privateIsEquipedProperty;
    private readonly BoolProperty _privateMoneyEnoughProperty;
    private readonly Property<string> _privateIconBKGProperty;
    /// <summary>
    /// Set in OnBringIn from the garage's current tank and the "turretId" parameter, then read by
    /// Refresh and the tap handlers.
    /// </summary>
    private int tankId;
    private int turretId;
    /// <summary>
    /// Cached by Refresh so that OnTapBuy charges and reports the same price the page showed.
    /// </summary>
    private Cost cost;
    private TurretTreeNodeType turretType;
    private ITurretCfgData turretCfg;
    private ITurretProfile turretProfile;
    /// <summary>
    /// Rebuilds every bound value from the profile, config and wallet, so it can run again whenever
    /// the profile changes.
    /// </summary>
    private void Refresh()
    {
        // Read before any other work so that IsEquiped is set by comparing the tank's active
        // turret with this turret.
        int num = this.turretProfile.GetActiveTurret(this.tankId);
        var node = new TurretTreeNode();
        node.Id = this.turretId;
        node.NodeType = this.turretType;
        this.Title = LocalizeUtils.GetTurretName(this.turretId);
        this.Icon = UIDataUtils.GetEquipIconName(node, -1);
        // The cannon tier from the barrel config, together with the node type, picks the
        // background sprite behind the icon.
        var cannonTier = CfgDataCollection.GetBarrelCfgData().GetCannonLevel(this.tankId, node.Id);
        this.IconBKG = UIDataUtils.GetEquipBottomSprite(node.NodeType, cannonTier);
        this.IsOwn = this.turretProfile.IsOwnTurret(this.tankId, this.turretId);
        this.IsEquiped = (num == this.turretId);
        // Read before MoneyEnough, because the wallet check uses this cost.
        this.cost = this.turretCfg.GetTurretPrice(this.tankId, this.turretId);
        this.CostIcon = UIDataUtils.GetCurrencySprite(this.cost.CostType);
        this.CostValue = this.cost.Value;
        // Stored in a bound property; OnTapBuy reads it back rather than asking the wallet again.
        this.MoneyEnough = ProfileMgr.PlayerWallet.IsMoneyEnough(this.cost);
        // The two attribute calls differ only in the third argument: -1 here, the turret id in the
        // next call, so the second gives the values with this turret fitted.
        TankAttr tankAttr = TankAttrMgr.Inst.CalcTankFinalAttr(this.tankId, -1, -1, -1, -100);
        TankAttr tankAttr2 = TankAttrMgr.Inst.CalcTankFinalAttr(this.tankId, -1, this.turretId, -1, -100);
        float turretRotateSpeed = tankAttr.TurretRotateSpeed;
        float hP = tankAttr.HP;
        float turretRotateSpeed2 = tankAttr2.TurretRotateSpeed;
        float hP2 = tankAttr2.HP;
        // "0.##" keeps at most two decimals and drops trailing zeros: 12.345 shows as "12.35" and
        // 12.0 as "12".
        this.TRS = string.Format("{0:0.##}", turretRotateSpeed2);
        // Fitted minus baseline: with 30 fitted and 25 baseline, TRSDelta is 5 and TRSDeltaAbs is
        // 5; with 20 fitted, TRSDelta is -5 and TRSDeltaAbs is still 5.
        this.TRSDelta = turretRotateSpeed2 - turretRotateSpeed;
        this.TRSDeltaAbs = Mathf.Abs(this.TRSDelta);
        this.HP = string.Format("{0:0.##}", hP2);
        this.HPDelta = hP2 - hP;
        this.HPDeltaAbs = Mathf.Abs(this.HPDelta);
    }

    /// <summary>
    /// Without a "turretId" parameter nothing is loaded and no listener is added, so the page keeps
    /// whatever values it last held.
    /// </summary>
    public override void OnBringIn()
    {
        if (base.Param.ContainsKey("turretId"))
        {
            this.turretId = (int)base.Param["turretId"];
            this.tankId = TankGarage.Inst.CurrentTankId;
            this.Refresh();
            // Subscribes after the first Refresh, so later profile updates, such as a purchase,
            // redraw ownership, price and stats.
            Messenger.AddListener("UserProfileUpdate", new Messegers.Callback(this.Refresh));
        }
    }
    /// <summary>
    /// Must run before OnBringIn, since Refresh dereferences both cached objects.
    /// </summary>
    public override void OnCreate()
    {
        this.turretProfile = ProfileMgr.TurretProfile;
        this.turretCfg = CfgDataCollection.GetTurretCfgData();
    }
    /// <summary>
    /// Removes the listener added in OnBringIn, then clears "turretId" so a later bring-in without
    /// a new id loads nothing.
    /// </summary>
    public override void OnDismiss()
    {
        Messenger.RemoveListener("UserProfileUpdate", new Messegers.Callback(this.Refresh));
        base.OnDismiss();
        if (base.Param.ContainsKey("turretId"))
        {
            base.Param.Remove("turretId");
        }
    }

    /// <summary>
    /// Uses MoneyEnough as computed by the latest Refresh.
    /// </summary>
    public void OnTapBuy()
    {
        Debugger.Log(string.Format("购买炮塔: {0} + {1}", this.turretId, this.turretType));
        if(MoneyEnough)
        {
            // Purchases the turret and then makes it the tank's active turret, so buying also
            // equips it.
            this.turretProfile.PurchaseTurret(this.tankId, this.turretId);
            this.turretProfile.SetActiveTurret(this.tankId, this.turretId);
            // Records the spend using the price cached by Refresh, keyed as "tankId-turretId".
            GameAnalysis.Consume(this.tankId + "-" + this.turretId, GameAnalysis.ConsumeType.购买炮塔, this.cost);
        }
        else
        {
            // Not enough money: shows the lack-of-resource warning for the cost's currency type,
            // and the page still hides below.
            PageHepler.WarnLackRes(this.cost.CostType, string.Empty, null);
        }
        
        this.Hide();
    }
    /// <summary>
    /// Equipping is skipped when the turret is already active, so "SwitchEquip" is only broadcast
    /// on a real change.
    /// </summary>
    public void OnTapUse()
    {
        if(!IsEquiped)
        {
            Debugger.Log(string.Format("使用炮塔: {0} + {1}", this.turretId, this.turretType));
            this.turretProfile.SetActiveTurret(this.tankId, this.turretId);
            Messenger.Broadcast("SwitchEquip");
        }
        
        this.Hide();
    }
    public void OnTapClose()
    {
        this.Hide();
    }
}
