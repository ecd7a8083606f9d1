/// <summary>
/// Fills the settings tab's model. OnCreate shows the device option only on the AppleStore and
/// Android platforms. Each OnBringIn hides the parent settings popup's return control and copies
/// the stored music, sound and current language name into the model.
/// </summary>
public class Settings_SettingPage : AbstractPage<Settings_SettingPageModel>
{
    public override void OnCreate()
    {
      if (GameConfig.Platform == Platform.AppleStore || GameConfig.Platform == Platform.Android)
        this.StandardModel.DeviceVisible = true;
      else
        this.StandardModel.DeviceVisible = false;
    }

    public override void OnBringIn()
    {
      (this.ParentPage as PopPage_SettingsPage).StandardModel.ReturnVisible = false;
      this.StandardModel.MusicOn = ProfileMgr.LocalSettings.MusicOn;
      this.StandardModel.SoundOn = ProfileMgr.LocalSettings.SoundOn;
      this.StandardModel.Language = LanguageManager.SupportedLanguages[MonoSingleton<LanguageManager>.Inst.CurrentLanguage];
    }
}
