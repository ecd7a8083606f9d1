/*
 * Shows the VIP description popup, with a title from the language table and a remaining-time label
 * refreshed once per second. The popup closes itself when no VIP time is left.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class PopPage_VipDes : AbstractPage
{
    private readonly UIBinding.Property<string> _privateTitleProperty = new UIBinding.Property<string>();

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

    private readonly UIBinding.Property<string> _privateVipTimeProperty = new UIBinding.Property<string>();

    public string VipTime
    {
        get
        {
            return this._privateVipTimeProperty.GetValue();
        }
        set
        {
            this._privateVipTimeProperty.SetValue(value);
        }
    }

    void RefreshTime()
    {
        // InvokeRepeating calls this with no delay, so the label fills as soon as the page opens.
        // Once the remaining time is zero or below, the page hides instead of updating the label.
        if (ProfileMgr.VipProfile.GetLeftTime() > 0)
        {
            VipTime = ProfileMgr.VipProfile.GetLeftTimeStr();
        }
        else
        {
            Hide();
        }
    }

    public override void OnBringIn()
    {
        InvokeRepeating("RefreshTime", 0f, 1f);
    }

    public override void OnCreate()
    {
        Title = LanguageManager.GetValue("Vip");
    }

    public override void OnDismiss()
    {
        // CancelInvoke with no argument stops the repeating refresh, so it does not keep polling
        // after the page is dismissed.
        CancelInvoke();
        base.OnDismiss();
    }

    public void OnTapClose()
    {
        Hide();
    }
}
