/*
 * Info page for the register-reward activity. Each bring-in sets its time text from
 * ActivityManager and its description from the RegisterReward key, and the go button switches to
 * the seven-day sign-in popup.
 */
using UIBinding;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Activity_Register : AbstractPage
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
        Time = MonoSingleton<ActivityManager>.Inst.GetActivityTime(ActivityType.RegisterReward);
        Des = LocalizeUtils.GetActivityDes("RegisterReward");
    }
    #endregion
    #region RegisterPageLifecircleEvents
    public override void OnCreate()
    {
    }
    #endregion

    /// <summary>
    /// Opens PopPage_SevenDaySignIn with no argument and then hides PopPage_Daily.
    /// </summary>
    public void OnTapGo()
    {
        PageMgr.ShowPopPage("PopPage_SevenDaySignIn", null);
        PageMgr.Hide("PopPage_Daily");
    }
}
