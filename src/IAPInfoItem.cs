/*
 * Base bindable item for purchase-info rows, holding the name, icon sprite name, amount,
 * interactable and active flags and icon scale that BoxInfoItem.SetUp writes. Each public property
 * stores nothing itself and forwards to a public readonly binding object, so the backing objects
 * can be reached directly but the fields cannot be reassigned.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UIBinding;

[Serializable()]
public class IAPInfoItem : UIBinding.ItemContext
{
    public readonly UIBinding.Property<string> _privateNameProperty = new UIBinding.Property<string>();

    [SerializeField()]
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

    public readonly UIBinding.Property<string> _privateIconProperty = new UIBinding.Property<string>();

    [SerializeField()]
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

    public readonly UIBinding.IntProperty _privateAmountProperty = new UIBinding.IntProperty();

    [SerializeField()]
    public int Amount
    {
        get
        {
            return this._privateAmountProperty.GetValue();
        }
        set
        {
            this._privateAmountProperty.SetValue(value);
        }
    }

    /// <summary>
    /// BoxInfoItem.SetUp sets this false for currency rows and true for chest rows.
    /// </summary>
    public readonly UIBinding.BoolProperty _privateInteractableProperty = new UIBinding.BoolProperty();

    [SerializeField()]
    public bool Interactable
    {
        get
        {
            return this._privateInteractableProperty.GetValue();
        }
        set
        {
            this._privateInteractableProperty.SetValue(value);
        }
    }

    public readonly UIBinding.BoolProperty _privateActiveProperty = new UIBinding.BoolProperty();

    [SerializeField()]
    public bool Active
    {
        get
        {
            return this._privateActiveProperty.GetValue();
        }
        set
        {
            this._privateActiveProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Scale applied to the icon; BoxInfoItem sets 0.75 for currencies and 1.2 for chests.
    /// </summary>
    public readonly UIBinding.FloatProperty _privateIconScaleProperty = new UIBinding.FloatProperty();

    [SerializeField()]
    public float IconScale
    {
        get
        {
            return this._privateIconScaleProperty.GetValue();
        }
        set
        {
            this._privateIconScaleProperty.SetValue(value);
        }
    }

}
