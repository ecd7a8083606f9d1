/// <summary>
/// Shows a wrong-account error whose message depends on the running platform. Each OnBringIn loads
/// a fixed localized title, builds the message key from GameConfig.Platform, and binds both strings
/// to the UI.
/// </summary>
public class Settings_WrongAccountPage : AbstractPage
{
    private readonly UIBinding.Property<string> _privateWrongAccountErrorTitleProperty;
    private readonly UIBinding.Property<string> _privateWrongAccountErrorMsgProperty;

    public Settings_WrongAccountPage()
    {
      this._privateWrongAccountErrorTitleProperty = new UIBinding.Property<string>();
      this._privateWrongAccountErrorMsgProperty = new UIBinding.Property<string>();
    }

    public string WrongAccountErrorTitle
    {
      get
      {
        return this._privateWrongAccountErrorTitleProperty.GetValue();
      }
      set
      {
        this._privateWrongAccountErrorTitleProperty.SetValue(value);
      }
    }

    public string WrongAccountErrorMsg
    {
      get
      {
        return this._privateWrongAccountErrorMsgProperty.GetValue();
      }
      set
      {
        this._privateWrongAccountErrorMsgProperty.SetValue(value);
      }
    }

    public override void OnCreate()
    {
    }

    public override void OnBringIn()
    {
      Platform platform = GameConfig.Platform;
      this.WrongAccountErrorTitle = LanguageManager.GetValue("WrongAccountTitle");
      // Concatenating the enum gives its member name, so Platform.Android produces the key
      // "WrongAccountAndroidMsg". Each platform value needs a matching localized entry.
      this.WrongAccountErrorMsg = LanguageManager.GetValue("WrongAccount" + (object) platform + "Msg");
    }
}
