/*
 * Holds the display state of one painting entry as a list item. It has twelve values, and each is
 * kept in a UIBinding property object behind a public property whose getter and setter only
 * forward to GetValue and SetValue. Nothing here computes, checks or links values, so whoever
 * fills the item must set each field it needs.
 */
using UIBinding;
using UnityEngine;

/// <summary>
/// Derives from ItemContext, the same base type as the EquipItem rows that Refit_EquipPage keeps in
/// a Collection.
/// </summary>
public class PaintingModel : ItemContext
{
    //绑定字段
    private readonly IntProperty _privateIDProperty = new IntProperty();
    /// <summary>
    /// The readonly fields are created once per instance. Setters replace only the stored value and
    /// never the property object, so anything holding one of these objects keeps the same instance
    /// for the item's whole life.
    /// </summary>
    private readonly Property<string> _privateIconProperty = new Property<string>();
    private readonly IntProperty _privateStateIdProperty = new IntProperty();
    private readonly BoolProperty _privateIsEquipedProperty = new BoolProperty();
    private readonly BoolProperty _privateSelectedProperty = new BoolProperty();
    /// <summary>
    /// SelectSize is the one Vector3 value and has its own Vector3Property type; the rest are ints,
    /// bools and strings.
    /// </summary>
    private readonly Vector3Property _privateSelectSizeProperty = new Vector3Property();
    /// <summary>
    /// CountDown is stored as finished text, not as a time value, so any formatting of the
    /// remaining time happens before it is set.
    /// </summary>
    private readonly Property<string> _privateCountDownProperty = new Property<string>();
    private readonly Property<string> _privateCostIconProperty = new Property<string>();
    private readonly IntProperty _privateCostValueProperty = new IntProperty();
    private readonly BoolProperty _privateTimedMissProperty = new BoolProperty();
    private readonly Property<string> _privateTimedNameProperty = new Property<string>();
    private readonly BoolProperty _privateIsNeedMarkProperty = new BoolProperty();

    //绑定属性
    public int ID
    {
        // Getters keep no local copy; every read calls GetValue on the property object.
        get
        {
            return _privateIDProperty.GetValue();
        }
        set
        {
            // The value is passed through unchanged with no range check, so a zero or negative ID
            // is stored as given.
            _privateIDProperty.SetValue(value);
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
    public int StateId
    {
        get
        {
            return _privateStateIdProperty.GetValue();
        }
        set
        {
            _privateStateIdProperty.SetValue(value);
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
    public bool Selected
    {
        get
        {
            return _privateSelectedProperty.GetValue();
        }
        set
        {
            _privateSelectedProperty.SetValue(value);
        }
    }
    public Vector3 SelectSize
    {
        get
        {
            return _privateSelectSizeProperty.GetValue();
        }
        set
        {
            _privateSelectSizeProperty.SetValue(value);
        }
    }
    public string CountDown
    {
        get
        {
            return _privateCountDownProperty.GetValue();
        }
        set
        {
            _privateCountDownProperty.SetValue(value);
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
            // CostValue has no lower bound here; a negative cost would be stored as is.
            _privateCostValueProperty.SetValue(value);
        }
    }
    public bool TimedMiss
    {
        get
        {
            return _privateTimedMissProperty.GetValue();
        }
        set
        {
            _privateTimedMissProperty.SetValue(value);
        }
    }
    public string TimedName
    {
        get
        {
            return _privateTimedNameProperty.GetValue();
        }
        set
        {
            _privateTimedNameProperty.SetValue(value);
        }
    }
    public bool IsNeedMark
    {
        get
        {
            return _privateIsNeedMarkProperty.GetValue();
        }
        set
        {
            _privateIsNeedMarkProperty.SetValue(value);
        }
    }
}
