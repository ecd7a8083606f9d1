/*
 * A settings pop-up built from tab pages. The model holds the bound title, the active tab index
 * and the return-button visibility, and it turns tab and return clicks into ShowTabPage calls. The
 * page owns the tab page names and opens tab 1 each time it is brought in.
 */
using System.Collections.Generic;
using UIBinding;

public class PopPage_SettingsPageModel : AbstractMode
{
    private readonly UIBinding.Property<string> _privateTitleProperty = new UIBinding.Property<string>();

    private readonly UIBinding.IntProperty _privateActiveIndexProperty = new UIBinding.IntProperty();

    private readonly UIBinding.BoolProperty _privateReturnVisibleProperty = new UIBinding.BoolProperty();

    public PopPage_SettingsPageModel(AbstractPage page) : base(page)
    {
    }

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

    public int ActiveIndex
    {
        get
        {
            return this._privateActiveIndexProperty.GetValue();
        }
        set
        {
            this._privateActiveIndexProperty.SetValue(value);
        }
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

    /// <summary>
    /// Hides the return button and, when a tab page is shown, switches to that tab's ReturnPage.
    /// </summary>
    public void ClickReturn()
    {
        this.ReturnVisible = false;
        if (this.Page.CurrentShownTabPage != null)
            this.Page.ShowTabPage(this.Page.CurrentShownTabPage.ReturnPage, null);
    }

    /// <summary>
    /// param[0] is the tab index and is used both as ActiveIndex and as the TabPageNames lookup; a
    /// null or empty array is ignored.
    /// </summary>
    public void ClickTab(object[] param)
    {
        if (param != null && param.Length > 0)
        {
            this.ActiveIndex = (int)param[0];
            this.Page.ShowTabPage(((PopPage_SettingsPage)Page).TabPageNames[ActiveIndex], null);
        }
    }
}

public class PopPage_SettingsPage : AbstractPage<PopPage_SettingsPageModel>
{
    /// <summary>
    /// Index 0 is an empty name, so tab indices 1 to 3 match the three named pages.
    /// </summary>
    public readonly List<string> TabPageNames;

    public PopPage_SettingsPage()
    {
        this.TabPageNames = new List<string>()
        {
            string.Empty,
            "Settings_SettingPage",
            "Settings_NewsPage",
            "Settings_MorePage"
        };
    }

    public override void OnCreate()
    {
        this.StandardModel.Title = LanguageManager.GetValue("Setting_Title");
    }

    /// <summary>
    /// Always resets to index 1, "Settings_SettingPage", whichever tab was active before.
    /// </summary>
    public override void OnBringIn()
    {
        this.StandardModel.ActiveIndex = 1;
        this.ShowTabPage(this.TabPageNames[this.StandardModel.ActiveIndex], null);
    }
}
