/*
 * Item model for a chest balance entry, holding an icon name, count text, a bottom label string
 * and a flag, each stored in a binding property. Each of these four has a public accessor for its
 * property object plus a plain wrapper that reads and writes through it.
 */
using UIBinding;
using UnityEngine;

public class ChestBalanceItemModel : ItemContext
{
    private Property<string> _privateIconProperty = new Property<string>();
    private Property<string> _privateNumProperty = new Property<string>();
    private Property<string> _privateBpBottomProperty = new Property<string>();
    private BoolProperty _privateIsBpProperty = new BoolProperty();

    public Property<string> IconProperty
    {
        get { return this._privateIconProperty; }
    }

    public string Icon
    {
        get
        {
            return this.IconProperty.GetValue();
        }
        set
        {
            this.IconProperty.SetValue(value);
        }
    }

    public Property<string> NumProperty
    {
        get { return this._privateNumProperty; }
    }

    public string Num
    {
        get
        {
            return this.NumProperty.GetValue();
        }
        set
        {
            this.NumProperty.SetValue(value);
        }
    }

    public Property<string> BpBottomProperty
    {
        get
        {
            return this._privateBpBottomProperty;
        }
    }

    public string BpBottom
    {
        get
        {
            return this.BpBottomProperty.GetValue();
        }
        set
        {
            this.BpBottomProperty.SetValue(value);
        }
    }

    public BoolProperty IsBpProperty
    {
        get { return this._privateIsBpProperty; }
    }

    public bool IsBp
    {
        get
        {
            return this.IsBpProperty.GetValue();
        }
        set
        {
            this.IsBpProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Unlike the other values, this Vector3Property is not exposed, so IconSize can only be read
    /// and written as a plain Vector3 through the wrapper below.
    /// </summary>
    private readonly Vector3Property _privateIconSizeProperty = new Vector3Property();

    public Vector3 IconSize
    {
        get { return _privateIconSizeProperty.GetValue(); }
        set { _privateIconSizeProperty.SetValue(value); }
    }
}
