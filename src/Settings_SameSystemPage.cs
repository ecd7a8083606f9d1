/*
 * Settings tab that, each time it is brought in, fills its bound title and message from
 * LanguageManager keys built around the platform name, and returns to the settings tab when Ok is
 * tapped.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UIBinding;

public class Settings_SameSystemPage : AbstractPage
{
    private readonly Property<string> _privateLinkPlayDeviceProperty = new Property<string>();
    private readonly Property<string> _privateLinkSameSystemTitleProperty = new Property<string>();
    private readonly Property<string> _privateLinkSameSystemMsgProperty = new Property<string>();

    public Settings_SameSystemPage() : base()
    {
    }

    public void OnTapOk()
    {
        // Goes to Settings_SettingPage whatever ReturnPage parameter this tab was opened with.
        ParentPage.ShowTabPage("Settings_SettingPage");
    }

    public string LinkPlayDevice
    {
        get
        {
            return _privateLinkPlayDeviceProperty.GetValue();
        }
        set
        {
            _privateLinkPlayDeviceProperty.SetValue(value);
        }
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

    public override void OnCreate()
    {
    }

    public override void OnBringIn()
    {
        // Unlike the sibling pages, this one leaves the parent's ReturnVisible flag untouched.
        Platform platform = GameConfig.Platform;
        // On Platform.iOS the keys become LinkiOSDeviceTitle and LinkiOSDeviceMsg.
        LinkSameSystemTitle = LanguageManager.GetValue("Link" + platform + "DeviceTitle");
        LinkSameSystemMsg = LanguageManager.GetValue("Link" + platform + "DeviceMsg");
    }
}
