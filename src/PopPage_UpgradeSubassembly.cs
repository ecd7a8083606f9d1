/*
 * A popup page that shows and buys the next upgrade level of one tank subassembly, exposing every
 * shown value through UIBinding-backed properties. OnCreate caches the subassembly config and
 * profile, and Refresh reads them, so it must run before OnBringIn. OnBringIn takes the tank id
 * and subassembly type from Param, fills the view and listens for "UserProfileUpdate" so the view
 * is rebuilt after profile changes. OnTapUpgrade checks the level, charges the wallet and performs
 * the upgrade. OnDismiss stops listening and clears the page parameters.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PopPage_UpgradeSubassembly : AbstractPage
{
    /// <summary>
    /// Each binding field backs the public property of the same name, whose setter goes through
    /// SetValue so the bound view sees the change.
    /// </summary>
    private UIBinding.Property<string> _privateTitleProperty = new UIBinding.Property<string>();
    private UIBinding.Property<string> _privateCurrencyProperty = new UIBinding.Property<string>();
    private UIBinding.IntProperty _privatePriceProperty = new UIBinding.IntProperty();
    private UIBinding.Property<string> _privateNameProperty = new UIBinding.Property<string>();
    private UIBinding.Property<string> _privateIconProperty = new UIBinding.Property<string>();
    private readonly UIBinding.Property<string> _privateAttrFProperty = new UIBinding.Property<string>();
    private UIBinding.Property<string> _privateAttrFLabelProperty = new UIBinding.Property<string>();
    private readonly UIBinding.Property<string> _privateAttrSProperty = new UIBinding.Property<string>();
    private UIBinding.Property<string> _privateAttrSLabelProperty = new UIBinding.Property<string>();
    private UIBinding.IntProperty _privateAttrNumProperty = new UIBinding.IntProperty();
    private UIBinding.IntProperty _privateTechPosProperty = new UIBinding.IntProperty();
    private UIBinding.Property<string> _privateBtnIconProperty = new UIBinding.Property<string>();
    private UIBinding.BoolProperty _privateIsMaxLevelProperty = new UIBinding.BoolProperty();
    private UIBinding.IntProperty _privateRewardExpProperty = new UIBinding.IntProperty();
    private UIBinding.Vector3Property _privateExpPosProperty = new UIBinding.Vector3Property();
    private UIBinding.BoolProperty _privateMoneyEnoughProperty = new UIBinding.BoolProperty();

    /// <summary>
    /// Each entry is played on every purchase where the money was enough, whether or not the
    /// upgrade call reports success.
    /// </summary>
    public List<UIParticleSystem> UIParrticles = new List<UIParticleSystem>();

    /// <summary>
    /// The config and profile fields are set in OnCreate, and the tank id and subassembly type are
    /// set in OnBringIn.
    /// </summary>
    private TankInfoManager tankInfoMgr;
    private ITankSubassemblyProfile pro;
    private ITankSubassemblyCfgData cfg;
    private int tankId;
    private TankSubassemblyType sType;

    public string Title
    {
        get { return _privateTitleProperty.GetValue(); }
        set { _privateTitleProperty.SetValue(value); }
    }

    public string Currency
    {
        get { return _privateCurrencyProperty.GetValue(); }
        set { _privateCurrencyProperty.SetValue(value); }
    }

    public int Price
    {
        get { return _privatePriceProperty.GetValue(); }
        set { _privatePriceProperty.SetValue(value); }
    }

    public string Name
    {
        get { return _privateNameProperty.GetValue(); }
        set { _privateNameProperty.SetValue(value); }
    }

    public string Icon
    {
        get { return _privateIconProperty.GetValue(); }
        set { _privateIconProperty.SetValue(value); }
    }

    public string AttrF
    {
        get { return _privateAttrFProperty.GetValue(); }
        set { _privateAttrFProperty.SetValue(value); }
    }

    public string AttrFLabel
    {
        get { return _privateAttrFLabelProperty.GetValue(); }
        set { _privateAttrFLabelProperty.SetValue(value); }
    }

    public string AttrS
    {
        get { return _privateAttrSProperty.GetValue(); }
        set { _privateAttrSProperty.SetValue(value); }
    }

    public string AttrSLabel
    {
        get { return _privateAttrSLabelProperty.GetValue(); }
        set { _privateAttrSLabelProperty.SetValue(value); }
    }

    public int AttrNum
    {
        get { return _privateAttrNumProperty.GetValue(); }
        set { _privateAttrNumProperty.SetValue(value); }
    }

    public int TechPos
    {
        get { return _privateTechPosProperty.GetValue(); }
        set { _privateTechPosProperty.SetValue(value); }
    }

    public string BtnIcon
    {
        get { return _privateBtnIconProperty.GetValue(); }
        set { _privateBtnIconProperty.SetValue(value); }
    }

    public bool IsMaxLevel
    {
        get { return _privateIsMaxLevelProperty.GetValue(); }
        set { _privateIsMaxLevelProperty.SetValue(value); }
    }

    public int RewardExp
    {
        get { return _privateRewardExpProperty.GetValue(); }
        set { _privateRewardExpProperty.SetValue(value); }
    }

    public Vector3 ExpPos
    {
        get { return _privateExpPosProperty.GetValue(); }
        set { _privateExpPosProperty.SetValue(value); }
    }

    public bool MoneyEnough
    {
        get { return _privateMoneyEnoughProperty.GetValue(); }
        set { _privateMoneyEnoughProperty.SetValue(value); }
    }

    /// <summary>
    /// Unlike the other values, this level is not bound to the view; it holds the current level,
    /// not the next one.
    /// </summary>
    public int CurrentLevel { get; private set; }

    /// <summary>
    /// Reads the level from TankInfoManager and compares it with the configured maximum; for
    /// example, at level 3 of 5 the price of level 4 is checked and charged.
    /// </summary>
    public void OnTapUpgrade()
    {
        TankSubassemblyType type = sType;
        int level = MonoSingleton<TankInfoManager>.Inst.GetSubassemblyLevel(tankId, type);
        int maxLevel = CfgDataCollection.GetTankSubassemblyCfgData(true).GetMaxLevel(type);
        if (level < maxLevel)
        {
            Cost cost = CfgDataCollection.GetTankSubassemblyCfgData(true).GetPrice(tankId, type, level + 1);
            bool enough = ProfileMgr.PlayerWallet.IsMoneyEnough(cost);
            if (enough)
            {
                // The cost is consumed before UpgradeSubassembly is called, and the reward tip and
                // analytics below run only when that call returns true.
                ProfileMgr.PlayerWallet.ConsumeCost(cost);
                if (ProfileMgr.TankSubassemblyProfile.UpgradeSubassembly(tankId, sType))
                {
                    // RewardExp and ExpPos are the values Refresh last set for the next level.
                    MonoSingletonAC<TipsMar>.Inst.CreateRewardTip(string.Format("+{0}", RewardExp), ExpPos, 0f);
                    // Builds a key of tank id, type name, new level and max level, such as
                    // "12-Weapon-4-5" for tank 12 going from level 3 to 4 of 5.
                    GameAnalysis.Consume(tankId + "-" + sType.ToString() + "-" + (level + 1) + "-" + maxLevel, GameAnalysis.ConsumeType.升级组件, cost);
                }
                foreach (UIParticleSystem particle in UIParrticles)
                {
                    particle.Play();
                }
                AudioHelper.PlayUIClip("UpgradeSubassembly");
            }
            else
            {
                // When the wallet is short, warns about the cost's currency type with this page's
                // name.
                PageHepler.WarnLackRes(cost.CostType, PageName, null);
            }
        }
        else
        {
            // At the maximum level nothing is charged; only an error is logged.
            Debug.LogError("达到最高等级,不可再升级");
        }
    }

    /// <summary>
    /// Rebuilds every bound value from the profile and config for the level after the current one.
    /// </summary>
    private void Refresh()
    {
        int level = pro.GetSubassemblyLevel(tankId, sType);
        int maxLevel = cfg.GetMaxLevel(sType);
        int nextLevel = level + 1;
        CurrentLevel = level;
        // Clamping keeps the config lookups in range: at level 5 of 5 the next level becomes 5, so
        // the page shows level 5 data, and at level 0 it becomes 1.
        nextLevel = Mathf.Clamp(nextLevel, 1, maxLevel);
        if (level >= maxLevel)
        {
            IsMaxLevel = true;
        }
        else
        {
            IsMaxLevel = false;
        }
        // At max level the title shows the max-level text; otherwise it shows the upgrade text
        // with the next level number.
        Title = IsMaxLevel ? LanguageManager.GetValue("MaxLevel") : LanguageManager.GetValue("UpgradeToLevel", nextLevel);
        Name = LocalizeUtils.GetTankSubassemblyName(sType);
        Icon = UIDataUtils.GetTankSubassemblyIcon(sType);
        Cost cost = cfg.GetPrice(tankId, sType, nextLevel);
        Price = cost.Value;
        MoneyEnough = ProfileMgr.PlayerWallet.IsMoneyEnough(cost);
        // The button icon is chosen as active only when the subassembly is below the maximum and
        // the wallet covers the price.
        BtnIcon = UIDataUtils.GetBtnIconName(!IsMaxLevel && MoneyEnough);
        Currency = UIDataUtils.GetCurrencySprite(cost.CostType);
        RewardExp = cfg.GetUpgradeRewardExp(sType, nextLevel);
        // Effect values are fractions shown as whole percents, floored: 0.155 becomes "15%".
        IDictionary<TankSubassemblyEffect, float> effects = cfg.GetEffect(sType, nextLevel);
        List<TankSubassemblyEffect> effectKeys = effects.Keys.ToList();
        List<float> effectValues = effects.Values.ToList();
        // AttrNum counts every effect, but only the first two are written to the labels.
        AttrNum = effectKeys.Count;
        // With a single effect, the second slot gets an empty label and the text "0%".
        if (effectKeys.Count == 1)
        {
            AttrFLabel = LocalizeUtils.GetTankSubassemblyAttrName(effectKeys[0]);
            AttrF = string.Format("{0}{1}", Mathf.FloorToInt(effectValues[0] * 100f), "%");
            AttrSLabel = string.Empty;
            AttrS = string.Format("{0}{1}", 0, "%");
        }
        else
        {
            AttrFLabel = LocalizeUtils.GetTankSubassemblyAttrName(effectKeys[0]);
            AttrF = string.Format("{0}{1}", Mathf.FloorToInt(effectValues[0] * 100f), "%");
            AttrSLabel = LocalizeUtils.GetTankSubassemblyAttrName(effectKeys[1]);
            AttrS = string.Format("{0}{1}", Mathf.FloorToInt(effectValues[1] * 100f), "%");
        }
    }

    /// <summary>
    /// Runs before OnBringIn; the cached cfg and pro are needed by Refresh.
    /// </summary>
    public override void OnCreate()
    {
        if (tankInfoMgr == null)
        {
            tankInfoMgr = MonoSingleton<TankInfoManager>.Inst;
        }
        cfg = CfgDataCollection.GetTankSubassemblyCfgData(true);
        pro = ProfileMgr.TankSubassemblyProfile;
    }

    public override void OnBringIn()
    {
        // Without a "tankId" parameter the page is neither filled nor subscribed to profile
        // updates.
        if (Param.ContainsKey("tankId"))
        {
            tankId = (int)Param["tankId"];
            // When no "type" parameter is given, the Weapon subassembly is used.
            sType = Param.ContainsKey("type") ? (TankSubassemblyType)Param["type"] : TankSubassemblyType.Weapon;
            Refresh();
            // Refresh runs again on every profile update, so level, price and affordability follow
            // purchases made here or elsewhere.
            Messenger.AddListener("UserProfileUpdate", new Messegers.Callback(Refresh));
        }
    }

    public override void OnDismiss()
    {
        // A new delegate for the same Refresh method and instance compares equal to the one added
        // in OnBringIn, so this removes that subscription.
        Messenger.RemoveListener("UserProfileUpdate", new Messegers.Callback(Refresh));
        base.OnDismiss();
        // Both keys are cleared so the next opening must pass its own tank id and type.
        if (Param.ContainsKey("tankId"))
        {
            Param.Remove("tankId");
        }
        if (Param.ContainsKey("type"))
        {
            Param.Remove("type");
        }
    }

    /// <summary>
    /// Closes the page; unsubscribing and clearing Param happen in OnDismiss.
    /// </summary>
    public void OnTapClose()
    {
        Hide();
    }
}
