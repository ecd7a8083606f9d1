/*
 * Pop-up for buying or equipping one armor on the tank currently shown in the garage. OnCreate
 * caches the turret profile and armor config. OnBringIn reads armorId from Param, fills the bound
 * properties through Refresh and subscribes Refresh to UserProfileUpdate; OnDismiss unsubscribes
 * and removes armorId. Refresh compares the tank's HP with and without the armor to show what it
 * adds. Buying purchases and equips when affordable and otherwise warns about the missing
 * currency; using equips an armor that is not yet equipped and broadcasts SwitchEquip; every tap
 * handler ends by hiding the page.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UIBinding;

public class PopPage_BuyArmor : AbstractPage
{
    // 关联数据
    private readonly UIBinding.Property<string> _privateTitleProperty = new UIBinding.Property<string>();
    private readonly UIBinding.Property<string> _privateIconProperty = new UIBinding.Property<string>();
    private readonly UIBinding.Property<string> _privateHPProperty = new UIBinding.Property<string>();
    private readonly UIBinding.FloatProperty _privateHPDeltaProperty = new UIBinding.FloatProperty();
    private readonly UIBinding.FloatProperty _privateHPDeltaAbsProperty = new UIBinding.FloatProperty();
    private readonly UIBinding.Property<string> _privateCostIconProperty = new UIBinding.Property<string>();
    private readonly UIBinding.IntProperty _privateCostValueProperty = new UIBinding.IntProperty();
    private readonly UIBinding.BoolProperty _privateIsOwnProperty = new UIBinding.BoolProperty();
    private readonly UIBinding.BoolProperty _privateIsEquipedProperty = new UIBinding.BoolProperty();
    private readonly UIBinding.BoolProperty _privateMoneyEnoughProperty = new UIBinding.BoolProperty();

    private int tankId;
    private int armorId;
    private Cost cost;
    /// <summary>
    /// Fixed to Armor, so the icon lookup node and the log lines treat armorId as an armor.
    /// </summary>
    private TurretTreeNodeType armorType = TurretTreeNodeType.Armor;

    private ITankArmorCfgData armorCfg;
    private ITurretProfile turretProfile;

    /// <summary>
    /// Each public property reads and writes its UIBinding backing property, so values assigned in
    /// Refresh reach whatever is bound to them.
    /// </summary>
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

    public string HP
    {
        get
        {
            return this._privateHPProperty.GetValue();
        }
        set
        {
            this._privateHPProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Signed HP change from equipping; HPDeltaAbs holds its magnitude for display.
    /// </summary>
    public float HPDelta
    {
        get
        {
            return (float)this._privateHPDeltaProperty.GetValue();
        }
        set
        {
            this._privateHPDeltaProperty.SetValue(value);
        }
    }

    public float HPDeltaAbs
    {
        get
        {
            return (float)this._privateHPDeltaAbsProperty.GetValue();
        }
        set
        {
            this._privateHPDeltaAbsProperty.SetValue(value);
        }
    }

    public string CostIcon
    {
        get
        {
            return this._privateCostIconProperty.GetValue();
        }
        set
        {
            this._privateCostIconProperty.SetValue(value);
        }
    }

    public int CostValue
    {
        get
        {
            return (int)this._privateCostValueProperty.GetValue();
        }
        set
        {
            this._privateCostValueProperty.SetValue(value);
        }
    }

    public bool IsOwn
    {
        get
        {
            return (bool)this._privateIsOwnProperty.GetValue();
        }
        set
        {
            this._privateIsOwnProperty.SetValue(value);
        }
    }

    public bool IsEquiped
    {
        get
        {
            return (bool)this._privateIsEquipedProperty.GetValue();
        }
        set
        {
            this._privateIsEquipedProperty.SetValue(value);
        }
    }
    public bool MoneyEnough
    {
        get
        {
            return (bool)this._privateMoneyEnoughProperty.GetValue();
        }
        set
        {
            this._privateMoneyEnoughProperty.SetValue(value);
        }
    }

    private void Refresh()
    {
        // The armor currently active on this tank; IsEquiped is true only when it equals armorId.
        int validArmor = turretProfile.GetActiveArmor(tankId);

        // A throwaway node built only so the icon lookup knows which armor to show.
        TurretTreeNode node = new TurretTreeNode();
        node.Id = armorId;
        node.NodeType = armorType;
        Title = LocalizeUtils.GetArmorName(armorId);
        Icon = UIDataUtils.GetEquipIconName(node, -1);
        IsOwn = turretProfile.IsOwnArmor(tankId, armorId);
        IsEquiped = validArmor == armorId;

        // Kept in a field because OnTapBuy reuses it for the analytics record and the
        // missing-currency warning.
        cost = armorCfg.GetArmorPrice(tankId, armorId);
        CostIcon = UIDataUtils.GetCurrencySprite(cost.CostType);
        CostValue = cost.Value;

        MoneyEnough = ProfileMgr.PlayerWallet.IsMoneyEnough(cost);

        // Both calls take the same arguments except the armor slot: -1 here, armorId on the next
        // line, so their difference is the armor's effect.
        var curAttr = TankAttrMgr.Inst.CalcTankFinalAttr(tankId, -1, -1, -1, -100);
        var futureAttr = TankAttrMgr.Inst.CalcTankFinalAttr(tankId, -1, -1, armorId, -100);

        var curHP = curAttr.HP;
        var futureHP = futureAttr.HP;
        // Shows up to two decimals and drops trailing zeros, e.g. 12.5 gives "12.5" and 100 gives
        // "100".
        HP = string.Format("{0:0.##}", futureHP);
        // For example, current HP 1000 and future HP 900 give HPDelta -100 and HPDeltaAbs 100.
        HPDelta = futureHP - curHP;
        HPDeltaAbs = Mathf.Abs(HPDelta);
    }

    public override void OnBringIn()
    {
        // Without armorId the page neither refreshes nor subscribes.
        if (Param.ContainsKey("armorId"))
        {
            armorId = (int)Param["armorId"];
            tankId = MonoSingleton<TankGarage>.Inst.CurrentTankId;

            Refresh();
            // Re-runs Refresh on profile updates, so ownership, equip state and affordability
            // follow a purchase.
            Messenger.AddListener("UserProfileUpdate", Refresh);
            }
    }

    public override void OnCreate()
    {
        turretProfile = ProfileMgr.TurretProfile;
        armorCfg = CfgDataCollection.GetTankArmorCfgData(true);
    }

    public override void OnDismiss()
    {
        // Must match the AddListener in OnBringIn; removing armorId afterwards keeps a later
        // bring-in from reusing it.
        Messenger.RemoveListener("UserProfileUpdate", Refresh);
        base.OnDismiss();
        if (Param.ContainsKey("armorId"))
        {
            Param.Remove("armorId");
        }
    }

    public void OnTapBuy()
    {
        Debugger.Log(string.Format("购买装甲: {0} + {1}" , armorId , armorType));
        // MoneyEnough is the value set by the last Refresh, not a fresh wallet check.
        if (MoneyEnough)
        {
            // Purchases first, then makes the new armor active on the same tank.
            turretProfile.PurchaseArmor(tankId, armorId);
            turretProfile.SetActiveArmor(tankId, armorId);

            GameAnalysis.Consume(tankId.ToString(), GameAnalysis.ConsumeType.购买装甲, cost);
        }
        else
        {
            PageHepler.WarnLackRes(cost.CostType);
        }

        Hide();
    }

    public void OnTapUse()
    {
        // Equipping the armor that is already active is skipped, but the page still hides.
        if (!IsEquiped)
        {
            Debugger.Log(string.Format("使用装甲: {0} + {1}" , armorId , armorType));
            turretProfile.SetActiveArmor(tankId, armorId);

            // 刷新页面
            Messenger.Broadcast("SwitchEquip");
        }

        Hide();
    }

    public void OnTapClose()
    {
        Hide();
    }
}
