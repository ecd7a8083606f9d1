/*
 * Settings tab for two states: not signed in to the platform's social service, or signed in while
 * the profile has no social user id. OnBringIn fills bound text from LanguageManager keys built
 * from the platform name. OnTapLogin follows the same split: it either authenticates, or asks for
 * confirmation before sending a BindingAccount request. While the page is enabled, it listens for
 * BindingSuccess and then moves to the choose-device tab.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UIBinding;

public class Settings_NoAuthedOrBindingPage : AbstractPage
{
    private readonly Property<string> _privateLinkSameSystemTitleProperty = new Property<string>();
    private readonly Property<string> _privateLinkSameSystemMsgProperty = new Property<string>();
    private readonly Property<string> _privateDataBindingWarningProperty = new Property<string>();
    private readonly Property<string> _privateButtonTextProperty = new Property<string>();
    private readonly BoolProperty _privateButtonVisibleProperty = new BoolProperty();

    public Settings_NoAuthedOrBindingPage() : base()
    {
    }

    public string LinkSameSystemTitle
    {
        get
        {
            return _privateLinkSameSystemTitleProperty.GetValue();
        }
        set
        {
            _privateLinkSameSystemTitleProperty.SetValue(value);
        }
    }

    public string LinkSameSystemMsg
    {
        get
        {
            return _privateLinkSameSystemMsgProperty.GetValue();
        }
        set
        {
            _privateLinkSameSystemMsgProperty.SetValue(value);
        }
    }

    public string DataBindingWarning
    {
        get
        {
            return _privateDataBindingWarningProperty.GetValue();
        }
        set
        {
            _privateDataBindingWarningProperty.SetValue(value);
        }
    }

    public string ButtonText
    {
        get
        {
            return _privateButtonTextProperty.GetValue();
        }
        set
        {
            _privateButtonTextProperty.SetValue(value);
        }
    }

    public bool ButtonVisible
    {
        get
        {
            return _privateButtonVisibleProperty.GetValue();
        }
        set
        {
            _privateButtonVisibleProperty.SetValue(value);
        }
    }

    public override void OnCreate()
    {
    }

    /// <summary>
    /// The subscription follows the enabled state, so BindingSuccess navigation fires only while
    /// the page is active; OnDisable removes the same delegate.
    /// </summary>
    void OnEnable()
    {
        Messenger.AddListener("BindingSuccess", BindingSuccess);
    }

    void OnDisable()
    {
        Messenger.RemoveListener("BindingSuccess", BindingSuccess);
    }

    public override void OnBringIn()
    {
        PopPage_SettingsPage popPage = (PopPage_SettingsPage)ParentPage;
        popPage.StandardModel.ReturnVisible = true;

        Platform platform = GameConfig.Platform;

        // The warning is cleared first so it only shows in the unbound branch. When signed in and
        // bound, nothing else is reset, so the title, message and button keep their earlier
        // values.
        DataBindingWarning = string.Empty;
        if (!Singleton<SocialManager>.Inst.Authed())
        {
            // Keys join the platform enum name into the text, so Platform.iOS gives
            // NotLoginiOSTitle.
            LinkSameSystemTitle = LanguageManager.GetValue("NotLogin" + platform + "Title");
            LinkSameSystemMsg = LanguageManager.GetValue("NotLogin" + platform + "Msg");
            ButtonVisible = true;

            // Only iOS gets the LoginGameCenter label; every other platform uses the Login key.
            ButtonText = LanguageManager.GetValue(platform == Platform.iOS ? "LoginGameCenter" : "Login");
        }
        else
        {
            if (string.IsNullOrEmpty(UserProfile.Inst.SocialUserId))
            {
                ButtonVisible = false;
                LinkSameSystemTitle = LanguageManager.GetValue("NotBinding" + platform + "Title");
                LinkSameSystemMsg = LanguageManager.GetValue("NotBinding" + platform + "Msg");
                DataBindingWarning = LanguageManager.GetValue("DataBindingWarning");
            }
        }
    }

    /// <summary>
    /// Sends Settings_SettingPage as the ReturnPage parameter to the choose-device tab.
    /// </summary>
    void BindingSuccess()
    {
        ParentPage.ShowTabPage("Settings_ChooseDevicePage", PageParam.Hash("ReturnPage", "Settings_SettingPage"));
    }

    public void OnTapLogin()
    {
        // When already signed in with a stored social user id, neither branch runs and the tap
        // does nothing.
        if (!Singleton<SocialManager>.Inst.Authed())
        {
            // On success, the callback's result is taken as the social user id.
            Singleton<SocialManager>.Inst.Authenticate((success, result) =>
            {
                if (success)
                {
                    string socialUserId = result;
                    // An id that differs from the profile's goes to the server as CheckAccount; a
                    // matching id skips the check and goes straight to the choose-device tab, as
                    // BindingSuccess does.
                    if (socialUserId != UserProfile.Inst.SocialUserId)
                        MonoSingleton<Server>.Inst.HandRequest("CheckAccount", socialUserId);
                    else
                        ParentPage.ShowTabPage("Settings_ChooseDevicePage", PageParam.Hash("ReturnPage", "Settings_SettingPage"));
                }
                else
                    DialogPage.Show("Error", "LoginFailed", "Ok", null, true);
            });
        }
        else if (string.IsNullOrEmpty(UserProfile.Inst.SocialUserId))
        {
            Platform platform = GameConfig.Platform;
            // Cancel logs out of the social service. Ok sends the current social user id as
            // BindingAccount.
            DialogPage.Show("BindingAccount", LanguageManager.GetValue("Binding" + platform + "Confirm"),
                            "Cancel", () =>
                            {
                                Singleton<SocialManager>.Inst.Logout();
                            },
                            "Ok", () =>
                            {
                                // Authentication is checked again when Ok is pressed; if the
                                // session is gone by then, Ok does nothing.
                                if (Singleton<SocialManager>.Inst.Authed())
                                {
                                    MonoSingleton<Server>.Inst.HandRequest("BindingAccount", Singleton<SocialManager>.Inst.GetUserId());
                                }
                            });
        }
    }
}
