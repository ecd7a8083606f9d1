/*
 * Fills a details popup for a single tank from values passed in the page's Param dictionary.
 * OnCreate first makes sure Attr exists. OnRefresh reads "tankId", "userId" and "tankLevel" and
 * then calls Refresh, which pulls names, icons, rarity, stamina recovery, blueprint progress and
 * attributes from the tank manager, profiles and config and writes them into the bound properties.
 * OnDismiss removes the three Param keys again, and OnTapClose hides the page.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using XLua;
using UIBinding;

public class Personal_TankInfo : AbstractPage
{
    /// <summary>
    /// Each public property here keeps its value in a UIBinding property object instead of a plain
    /// field; the getter and setter only forward to GetValue and SetValue.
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

    private UIBinding.Property<string> _privateTitleProperty = new UIBinding.Property<string>{};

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

    private UIBinding.Property<string> _privateIconProperty = new UIBinding.Property<string>{};

    public string BottomIcon
    {
        get
        {
            return this._privateBottomIconProperty.GetValue();
        }
        set
        {
            this._privateBottomIconProperty.SetValue(value);
        }
    }

    private UIBinding.Property<string> _privateBottomIconProperty = new UIBinding.Property<string>{};

    public string Rarity
    {
        get
        {
            return this._privateRarityProperty.GetValue();
        }
        set
        {
            this._privateRarityProperty.SetValue(value);
        }
    }

    private UIBinding.Property<string> _privateRarityProperty = new UIBinding.Property<string>{};

    public string Type
    {
        get
        {
            return this._privateTypeProperty.GetValue();
        }
        set
        {
            this._privateTypeProperty.SetValue(value);
        }
    }

    private UIBinding.Property<string> _privateTypeProperty = new UIBinding.Property<string>{};

    public string TypeIcon
    {
        get
        {
            return this._privateTypeIconProperty.GetValue();
        }
        set
        {
            this._privateTypeIconProperty.SetValue(value);
        }
    }

    private UIBinding.Property<string> _privateTypeIconProperty = new UIBinding.Property<string>{};

    public string RecoverTime
    {
        get
        {
            return this._privateRecoverTimeProperty.GetValue();
        }
        set
        {
            this._privateRecoverTimeProperty.SetValue(value);
        }
    }

    private UIBinding.Property<string> _privateRecoverTimeProperty = new UIBinding.Property<string>{};

    public string TankDescription
    {
        get
        {
            return this._privateTankDescriptionProperty.GetValue();
        }
        set
        {
            this._privateTankDescriptionProperty.SetValue(value);
        }
    }

    private readonly UIBinding.Property<string> _privateTankDescriptionProperty = new UIBinding.Property<string>{};

    public float UpgradeProgress
    {
        get
        {
            return this._privateUpgradeProgressProperty.GetValue();
        }
        set
        {
            this._privateUpgradeProgressProperty.SetValue(value);
        }
    }

    private UIBinding.FloatProperty _privateUpgradeProgressProperty = new UIBinding.FloatProperty{};

    public string ProgressLabel
    {
        get
        {
            return this._privateProgressLabelProperty.GetValue();
        }
        set
        {
            this._privateProgressLabelProperty.SetValue(value);
        }
    }

    private UIBinding.Property<string> _privateProgressLabelProperty = new UIBinding.Property<string>{};

    /// <summary>
    /// Slider state chosen in Refresh: 0 while blueprints are still missing, 1 once enough are
    /// owned, 2 when the tank's level is full; FillIcon and HandleIcon are picked from it.
    /// </summary>
    public int BpStateId
    {
        get
        {
            return this._privateBpStateIdProperty.GetValue();
        }
        set
        {
            this._privateBpStateIdProperty.SetValue(value);
        }
    }

    private UIBinding.IntProperty _privateBpStateIdProperty = new UIBinding.IntProperty{};

    public string FillIcon
    {
        get
        {
            return this._privateFillIconProperty.GetValue();
        }
        set
        {
            this._privateFillIconProperty.SetValue(value);
        }
    }

    private readonly UIBinding.Property<string> _privateFillIconProperty = new UIBinding.Property<string>{};

    public string HandleIcon
    {
        get
        {
            return this._privateHandleIconProperty.GetValue();
        }
        set
        {
            this._privateHandleIconProperty.SetValue(value);
        }
    }

    private readonly UIBinding.Property<string> _privateHandleIconProperty = new UIBinding.Property<string>{};

    /// <summary>
    /// True only when the user id read from Param equals the current user's id.
    /// </summary>
    public bool IsMe
    {
        get
        {
            return this._privateIsMeProperty.GetValue();
        }
        set
        {
            this._privateIsMeProperty.SetValue(value);
        }
    }

    private readonly UIBinding.BoolProperty _privateIsMeProperty = new UIBinding.BoolProperty{};

    public TankInfoModel TankInfo { get; set; }

    /// <summary>
    /// Created in OnCreate if absent; Refresh copies attribute values into this instance rather
    /// than assigning a new one.
    /// </summary>
    public TankAttrModel Attr { get; set; }

    /// <summary>
    /// Kept between refreshes: OnRefresh overwrites it only when Param has "userId", otherwise the
    /// previous value (0 at first) stays.
    /// </summary>
    private int userId;

    private int tankId;

    private int tankLevel;

    /// <summary>
    /// Builds every displayed value for tankId at tankLevel; needs both set by OnRefresh and Attr
    /// created by OnCreate.
    /// </summary>
    private void Refresh ()
    {
        TankEtcInfo etcInfo = MonoSingleton<TankInfoManager>.Inst.GetTankEtcInfo(tankId);
        int level = tankLevel;
        bool isLevelFull = ProfileMgr.TankLevelProfile.IsLevelFull(tankId);
        int ownBp = ProfileMgr.BlueprintProfile.GetOwnBlueprint(tankId);
        int needBp = MonoSingleton<TankInfoManager>.Inst.GetNeedBp(tankId, level);
        // Owned tanks show the "LevelAndName" text built from the level and the name; tanks not
        // owned show only the name. The level is tankLevel, which may come from Param rather than
        // the local profile.
        Title = ProfileMgr.TankProfile.IsOwned(tankId)
            ? LanguageManager.GetValue("LevelAndName", level, MonoSingleton<TankInfoManager>.Inst.GetTankName(tankId))
            : MonoSingleton<TankInfoManager>.Inst.GetTankName(tankId);
        Icon = UIDataUtils.GetTankBlueprintSpritePath(tankId);
        BottomIcon = UIDataUtils.GetTankBlueprintBottomSpritePath(etcInfo.TankRarity);
        Rarity = LocalizeUtils.GetTankRarity(etcInfo.TankRarity);
        Type = LocalizeUtils.GetTankType(etcInfo.TankType);
        TypeIcon = UIDataUtils.GetTankTypeIcon(etcInfo.TankType);
        TankDescription = LocalizeUtils.GetTankDescription(tankId);
        int recoverNeedTime = ProfileMgr.TankStaminaProfile.GetTotalStaminaRecoverNeedTime(tankId);
        int maxStamina = CfgDataCollection.GetMiscCfgData(true).MaxStaminaPoint;
        // maxStamina times 3600 divided by the total recover time; for example 100 and 7200 give
        // 50, and 10 and 7000 give 5.142857, shown as "5.14" because the "0.##" format keeps at
        // most two decimals and drops trailing zeros.
        float recoverSpeed = maxStamina * 3600f / recoverNeedTime;
        RecoverTime = LanguageManager.GetValue("FuelRecoverSPD", string.Format("{0:0.##}", recoverSpeed));
        // Plain owned/needed count such as "30/50"; UpgradeProgress comes separately from the tank
        // manager and is not computed from these two numbers.
        ProgressLabel = string.Format("{0}/{1}", ownBp, needBp);
        UpgradeProgress = MonoSingleton<TankInfoManager>.Inst.GetUpgradeBlueprintProgress(tankId);
        // A full level wins over the blueprint counts: with the level full the state is 2 even if
        // blueprints are short. Otherwise owning 30 of 50 gives 50 - 30 = 20 > 0 and state 0,
        // while owning 50 or more of 50 gives state 1.
        if (isLevelFull)
        {
            BpStateId = 2;
        }
        else if (needBp - ownBp > 0)
        {
            BpStateId = 0;
        }
        else
        {
            BpStateId = 1;
        }
        // Reads BpStateId back through its getter, so these two lines must come after the state
        // choice above.
        FillIcon = UIDataUtils.GetBpSliderFillIcon(BpStateId);
        HandleIcon = UIDataUtils.GetBpSliderHandleIcon(BpStateId);
        IsMe = userId == UserProfile.Inst.id;
        TankAttrModel attrModel = MonoSingleton<TankInfoManager>.Inst.GetAttrModel(tankId);
        // Copies the five attribute values one by one into Attr; a null Attr would throw here,
        // which is why OnCreate creates it.
        Attr.Damage = attrModel.Damage;
        Attr.Hp = attrModel.Hp;
        Attr.ROF = attrModel.ROF;
        Attr.Speed = attrModel.Speed;
        Attr.Angular = attrModel.Angular;
    }

    public override void OnCreate ()
    {
        if (Attr == null)
        {
            Attr = new TankAttrModel();
        }
    }

    public override void OnBringIn ()
    {
    }

    public override void OnRefresh ()
    {
        // Without "tankId" nothing is read and the page keeps its previous values.
        if (Param.ContainsKey("tankId"))
        {
            tankId = (int)Param["tankId"];
            if (Param.ContainsKey("userId"))
            {
                userId = (int)Param["userId"];
            }
            // A passed "tankLevel" takes precedence; only without it is the level read from
            // ProfileMgr's level profile.
            tankLevel = Param.ContainsKey("tankLevel") ? (int)Param["tankLevel"] : ProfileMgr.TankLevelProfile.GetTankLevel(tankId);
            Refresh();
        }
    }

    public override void OnDismiss ()
    {
        // Removes the keys OnRefresh reads, so that if this Param dictionary is used again a stale
        // tank, user or level is not picked up.
        if (Param.ContainsKey("tankId"))
        {
            Param.Remove("tankId");
        }
        if (Param.ContainsKey("userId"))
        {
            Param.Remove("userId");
        }
        if (Param.ContainsKey("tankLevel"))
        {
            Param.Remove("tankLevel");
        }
    }

    public void OnTapClose ()
    {
        Hide();
    }
}
