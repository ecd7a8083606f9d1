/*
 * Holds the values the tank package pop-up shows, each kept in its own UIBinding property object
 * that the public property of the same name reads and writes through. PopPage_TankPackageInfo sets
 * them in OnRefresh, and OnClickInfo reads TankId back, so it uses the tank from the last refresh.
 */
using UIBinding;

public class PopPage_TankPackageInfoModel : AbstractMode
{
    /// <summary>
    /// One backing object per public property; being readonly, only their stored values change,
    /// never the objects themselves.
    /// </summary>
    private readonly Property<string> _privateTitleProperty = new Property<string>();
    private readonly ColorProperty _privateColorProperty = new ColorProperty();
    private readonly Property<string> _privateTankNameProperty = new Property<string>();
    private readonly Property<string> _privateIconProperty = new Property<string>();
    private readonly Property<string> _privateCoatNameProperty = new Property<string>();
    private readonly Property<string> _privateCoatIconProperty = new Property<string>();
    private readonly Property<string> _privateCoatDateProperty = new Property<string>();
    private readonly Property<string> _privateAppendageNameProperty = new Property<string>();
    private readonly BoolProperty _privateHasBpProperty = new BoolProperty();
    private readonly BoolProperty _privateHasCoatProperty = new BoolProperty();
    private readonly Property<string> _privateAppendageIconProperty = new Property<string>();
    private readonly IntProperty _privateAppendageNumProperty = new IntProperty();
    private readonly Property<string> _privateTankRarityProperty = new Property<string>();
    private readonly IntProperty _privateTankIdProperty = new IntProperty();
    /// <summary>
    /// The page goes straight to the AbstractMode base; this class keeps no reference of its own.
    /// </summary>
    public PopPage_TankPackageInfoModel(AbstractPage basePage) : base(basePage)
    {
    }
    /// <summary>
    /// Opens the Personal_TankInfo pop-up with TankId under the key "tankId"; before any refresh
    /// with a ProductID this is whatever the IntProperty already held.
    /// </summary>
    public void OnClickInfo()
    {
        PageMgr.ShowPopPage("Personal_TankInfo", PageParam.Hash("tankId", TankId));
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
    
    /// <summary>
    /// Chosen from the tank's rarity, so it changes together with TankRarity.
    /// </summary>
    public UnityEngine.Color Color
    {
        get
        {
            return _privateColorProperty.GetValue();
        }

        set
        {
            _privateColorProperty.SetValue(value);
        }
    }
    
    public string TankName
    {
        get
        {
            return _privateTankNameProperty.GetValue();
        }

        set
        {
            _privateTankNameProperty.SetValue(value);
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
    
    public string CoatName
    {
        get
        {
            return _privateCoatNameProperty.GetValue();
        }

        set
        {
            _privateCoatNameProperty.SetValue(value);
        }
    }
    
    public string CoatIcon
    {
        get
        {
            return _privateCoatIconProperty.GetValue();
        }

        set
        {
            _privateCoatIconProperty.SetValue(value);
        }
    }
    
    /// <summary>
    /// Always the localized "Forever" text whenever a coat is present.
    /// </summary>
    public string CoatDate
    {
        get
        {
            return _privateCoatDateProperty.GetValue();
        }

        set
        {
            _privateCoatDateProperty.SetValue(value);
        }
    }
    
    /// <summary>
    /// The tank name when HasBp is true, otherwise the localized "Diamond" text.
    /// </summary>
    public string AppendageName
    {
        get
        {
            return _privateAppendageNameProperty.GetValue();
        }

        set
        {
            _privateAppendageNameProperty.SetValue(value);
        }
    }
    
    /// <summary>
    /// True only when the product's ZS is 0; it selects both AppendageName and AppendageNum.
    /// </summary>
    public bool HasBp
    {
        get
        {
            return _privateHasBpProperty.GetValue();
        }

        set
        {
            _privateHasBpProperty.SetValue(value);
        }
    }
    
    /// <summary>
    /// True when the product's TZ is above 0; the three Coat values are only rewritten while it is
    /// true, so they are not cleared otherwise.
    /// </summary>
    public bool HasCoat
    {
        get
        {
            return _privateHasCoatProperty.GetValue();
        }

        set
        {
            _privateHasCoatProperty.SetValue(value);
        }
    }
    
    public string AppendageIcon
    {
        get
        {
            return _privateAppendageIconProperty.GetValue();
        }

        set
        {
            _privateAppendageIconProperty.SetValue(value);
        }
    }
    
    /// <summary>
    /// The product's LT when HasBp is true, otherwise its ZS.
    /// </summary>
    public int AppendageNum
    {
        get
        {
            return _privateAppendageNumProperty.GetValue();
        }

        set
        {
            _privateAppendageNumProperty.SetValue(value);
        }
    }
    
    /// <summary>
    /// Holds the sprite path for the rarity's blueprint bottom, not the rarity value itself.
    /// </summary>
    public string TankRarity {
        get {
            return this._privateTankRarityProperty.GetValue();
        }
        set {
            this._privateTankRarityProperty.SetValue(value);
        }
    }
    
    /// <summary>
    /// Set first on refresh, since Icon, TankName and the rarity lookups read it back from here.
    /// </summary>
    public int TankId {
        get {
            return this._privateTankIdProperty.GetValue();
        }
        set {
            this._privateTankIdProperty.SetValue(value);
        }
    }
}
