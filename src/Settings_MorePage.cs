/*
 * Settings page that, once awake, gives its view a model built around this page, and clears the
 * parent settings popup's ReturnVisible flag each time it is brought in.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UIBinding;

public class Settings_MorePage : AbstractPage
{
    private Settings_MorePageModel _model;

    public Settings_MorePage()
    {
    }

    protected override void Awake()
    {
        base.Awake();

        _model = new Settings_MorePageModel(this);
        View.SetContext(_model);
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
