/*
 * Info page for the sign-in activity. Each bring-in sets its time text for SignReward and its
 * description from the DailyLogin key, and the go button leads to the seven-day sign-in popup.
 */
using UIBinding;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Activity_Sign : AbstractPage
{
    readonly Property<string> _privateTimeProperty = new Property<string>();
    readonly Property<string> _privateDesProperty = new Property<string>();

    public string Time
    {
        get
        {
            return this._privateTimeProperty.GetValue();
        }
        set
        {
            this._privateTimeProperty.SetValue(value);
        }
    }

    public string Des
    {
        get
        {
            return this._privateDesProperty.GetValue();
        }
        set
        {
            this._privateDesProperty.SetValue(value);
        }
    }
    #region RegisterPageStateEvents
    public override void OnBringIn()
    {
        Time = MonoSingleton<ActivityManager>.Inst.GetActivityTime(ActivityType.SignReward);
        Des = LocalizeUtils.GetActivityDes("DailyLogin");
    }
    #endregion
    #region RegisterPageLifecircleEvents
    public override void OnCreate()
    {
    }
    #endregion

    /// <summary>
    /// Shows PopPage_SevenDaySignIn with no argument and then hides PopPage_Daily, as the register
    /// page does.
    /// </summary>
    public void OnTapGo()
    {
        PageMgr.ShowPopPage("PopPage_SevenDaySignIn", null);
        PageMgr.Hide("PopPage_Daily");
    }
}
