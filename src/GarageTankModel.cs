//GENERATED START Mod=IGUR Ver=1.2 T=29C81C2E
using UIBinding;
using UnityEngine;

/// <summary>
/// Bound view model for one tank entry in a garage list. It only stores values, and no setter here
/// derives or updates another, so whoever fills it must set every related property itself.
/// </summary>
public class GarageTankModel : ItemContext
{
    #region
    /// <summary>
    /// The backing objects are readonly: the binding sees the same instance for the item's
    /// lifetime, and only the stored values change.
    /// </summary>
    readonly Property<string> _privateIconProperty = new Property<string>();
    readonly IntProperty _privateStateIdProperty = new IntProperty();
    readonly IntProperty _privateBpStateIdProperty = new IntProperty();
    readonly Property<string> _privateNameProperty = new Property<string>();
    readonly Property<string> _privateLevelProperty = new Property<string>();
    readonly IntProperty _privateStaminaProperty = new IntProperty();
    readonly Property<string> _privateStaminaLabelProperty = new Property<string>();
    readonly Vector3Property _privateStaminaPosProperty = new Vector3Property();
    readonly Property<string> _privateBottomIconProperty = new Property<string>();
    readonly Property<string> _privateCurrencyProperty = new Property<string>();
    readonly IntProperty _privatePriceProperty = new IntProperty();
    readonly BoolProperty _privateIsEquipedProperty = new BoolProperty();
    readonly BoolProperty _privateNeedAnimationProperty = new BoolProperty();
    readonly FloatProperty _privateUpgradeProgressProperty = new FloatProperty();
    readonly Property<string> _privateProgressLabelProperty = new Property<string>();
    readonly IntProperty _privateUpgradeGoldProperty = new IntProperty();
    readonly BoolProperty _privateHideAllProperty = new BoolProperty();
    readonly BoolProperty _privateSelectedProperty = new BoolProperty();
    readonly Vector3Property _privateSelectSizeProperty = new Vector3Property();
    readonly IntProperty _privateSiblingProperty = new IntProperty();
    readonly BoolProperty _privateIsNeedMarkProperty = new BoolProperty();
    readonly Property<string> _privateMarkTextProperty = new Property<string>();
    readonly Property<string> _privateMarkIconProperty = new Property<string>();
    readonly Property<string> _privateHandleIconProperty = new Property<string>();
    readonly Property<string> _privateFillIconProperty = new Property<string>();
    readonly ColorProperty _privateLevelColorProperty = new ColorProperty();
    
    [Binding("Icon")] 
    public string Icon
    {
        get { return _privateIconProperty.GetValue(); }
        set { _privateIconProperty.SetValue(value); }
    }
    
    /// <summary>
    /// StateId and BpStateId are two separate int values. This class does not restrict their range,
    /// so any value the filler assigns reaches the view.
    /// </summary>
    [Binding("StateId")] 
    public int StateId
    {
        get { return _privateStateIdProperty.GetValue(); }
        set { _privateStateIdProperty.SetValue(value); }
    }
    
    [Binding("BpStateId")] 
    public int BpStateId
    {
        get { return _privateBpStateIdProperty.GetValue(); }
        set { _privateBpStateIdProperty.SetValue(value); }
    }
    
    [Binding("Name")] 
    public string Name
    {
        get { return _privateNameProperty.GetValue(); }
        set { _privateNameProperty.SetValue(value); }
    }
    
    /// <summary>
    /// Level is a string rather than a number, so any formatting happens before assignment; its
    /// tint is set separately through LevelColor.
    /// </summary>
    [Binding("Level")] 
    public string Level
    {
        get { return _privateLevelProperty.GetValue(); }
        set { _privateLevelProperty.SetValue(value); }
    }
    
    [Binding("Stamina")] 
    public int Stamina
    {
        get { return _privateStaminaProperty.GetValue(); }
        set { _privateStaminaProperty.SetValue(value); }
    }
    
    /// <summary>
    /// Stamina is an int and StaminaLabel is a separate string, so the shown text is not computed
    /// from the number; set both together or they can disagree.
    /// </summary>
    [Binding("StaminaLabel")] 
    public string StaminaLabel
    {
        get { return _privateStaminaLabelProperty.GetValue(); }
        set { _privateStaminaLabelProperty.SetValue(value); }
    }
    
    /// <summary>
    /// Vector3 is a struct, so the getter returns a copy: writing StaminaPos.x does not compile,
    /// and the whole vector must be assigned to change it. The same holds for SelectSize and
    /// LevelColor.
    /// </summary>
    [Binding("StaminaPos")] 
    public Vector3 StaminaPos
    {
        get { return _privateStaminaPosProperty.GetValue(); }
        set { _privateStaminaPosProperty.SetValue(value); }
    }
    
    [Binding("BottomIcon")] 
    public string BottomIcon
    {
        get { return _privateBottomIconProperty.GetValue(); }
        set { _privateBottomIconProperty.SetValue(value); }
    }
    
    /// <summary>
    /// Currency is text while Price and UpgradeGold are ints. Nothing here links a price to its
    /// currency, so the caller must keep them consistent.
    /// </summary>
    [Binding("Currency")] 
    public string Currency
    {
        get { return _privateCurrencyProperty.GetValue(); }
        set { _privateCurrencyProperty.SetValue(value); }
    }
    
    [Binding("Price")] 
    public int Price
    {
        get { return _privatePriceProperty.GetValue(); }
        set { _privatePriceProperty.SetValue(value); }
    }
    
    [Binding("IsEquiped")] 
    public bool IsEquiped
    {
        get { return _privateIsEquipedProperty.GetValue(); }
        set { _privateIsEquipedProperty.SetValue(value); }
    }
    
    [Binding("NeedAnimation")] 
    public bool NeedAnimation
    {
        get { return _privateNeedAnimationProperty.GetValue(); }
        set { _privateNeedAnimationProperty.SetValue(value); }
    }
    
    /// <summary>
    /// UpgradeProgress and ProgressLabel are independent values, like Stamina and its label. For
    /// example, setting 0.5 leaves the label as it was until the label is assigned too.
    /// </summary>
    [Binding("UpgradeProgress")] 
    public float UpgradeProgress
    {
        get { return _privateUpgradeProgressProperty.GetValue(); }
        set { _privateUpgradeProgressProperty.SetValue(value); }
    }
    
    [Binding("ProgressLabel")] 
    public string ProgressLabel
    {
        get { return _privateProgressLabelProperty.GetValue(); }
        set { _privateProgressLabelProperty.SetValue(value); }
    }
    
    [Binding("UpgradeGold")] 
    public int UpgradeGold
    {
        get { return _privateUpgradeGoldProperty.GetValue(); }
        set { _privateUpgradeGoldProperty.SetValue(value); }
    }
    
    [Binding("HideAll")] 
    public bool HideAll
    {
        get { return _privateHideAllProperty.GetValue(); }
        set { _privateHideAllProperty.SetValue(value); }
    }
    
    /// <summary>
    /// Selected and SelectSize are separate. Toggling Selected does not change SelectSize, which
    /// keeps its last assigned value unless it is set as well.
    /// </summary>
    [Binding("Selected")] 
    public bool Selected
    {
        get { return _privateSelectedProperty.GetValue(); }
        set { _privateSelectedProperty.SetValue(value); }
    }
    
    [Binding("SelectSize")] 
    public Vector3 SelectSize
    {
        get { return _privateSelectSizeProperty.GetValue(); }
        set { _privateSelectSizeProperty.SetValue(value); }
    }
    
    /// <summary>
    /// Sibling is just a stored int; whatever the view does with it happens in the binding, not
    /// here.
    /// </summary>
    [Binding("Sibling")] 
    public int Sibling
    {
        get { return _privateSiblingProperty.GetValue(); }
        set { _privateSiblingProperty.SetValue(value); }
    }
    
    /// <summary>
    /// IsNeedMark, MarkText and MarkIcon are stored independently. Clearing IsNeedMark leaves the
    /// old text and icon in place for the next time it is turned on.
    /// </summary>
    [Binding("IsNeedMark")] 
    public bool IsNeedMark
    {
        get { return _privateIsNeedMarkProperty.GetValue(); }
        set { _privateIsNeedMarkProperty.SetValue(value); }
    }
    
    [Binding("MarkText")] 
    public string MarkText
    {
        get { return _privateMarkTextProperty.GetValue(); }
        set { _privateMarkTextProperty.SetValue(value); }
    }
    
    [Binding("MarkIcon")] 
    public string MarkIcon
    {
        get { return _privateMarkIconProperty.GetValue(); }
        set { _privateMarkIconProperty.SetValue(value); }
    }
    
    [Binding("HandleIcon")] 
    public string HandleIcon
    {
        get { return _privateHandleIconProperty.GetValue(); }
        set { _privateHandleIconProperty.SetValue(value); }
    }
    
    [Binding("FillIcon")] 
    public string FillIcon
    {
        get { return _privateFillIconProperty.GetValue(); }
        set { _privateFillIconProperty.SetValue(value); }
    }
    
    [Binding("LevelColor")] 
    public Color LevelColor
    {
        get { return _privateLevelColorProperty.GetValue(); }
        set { _privateLevelColorProperty.SetValue(value); }
    }
    #endregion
    #region
    /// <summary>
    /// index and tankId are plain public fields, not bound properties, so assigning them changes
    /// nothing in the view. They are lowercase here, unlike TankId on GarageSubassemblyModel.
    /// </summary>
    public int index;
    public int tankId;

    #endregion

}
//GENERATED END
