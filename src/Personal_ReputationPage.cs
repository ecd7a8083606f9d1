using UIBinding;
using UnityEngine;

/// <summary>
/// Shows a ReputationProfile's score, a battle tip and a countdown, all taken from the page param
/// "reputationProfile". Once brought in, it refreshes every second until dismissed. Dismissing
/// stops the timer and removes the param entry, and the info tap opens a localized pop page.
/// </summary>
public class Personal_ReputationPage : AbstractPage
{
    private IntProperty _privateScoreProperty = new IntProperty();
    private Property<string> _privateTipProperty = new Property<string>();
    private Property<string> _privateCountDownProperty = new Property<string>();
    private ReputationProfile pro;

    public int Score
    {
        get
        {
            return this._privateScoreProperty.GetValue();
        }
        set
        {
            this._privateScoreProperty.SetValue(value);
        }
    }

    public string Tip
    {
        get
        {
            return this._privateTipProperty.GetValue();
        }
        set
        {
            this._privateTipProperty.SetValue(value);
        }
    }

    public string CountDown
    {
        get
        {
            return this._privateCountDownProperty.GetValue();
        }
        set
        {
            this._privateCountDownProperty.SetValue(value);
        }
    }

    private void Refresh()
    {
        // Runs once a second. The tip is ReputationMsg1 formatted with the score when CanBattle is
        // true, otherwise ReputationMsg2.
        this.Score = this.pro.ReputationValue;
        this.Tip = !this.pro.CanBattle() ? LanguageManager.GetValue("ReputationMsg2") : LanguageManager.GetValue("ReputationMsg1", (object)this.Score);
        int reputationValue = this.pro.RefreshReputationValue();
        // A non-positive value from RefreshReputationValue, for example 0, empties the countdown;
        // a positive value is formatted with TimeFormatter and inserted into ReputationDeliverMsg.
        this.CountDown = reputationValue <= 0 ? string.Empty : LanguageManager.GetValue("ReputationDeliverMsg", (object)TimeFormatter.FormatTime(reputationValue, TimeFormatter.TimeUnitType.t1));
    }

    public override void OnBringIn()
    {
        if (!this.Param.ContainsKey("reputationProfile"))
            return;
        this.pro = (ReputationProfile)this.Param["reputationProfile"];
        if (this.pro == null)
            return;
        // Starts at once and repeats every second. InvokeRepeating finds Refresh by its name
        // string, so renaming that method stops the updates without a compile error.
        this.InvokeRepeating("Refresh", 0.0f, 1f);
    }

    public override void OnCreate()
    {
    }

    public override void OnDismiss()
    {
        base.OnDismiss();
        // Cancelling the repeat stops Refresh from reading the profile after the page closes.
        this.CancelInvoke("Refresh");
        if (!this.Param.ContainsKey("reputationProfile"))
            return;
        this.Param.Remove("reputationProfile");
    }

    public void OnTapInfo()
    {
        string str1 = LanguageManager.GetValue("ReputationScore");
        string str2 = LanguageManager.GetValue("ReputationScoreTip");
        PageMgr.ShowPopPage("PopPage_LongInfo", PageParam.Hash(new object[4]
        {
            (object) "title",
            (object) str1,
            (object) "content",
            (object) str2
        }));
    }
}
