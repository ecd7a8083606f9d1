/*
 * A generic popup whose title and return-button visibility come from Param: "TeamProfile" sets the
 * title to the "Team_Title" text and "ReturnVisible" sets the flag. Both close actions hide the
 * page, and OnDismiss removes the two keys.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using XLua;
using UIBinding;

public class PopPage : AbstractPage
{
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

    readonly UIBinding.Property<string> _privateTitleProperty = new UIBinding.Property<string>{};

    public void OnTapClose ()
    {
        Hide();
    }

    public bool ReturnVisible
    {
        get
        {
            return this._privateReturnVisibleProperty.GetValue();
        }
        set
        {
            this._privateReturnVisibleProperty.SetValue(value);
        }
    }

    readonly UIBinding.BoolProperty _privateReturnVisibleProperty = new UIBinding.BoolProperty{};

    public void ClickReturn ()
    {
        Hide();
    }

    public override void OnCreate ()
    {
    }

    public override void OnBringIn ()
    {
        // Only the presence of "TeamProfile" matters; its value is never read, and without it
        // Title keeps whatever it held.
        if (Param.ContainsKey("TeamProfile"))
        {
            Title = LanguageManager.GetValue("Team_Title");
        }
        if (Param.ContainsKey("ReturnVisible"))
        {
            // The stored value must be a bool, since it is cast directly.
            ReturnVisible = (bool)Param["ReturnVisible"];
        }
    }

    public override void OnDismiss ()
    {
        base.OnDismiss();
        if (Param.ContainsKey("TeamProfile"))
        {
            Param.Remove("TeamProfile");
        }
        if (Param.ContainsKey("ReturnVisible"))
        {
            Param.Remove("ReturnVisible");
        }
    }
}
