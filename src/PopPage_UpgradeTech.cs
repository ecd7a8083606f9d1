/*
 * A popup page that shows the next upgrade of one tank technology slot and carries it out.
 * OnBringIn reads the tank id, subassembly type and slot from Param. Refresh then looks up the
 * current level, max level, required subassembly level, price and wallet state, and writes them
 * into the bindable properties the view reads. OnTapUpgrade checks the subassembly requirement and
 * money, asks the profile to upgrade, and on success logs the spend, shows an experience tip,
 * plays particles and a sound. Refresh also runs on every "UserProfileUpdate" message between
 * OnBringIn and OnDismiss, and it relies on tankInfoMgr, cfg and pro set in OnCreate.
 */
using System.Collections.Generic;
using UnityEngine;
using UIBinding;
using DG.Tweening;

public class PopPage_UpgradeTech : AbstractPage
{
    //区的粒子效果
    public List<UIParticleSystem> UIParrticles = new List<UIParticleSystem>();

    /// <summary>
    /// Backing stores for the public properties below, which Refresh rewrites together on each run;
    /// they hold the values this page exposes through UIBinding.
    /// </summary>
    private Property<string> _privateTitleProperty  = new Property<string>();
    private Property<string> _privateCurrencyProperty  = new Property<string>();
    private IntProperty _privatePriceProperty  = new IntProperty();
    private Property<string> _privateNameProperty  = new Property<string>();
    private Property<string> _privateSubassemblyNameProperty  = new Property<string>();
    private IntProperty _privateRequireSaLevelProperty  = new IntProperty();
    private Property<string> _privateIconProperty  = new Property<string>();
    private readonly Property<string> _privateAttrProperty  = new Property<string>();
    private Property<string> _privateAttrLabelProperty  = new Property<string>();
    private BoolProperty _privateRequireSubassemblyProperty  = new BoolProperty();
    private Property<string> _privateBtnIconProperty  = new Property<string>();
    private BoolProperty _privateIsMaxLevelProperty  = new BoolProperty();
    private Property<string> _privateTipProperty  = new Property<string>();
    private IntProperty _privateRewardExpProperty  = new IntProperty();
    private Vector3Property _privateExpPosProperty  = new Vector3Property();
    private BoolProperty _privateMoneyEnoughProperty  = new BoolProperty();

    private TankInfoManager tankInfoMgr;
    private int tankId;
    private int techPos;
    private TankSubassemblyType saType;
    /// <summary>
    /// cfg and pro are taken once in OnCreate and read by Refresh for max level and current level.
    /// </summary>
    private ITankTechnologyCfgData cfg;
    private ITankTechnologyProfile pro;
    /// <summary>
    /// Price of level nextL, set by Refresh; MoneyEnough, Price, Currency and the analytics call in
    /// OnTapUpgrade all use it.
    /// </summary>
    private Cost cost;

    /// <summary>
    /// Level the popup offers: current level plus one, clamped to 1..maxLevel, so at max level it
    /// stays at maxLevel and price and attribute show the top level.
    /// </summary>
    private int nextL;

    private int maxLevel;

    /// <summary>
    /// Module type resolved from tank type, subassembly type and slot in Refresh; price, name,
    /// attribute and reward lookups are keyed by it.
    /// </summary>
    private TankModuleType techType;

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

    public int Price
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

    public string Name
    {
        get
        {
            return this._privateNameProperty.GetValue();
        }
        set
        {
            this._privateNameProperty.SetValue(value);
        }
    }

    public string SubassemblyName
    {
        get
        {
            return this._privateSubassemblyNameProperty.GetValue();
        }
        set
        {
            this._privateSubassemblyNameProperty.SetValue(value);
        }
    }

    public int RequireSaLevel
    {
        get
        {
            return this._privateRequireSaLevelProperty.GetValue();
        }
        set
        {
            this._privateRequireSaLevelProperty.SetValue(value);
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

    public string Attr
    {
        get
        {
            return this._privateAttrProperty.GetValue();
        }
        set
        {
            this._privateAttrProperty.SetValue(value);
        }
    }

    public string AttrLabel
    {
        get
        {
            return this._privateAttrLabelProperty.GetValue();
        }
        set
        {
            this._privateAttrLabelProperty.SetValue(value);
        }
    }

    public bool RequireSubassembly
    {
        get
        {
            return this._privateRequireSubassemblyProperty.GetValue();
        }
        set
        {
            this._privateRequireSubassemblyProperty.SetValue(value);
        }
    }

    public string BtnIcon
    {
        get
        {
            return this._privateBtnIconProperty.GetValue();
        }
        set
        {
            this._privateBtnIconProperty.SetValue(value);
        }
    }

    public bool IsMaxLevel
    {
        get
        {
            return this._privateIsMaxLevelProperty.GetValue();
        }
        set
        {
            this._privateIsMaxLevelProperty.SetValue(value);
        }
    }

    public string Tip
    {
        get
        {
            return this._privateTipProperty.GetValue();
        }
        set
        {
            this._privateTipProperty.SetValue(value);
        }
    }

    public int RewardExp
    {
        get
        {
            return this._privateRewardExpProperty.GetValue();
        }
        set
        {
            this._privateRewardExpProperty.SetValue(value);
        }
    }

    public Vector3 ExpPos
    {
        get
        {
            return this._privateExpPosProperty.GetValue();
        }
        set
        {
            this._privateExpPosProperty.SetValue(value);
        }
    }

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
    /// Guards run in order, subassembly requirement before money, and each shows a red tip and
    /// returns without touching the profile.
    /// </summary>
    public void OnTapUpgrade()
    {
        if (this.RequireSubassembly)
        {
            MonoSingletonAC<TipsMar>.Inst.Create(string.Format(LanguageManager.GetValue("RequireSaLevel"), this.SubassemblyName, this.RequireSaLevel), Color.red);
            return;
        }
        if (!MoneyEnough)
        {
            MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("NotEnoughLJ"), Color.red);
            return;
        }
        // Only a true result from UpgradeTechnology triggers analytics and feedback; on false the
        // tap does nothing visible.
        if (ProfileMgr.TankTechnologyProfile.UpgradeTechnology(this.tankId, this.saType, this.techPos))
        {
            // nextL, cost and maxLevel are whatever the latest Refresh stored; the key joins
            // values with hyphens, e.g. tankId 12, Weapon, nextL 3, maxLevel 10 gives
            // "12-Weapon-<techType>-3-10".
            GameAnalysis.Consume(tankId + "-" + saType + "-" + techType + "-" + nextL + "-" + maxLevel, GameAnalysis.ConsumeType.升级科技, this.cost);

            // Shows the experience gain as "+" plus RewardExp, e.g. "+50", at ExpPos with zero
            // delay.
            MonoSingletonAC<TipsMar>.Inst.CreateRewardTip(string.Format("+{0}", this.RewardExp), this.ExpPos, 0f);

            //播放特效脚本
            foreach (UIParticleSystem uIParrticle in UIParrticles)
            {
                uIParrticle.Play();
            }
            AudioHelper.PlayUIClip("UpgradeSubassembly");
        }

    }

    /// <summary>
    /// Rebuilds every displayed value from the profile and config data, starting from the current
    /// level; safe to call repeatedly as a message handler.
    /// </summary>
    private void Refresh()
    {
        TankType tankType = this.tankInfoMgr.GetTankType(this.tankId);
        this.techType = MonoSingleton<TankInfoManager>.Inst.GetTankModuleType(tankType, this.saType, this.techPos);
        int technologyLevel = this.pro.GetTechnologyLevel(this.tankId, this.saType, this.techPos);
        this.nextL = technologyLevel + 1;
        this.maxLevel = this.cfg.GetTankModuleMaxLevel(tankType, this.saType, this.techPos);
        // Example: current level 4 with max 10 gives nextL 5; current level 10 gives 11, clamped
        // back to 10.
        nextL = Mathf.Clamp(nextL, 1, maxLevel);
        // Max is reached when the stored level is at or above maxLevel, tested on the unclamped
        // level.
        if (technologyLevel >= this.maxLevel)
        {
            this.IsMaxLevel = true;
        }
        else
        {
            this.IsMaxLevel = false;
        }
        this.Title = this.IsMaxLevel ? LanguageManager.GetValue("MaxLevel") : LanguageManager.GetValue("UpgradeToLevel", nextL);
        var requireSubassemblyLevel = this.tankInfoMgr.GetRequireSubassemblyLevel(techType, nextL);
        var curSubassemblyLevel = this.tankInfoMgr.GetSubassemblyLevel(this.tankId, this.saType);
        // The subassembly requirement counts only while an upgrade is still possible; at max level
        // it is always false.
        if ((requireSubassemblyLevel > curSubassemblyLevel) && !IsMaxLevel)
        {
            this.RequireSubassembly = true;
        }
        else
        {
            this.RequireSubassembly = false;
        }

        // Price and affordability are for nextL; MoneyEnough is cached here, so OnTapUpgrade
        // relies on the last Refresh rather than re-checking the wallet.
        this.cost = CfgDataCollection.GetTankModuleCfgData(true).GetPrice(this.tankId, techType, this.nextL);
        MoneyEnough = ProfileMgr.PlayerWallet.IsMoneyEnough(cost);
        this.Price = cost.Value;
        this.Currency = UIDataUtils.GetCurrencySprite(this.cost.CostType);
        this.Name = LocalizeUtils.GetTankModuleName(this.techType);
        this.Icon = UIDataUtils.GetModuleIcon(tankType, this.saType, this.techPos);
        this.AttrLabel = LocalizeUtils.GetTankAttrName(CfgDataCollection.GetTankModuleCfgData(true).GetAttrType(this.techType));
        // Attribute value is scaled by 100 and floored, e.g. 0.125 becomes "12%".
        this.Attr = string.Format("{0}{1}", Mathf.FloorToInt(CfgDataCollection.GetTankModuleCfgData(true).GetAttrValue(this.techType, this.nextL) * 100f), "%");
        this.SubassemblyName = LocalizeUtils.GetTankSubassemblyName(this.saType);
        this.RequireSaLevel = requireSubassemblyLevel;
        // The button icon is picked as enabled only when not at max, the requirement is met and
        // money suffices.
        this.BtnIcon = UIDataUtils.GetBtnIconName(!IsMaxLevel && !RequireSubassembly && MoneyEnough);
        // Same message text OnTapUpgrade shows when the subassembly level is too low.
        this.Tip = string.Format(LanguageManager.GetValue("RequireSaLevel"), this.SubassemblyName, requireSubassemblyLevel);
        this.RewardExp = CfgDataCollection.GetTankModuleCfgData(true).GetUpgradeRewardExp(techType, nextL);
    }

    /// <summary>
    /// tankInfoMgr is fetched only if still null, so an existing reference is kept across
    /// creations.
    /// </summary>
    public override void OnCreate()
    {
        if (this.tankInfoMgr == null)
        {
            this.tankInfoMgr = MonoSingleton<TankInfoManager>.Inst;
        }
        this.cfg = CfgDataCollection.GetTankTechnologyCfgData(true);
        this.pro = ProfileMgr.TankTechnologyProfile;
    }

    /// <summary>
    /// Without "tankId" in Param, Refresh is skipped and fields keep their previous values; missing
    /// type and slot default to Weapon and 1.
    /// </summary>
    public override void OnBringIn()
    {
        if (this.Param.ContainsKey("tankId"))
        {
            this.tankId = (int)this.Param["tankId"];
            saType = Param.ContainsKey("saType") ? (TankSubassemblyType)this.Param["saType"] : TankSubassemblyType.Weapon;
            this.techPos = Param.ContainsKey("slotId") ? (int)this.Param["slotId"] : 1;
            this.Refresh();
        }

        // Registered on every bring-in, even when no tank id was given; OnDismiss removes it.
        Messenger.AddListener("UserProfileUpdate", Refresh);
    }

    /// <summary>
    /// Unregisters the handler added in OnBringIn so Refresh stops running after the page is gone,
    /// then clears the three keys so a later bring-in without them falls back to defaults instead
    /// of reading old ones.
    /// </summary>
    public override void OnDismiss()
    {
        Messenger.RemoveListener("UserProfileUpdate", Refresh);

        base.OnDismiss();
        if (this.Param.ContainsKey("tankId"))
        {
            this.Param.Remove("tankId");
        }
        if (this.Param.ContainsKey("slotId"))
        {
            this.Param.Remove("slotId");
        }
        if (this.Param.ContainsKey("saType"))
        {
            this.Param.Remove("saType");
        }
    }

    /// <summary>
    /// Closes the popup through Hide.
    /// </summary>
    public void OnTapClose()
    {
        this.Hide();
    }
}
