/*
 * Settings tab that asks the server for a security code when brought in, then shows it with a live
 * countdown. The UpdateSecurityCode message, heard only while enabled, delivers the code and its
 * expiry time. A CountDown that repeats once per second compares that expiry with server time. On
 * reaching zero, it stops, shows an invalid-code dialog and hides the parent page.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UIBinding;

public class Settings_SecurityCodePage : AbstractPage
{
    private readonly Property<string> _privateSecurityCodeProperty = new Property<string>();
    private readonly Property<string> _privateEffectiveTimeStrProperty = new Property<string>();

    private int _leftTime;
    private double _effectiveTime = -1;
    private string _securityCode;

    public string SecurityCode
    {
        get
        {
            return _privateSecurityCodeProperty.GetValue();
        }
        set
        {
            _privateSecurityCodeProperty.SetValue(value);
        }
    }

    public string EffectiveTimeStr
    {
        get
        {
            return _privateEffectiveTimeStrProperty.GetValue();
        }
        set
        {
            _privateEffectiveTimeStrProperty.SetValue(value);
        }
    }

    void CountDown()
    {
        // Truncated to int: an expiry 90.7 seconds ahead of server time gives 90.
        _leftTime = (int)(_effectiveTime - MonoSingleton<TimeManager>.Inst.ServerTimestamp);
        EffectiveTimeStr = TimeFormatter.ConvertToTime(_leftTime);
        if (_leftTime <= 0)
        {
            // CancelInvoke stops every pending Invoke on this component, which ends the repeat.
            CancelInvoke();

            DialogPage.Show("SecurityCodeInvalid", "SecurityCodeInvalidMsg", "Ok", null);

            if (ParentPage != null)
                ParentPage.Hide();
        }
    }

    void UpdateSecurityCode(string securityCode, double time)
    {
        _securityCode = securityCode;
        // Needs at least 12 characters and shows only the first 12, as three groups: 123456789012
        // becomes 1234 5678 9012.
        SecurityCode = _securityCode.Substring(0, 4) + " " + _securityCode.Substring(4, 4) + " " + _securityCode.Substring(8, 4);
        _effectiveTime = time;
        // A zero delay runs the first tick at once, so the time label fills without waiting a
        // second.
        InvokeRepeating("CountDown", 0, 1);
    }

    protected void OnEnable()
    {
        Messenger<string, double>.AddListener("UpdateSecurityCode", UpdateSecurityCode);
    }

    protected void OnDisable()
    {
        Messenger<string, double>.RemoveListener("UpdateSecurityCode", UpdateSecurityCode);
        // Stopping here keeps the countdown from ticking while the page is disabled.
        CancelInvoke();
    }

	public override void OnCreate()
	{
	}

    public override void OnBringIn()
    {
        PopPage_SettingsPage popPage = (PopPage_SettingsPage)ParentPage;
        popPage.StandardModel.ReturnVisible = false;

        MonoSingleton<Server>.Inst.HandRequest("CreateSecurityCode");
    }

    public override void OnDismiss()
    {
        EffectiveTimeStr = string.Empty;
    }
}
