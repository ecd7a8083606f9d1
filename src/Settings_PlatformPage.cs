/*
 * Settings tab offering two link paths. ClickSameSystem opens the same-system tab with this page
 * as ReturnPage. ClickOtherSystem uses the social sign-in, the stored profile id and the Linked
 * flag to pick a wrong-account tab, an already-linked dialog, or the security-code tab.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UIBinding;

public class Settings_PlatformPage : AbstractPage
{
    private readonly Property<string> _privateLinkSameSystemProperty = new Property<string>();

    public Settings_PlatformPage()
    {
    }

	public override void OnCreate()
	{
	}

    public string LinkSameSystem
    {
        get
        {
            return _privateLinkSameSystemProperty.GetValue();
        }
        set
        {
            _privateLinkSameSystemProperty.SetValue(value);
        }
    }

    public override void OnBringIn()
    {
        PopPage_SettingsPage popPage = (PopPage_SettingsPage)ParentPage;
        popPage.StandardModel.ReturnVisible = true;

        // This key is fixed and does not depend on GameConfig.Platform.
        LinkSameSystem = LanguageManager.GetValue("LinkAndroidDevice");
    }

    public void ClickSameSystem()
    {
        ParentPage.ShowTabPage("Settings_SameSystemPage", PageParam.Hash("ReturnPage", PageName));
    }

    public void ClickOtherSystem()
    {
        // Wrong-account needs all three: signed in, a non-empty stored id, and a mismatch. Signed
        // out or unbound falls through to the Linked check.
        if (Singleton<SocialManager>.Inst.Authed() &&
            !string.IsNullOrEmpty(UserProfile.Inst.SocialUserId) &&
            UserProfile.Inst.SocialUserId != Singleton<SocialManager>.Inst.GetUserId())
        {
            ParentPage.ShowTabPage("Settings_WrongAccountPage", PageParam.Hash("ReturnPage", PageName));
        }
        else if (UserProfile.Inst.Linked == 1)
        {
            DialogPage.Show("AlreadyLinkedTitle", "AlreadyLinkedMsg", "Ok", null);
        }
        else
            ParentPage.ShowTabPage("Settings_SecurityCodePage");
    }
}
