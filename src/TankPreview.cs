/*
 * Binding models for the tank preview UI. TankAttrModel holds five tank stats; setting a stat also
 * sets its Progress twin to the stat divided by that attribute's display maximum from the
 * tank-attribute config, which gives a bar fill ratio. TankInfoModel holds one tank's display
 * state for icons, levels, upgrade points, price and ownership flags, with no values derived.
 * Every value is kept in a UIBinding property object behind a get/set wrapper.
 */
using UIBinding;
public class TankAttrModel : ItemContext
{
    /// <summary>
    /// The config is fetched once per instance, when the field is initialized. Each stat setter
    /// reads its maximum from it on every set.
    /// </summary>
    private ITankAttrCfgData attrCfg = CfgDataCollection.GetTankAttrCfgData(true);
    private FloatProperty _privateDamageProperty = new FloatProperty();
    private FloatProperty _privateDamageProgressProperty = new FloatProperty();
    private FloatProperty _privateHpProperty = new FloatProperty();
    private FloatProperty _privateHpProgressProperty = new FloatProperty();
    private FloatProperty _privateROFProperty = new FloatProperty();
    private FloatProperty _privateROFProgressProperty = new FloatProperty();
    private FloatProperty _privateSpeedProperty = new FloatProperty();
    private FloatProperty _privateSpeedProgressProperty = new FloatProperty();
    private FloatProperty _privateAngularProperty = new FloatProperty();
    private FloatProperty _privateAngularProgressProperty = new FloatProperty();

    /// <summary>
    /// Setting Damage also recomputes DamageProgress. For example, a damage of 150 with a display
    /// maximum of 300 gives 0.5. The ratio is not clamped, so a value above the maximum gives more
    /// than 1.
    /// </summary>
    public float Damage
    {
        get
        {
            return _privateDamageProperty.GetValue();
        }
        set
        {
            _privateDamageProperty.SetValue(value);
            // This is float division, so a maximum of 0 gives infinity or NaN rather than an
            // exception.
            DamageProgress = value / attrCfg.GetAttrDisplayMaxValue(TankAttrType.Damage);
        }
    }

    /// <summary>
    /// Writable on its own, but the next Damage set overwrites it.
    /// </summary>
    public float DamageProgress
    {
        get
        {
            return _privateDamageProgressProperty.GetValue();
        }
        set
        {
            _privateDamageProgressProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Same pattern, scaled by the HP maximum. For example, 2400 against a maximum of 3000 gives
    /// 0.8.
    /// </summary>
    public float Hp
    {
        get
        {
            return _privateHpProperty.GetValue();
        }
        set
        {
            _privateHpProperty.SetValue(value);
            HpProgress = value / attrCfg.GetAttrDisplayMaxValue(TankAttrType.HP);
        }
    }

    public float HpProgress
    {
        get
        {
            return _privateHpProgressProperty.GetValue();
        }
        set
        {
            _privateHpProgressProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Same pattern, scaled by the RateOfFire maximum.
    /// </summary>
    public float ROF
    {
        get
        {
            return _privateROFProperty.GetValue();
        }
        set
        {
            _privateROFProperty.SetValue(value);
            ROFProgress = value / attrCfg.GetAttrDisplayMaxValue(TankAttrType.RateOfFire);
        }
    }

    public float ROFProgress
    {
        get
        {
            return _privateROFProgressProperty.GetValue();
        }
        set
        {
            _privateROFProgressProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Same pattern, scaled by the MaxSpeed maximum.
    /// </summary>
    public float Speed
    {
        get
        {
            return _privateSpeedProperty.GetValue();
        }
        set
        {
            _privateSpeedProperty.SetValue(value);
            SpeedProgress = value / attrCfg.GetAttrDisplayMaxValue(TankAttrType.MaxSpeed);
        }
    }

    public float SpeedProgress
    {
        get
        {
            return _privateSpeedProgressProperty.GetValue();
        }
        set
        {
            _privateSpeedProgressProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Same pattern, scaled by the MaxAngularVelocity maximum.
    /// </summary>
    public float Angular
    {
        get
        {
            return _privateAngularProperty.GetValue();
        }
        set
        {
            _privateAngularProperty.SetValue(value);
            AngularProgress = value / attrCfg.GetAttrDisplayMaxValue(TankAttrType.MaxAngularVelocity);
        }
    }

    public float AngularProgress
    {
        get
        {
            return _privateAngularProgressProperty.GetValue();
        }
        set
        {
            _privateAngularProgressProperty.SetValue(value);
        }
    }
}

/// <summary>
/// Display state for one tank. No setter here derives another value, so callers must keep related
/// values consistent themselves, such as OwnBp against NeedBp and UpgradeProgress against
/// ProgressLabel.
/// </summary>
public class TankInfoModel : ItemContext
{
    /// <summary>
    /// A plain public field, unlike every other value here, which is held in a binding property
    /// object.
    /// </summary>
    public int ID;
    private Property<string> _privateIconProperty = new Property<string>();
    private Property<string> _privateNameProperty = new Property<string>();
    private IntProperty _privateLevelProperty = new IntProperty();
    private IntProperty _privateMedalProperty = new IntProperty();
    private Property<string> _privateBottomIconProperty = new Property<string>();
    private IntProperty _privateOwnBpProperty = new IntProperty();
    private IntProperty _privateNeedBpProperty = new IntProperty();
    private Property<string> _privateCurrencyProperty = new Property<string>();
    private IntProperty _privatePriceProperty = new IntProperty();
    private BoolProperty _privateIsEquipedProperty = new BoolProperty();
    private BoolProperty _privateIsOwnedProperty = new BoolProperty();
    private BoolProperty _privateIsUnlockProperty = new BoolProperty();
    private BoolProperty _privateIsLevelFullProperty = new BoolProperty();
    private BoolProperty _privateIsOpenProperty = new BoolProperty();
    private FloatProperty _privateUpgradeProgressProperty = new FloatProperty();
    private Property<string> _privateProgressLabelProperty = new Property<string>();
    private readonly Property<string> _privateTankDescriptionProperty = new Property<string>();

    public string Icon {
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

    public int Level
    {
        get
        {
            return _privateLevelProperty.GetValue();
        }
        set
        {
            _privateLevelProperty.SetValue(value);
        }
    }

    public int Medal
    {
        get
        {
            return _privateMedalProperty.GetValue();
        }
        set
        {
            _privateMedalProperty.SetValue(value);
        }
    }

    public string BottomIcon
    {
        get
        {
            return _privateBottomIconProperty.GetValue();
        }
        set
        {
            _privateBottomIconProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Upgrade points owned; paired with NeedBp, the amount required.
    /// </summary>
    public int OwnBp
    {
        get
        {
            return _privateOwnBpProperty.GetValue();
        }
        set
        {
            _privateOwnBpProperty.SetValue(value);
        }
    }

    public int NeedBp
    {
        get
        {
            return _privateNeedBpProperty.GetValue();
        }
        set
        {
            _privateNeedBpProperty.SetValue(value);
        }
    }

    public string Currency
    {
        get
        {
            return _privateCurrencyProperty.GetValue();
        }
        set
        {
            _privateCurrencyProperty.SetValue(value);
        }
    }

    public int Price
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

    public bool IsOwned
    {
        get
        {
            return _privateIsOwnedProperty.GetValue();
        }
        set
        {
            _privateIsOwnedProperty.SetValue(value);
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

    public bool IsLevelFull
    {
        get
        {
            return _privateIsLevelFullProperty.GetValue();
        }
        set
        {
            _privateIsLevelFullProperty.SetValue(value);
        }
    }

    public bool IsOpen
    {
        get
        {
            return _privateIsOpenProperty.GetValue();
        }
        set
        {
            _privateIsOpenProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Set by the caller as given; this class neither computes nor clamps it.
    /// </summary>
    public float UpgradeProgress
    {
        get
        {
            return _privateUpgradeProgressProperty.GetValue();
        }
        set
        {
            _privateUpgradeProgressProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Text shown with the progress bar; it is set separately from UpgradeProgress.
    /// </summary>
    public string ProgressLabel
    {
        get
        {
            return _privateProgressLabelProperty.GetValue();
        }
        set
        {
            _privateProgressLabelProperty.SetValue(value);
        }
    }

    public string TankDescription
    {
        get
        {
            return _privateTankDescriptionProperty.GetValue();
        }
        set
        {
            _privateTankDescriptionProperty.SetValue(value);
        }
    }
}
