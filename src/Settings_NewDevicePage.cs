/*
 * Page that takes a code in an input field, enables RelatedBtn only when the text length equals
 * the field's character limit, and on tap switches the parent to the settings tab and sends the
 * text in a LinkToOtherDevice server request.
 */
using UnityEngine.Events;
using UnityEngine.UI;
using UIBinding;

public class Settings_NewDevicePage : AbstractPage
{
    public InputField inputField;
    private readonly BoolProperty _privateRelatedBtnProperty = new BoolProperty();

    public Settings_NewDevicePage()
    {
    }

	public void OnTapRelated()
	{
        ParentPage.ShowTabPage("Settings_SettingPage");
        MonoSingleton<Server>.Inst.HandRequest("LinkToOtherDevice", inputField.text);
	}

    public bool RelatedBtn
    {
        get
        {
            return _privateRelatedBtnProperty.GetValue();
        }
        set
        {
            _privateRelatedBtnProperty.SetValue(value);
        }
    }

    public override void OnCreate()
    {
        inputField.onValueChanged.AddListener((str) =>
        {
            // Exact-length match: with a limit of 12, an 11-character entry keeps the button off.
            if (str.Length == inputField.characterLimit)
                RelatedBtn = true;
            else
                RelatedBtn = false;
        });
    }

    public override void OnBringIn()
    {
        PopPage_SettingsPage popPage = (PopPage_SettingsPage)ParentPage;
        popPage.StandardModel.ReturnVisible = true;
        // Each visit starts with an empty field and the button off.
        inputField.text = string.Empty;
        RelatedBtn = false;
    }
}
