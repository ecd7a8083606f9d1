/*
 * Holds the display state of one avatar entry for a bound UI item. Each public property reads and
 * writes through its own private UIBinding property object, calling GetValue and SetValue rather
 * than storing the value in a field.
 */
using UnityEngine;
using UnityEngine.UI;

public class AvatarModel : UIBinding.ItemContext
{
    /// <summary>
    /// The property objects are readonly and created with the model, so each backing object lasts
    /// as long as the model and only its stored value changes.
    /// </summary>
    private readonly UIBinding.BoolProperty _privateHideAllProperty = new UIBinding.BoolProperty();
    public bool HideAll
    {
        get
        {
            return this._privateHideAllProperty.GetValue();
        }
        set
        {
            this._privateHideAllProperty.SetValue(value);
        }
    }
    private readonly UIBinding.Property<string> _privateIconProperty = new UIBinding.Property<string>();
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
    private readonly UIBinding.BoolProperty _privateEquipedProperty = new UIBinding.BoolProperty();
    public bool Equiped
    {
        get
        {
            return this._privateEquipedProperty.GetValue();
        }
        set
        {
            this._privateEquipedProperty.SetValue(value);
        }
    }
    private readonly UIBinding.BoolProperty _privateHighlightProperty = new UIBinding.BoolProperty();
    public bool Highlight
    {
        get
        {
            return this._privateHighlightProperty.GetValue();
        }
        set
        {
            this._privateHighlightProperty.SetValue(value);
        }
    }

    private readonly UIBinding.Property<string> _privateBottomIconProperty = new UIBinding.Property<string>();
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

    /// <summary>
    /// Id and type are plain public fields, so changing them does not go through any UIBinding
    /// property.
    /// </summary>
    public string Id;

    public AvatarType type;
}
