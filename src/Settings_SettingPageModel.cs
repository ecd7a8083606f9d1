/*
 * Backs the settings tab with four bound properties for music, sound, language and device-option
 * visibility, which Settings_SettingPage fills in. The tap handlers either flip stored local
 * settings or open other pages. Music and sound taps change ProfileMgr.LocalSettings first and
 * then read the stored value back, so the display follows what was saved. Language and device taps
 * open sibling tabs on the parent page and pass this page's name as ReturnPage.
 */
using System;

public class Settings_SettingPageModel : AbstractMode
{
    private readonly UIBinding.BoolProperty _privateMusicOnProperty;
    private readonly UIBinding.BoolProperty _privateSoundOnProperty;
    private readonly UIBinding.Property<string> _privateLanguageProperty;
    private readonly UIBinding.BoolProperty _privateDeviceVisibleProperty;

    public Settings_SettingPageModel(AbstractPage page)
      : base(page)
    {
      this._privateMusicOnProperty = new UIBinding.BoolProperty();
      this._privateSoundOnProperty = new UIBinding.BoolProperty();
      this._privateLanguageProperty = new UIBinding.Property<string>();
      this._privateDeviceVisibleProperty = new UIBinding.BoolProperty();
    }

    public void OnTapTutorial()
    {
      // Only the OK button has a callback: it enters the tutorial battlefield and then logs the
      // analytics event. Cancel just closes the dialog.
      DialogPage.Show(LanguageManager.GetValue("Tutorial"), LanguageManager.GetValue("PlayTutorialMsg"), LanguageManager.GetValue("Cancel"), null, LanguageManager.GetValue("OK"), (Action) (() =>
      {
        BattleEntrance.EnterTutorialBattlefield();
        GameAnalysis.Event("点击教程");
      }), true, null);
    }

    public void OnTapDevice()
    {
      // The device tab opens only when the social manager is authenticated and a social user id is
      // stored; failing either check leads to the binding page instead.
      if (!Singleton<SocialManager>.Inst.Authed() || string.IsNullOrEmpty(UserProfile.Inst.SocialUserId))
        this.Page.ParentPage.ShowTabPage("Settings_NoAuthedOrBindingPage", PageParam.Hash((object) "ReturnPage", (object) this.Page.PageName));
      else
        this.Page.ParentPage.ShowTabPage("Settings_ChooseDevicePage", PageParam.Hash((object) "ReturnPage", (object) this.Page.PageName));
    }

    public void OnTapProducer()
    {
      PageMgr.ShowPopPage("PopPage_CreditPage");
    }

    public void OnTapChangeName()
    {
      PageMgr.ShowPopPage("PopPage_ChangeName");
      // The change-name popup opens first, and then the settings popup is looked up by name and
      // hidden if it exists. A failed lookup leaves it as is.
      PopPage_SettingsPage page = PageMgr.GetPage("PopPage_SettingsPage") as PopPage_SettingsPage;
      if (page == null)
        return;
      page.Hide();
    }

    public void OnTapLanguage()
    {
      this.Page.ParentPage.ShowTabPage("Settings_LanguagePage", PageParam.Hash((object) "ReturnPage", (object) this.Page.PageName));
    }

    public void OnTapMusic()
    {
      // Toggle the stored flag, then mirror it into the bound property so both stay equal.
      ProfileMgr.LocalSettings.MusicOn = !ProfileMgr.LocalSettings.MusicOn;
      this.MusicOn = ProfileMgr.LocalSettings.MusicOn;
    }

    public void OnTapSound()
    {
      ProfileMgr.LocalSettings.SoundOn = !ProfileMgr.LocalSettings.SoundOn;
      this.SoundOn = ProfileMgr.LocalSettings.SoundOn;
    }

    public void OnTapSwitchAccount()
    {
    }

    public bool MusicOn
    {
      get
      {
        return this._privateMusicOnProperty.GetValue();
      }
      set
      {
        this._privateMusicOnProperty.SetValue(value);
      }
    }

    public bool SoundOn
    {
      get
      {
        return this._privateSoundOnProperty.GetValue();
      }
      set
      {
        this._privateSoundOnProperty.SetValue(value);
      }
    }

    public string Language
    {
      get
      {
        return this._privateLanguageProperty.GetValue();
      }
      set
      {
        this._privateLanguageProperty.SetValue(value);
      }
    }

    public bool DeviceVisible
    {
      get
      {
        return this._privateDeviceVisibleProperty.GetValue();
      }
      set
      {
        this._privateDeviceVisibleProperty.SetValue(value);
      }
    }
}
