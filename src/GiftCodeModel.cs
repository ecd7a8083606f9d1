/*
 * Holds one reward row for the gift-code reward popup: a display name, an icon sprite name and a
 * count text, each kept in a private binding object that the public property only forwards to.
 * PopPage_GiftCodeReward fills these rows through UIBindingHelper.GetItem and writes the count
 * already formatted, such as "x5".
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UIBinding;

[Serializable()]
public class GiftCodeModel : UIBinding.ItemContext
{
    private readonly UIBinding.Property<string> _privateRwdNameProperty = new UIBinding.Property<string>();

    [SerializeField()]
    public string RwdName
    {
        get
        {
            return this._privateRwdNameProperty.GetValue();
        }
        set
        {
            this._privateRwdNameProperty.SetValue(value);
        }
    }

    private readonly UIBinding.Property<string> _privateRwdIconProperty = new UIBinding.Property<string>();

    [SerializeField()]
    public string RwdIcon
    {
        get
        {
            return this._privateRwdIconProperty.GetValue();
        }
        set
        {
            this._privateRwdIconProperty.SetValue(value);
        }
    }

    private readonly UIBinding.Property<string> _privateRwdCountProperty = new UIBinding.Property<string>();

    [SerializeField()]
    public string RwdCount
    {
        get
        {
            return this._privateRwdCountProperty.GetValue();
        }
        set
        {
            this._privateRwdCountProperty.SetValue(value);
        }
    }

}
