/*
 * Settings tab with an empty model type and no setup of its own; bringing it in only clears the
 * parent settings popup's ReturnVisible flag.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UIBinding;

public class Settings_NewsPageModel : AbstractMode
{
    public Settings_NewsPageModel(AbstractPage page) : base(page)
    {
    }
}

public class Settings_NewsPage : AbstractPage
{
    public Settings_NewsPage()
    {
    }

	public override void OnCreate()
	{
	}

    public override void OnBringIn()
    {
        PopPage_SettingsPage popPage = (PopPage_SettingsPage)ParentPage;
        popPage.StandardModel.ReturnVisible = false;
    }
}
