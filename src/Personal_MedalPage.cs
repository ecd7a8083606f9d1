/*
 * When brought in, reads a SeasonProfile stored in the page param under "seasonProfile" and shows
 * its legendary medal count through a bindable int property. Dismissing removes that entry, and
 * tapping info opens a pop page with a localized title and text.
 */
using UIBinding;
using UnityEngine;

public class Personal_MedalPage : AbstractPage
{
    private IntProperty _privateLegendMedalProperty = new IntProperty();
    private SeasonProfile pro;

    public int LegendMedal
    {
        get
        {
            return this._privateLegendMedalProperty.GetValue();
        }
        set
        {
            this._privateLegendMedalProperty.SetValue(value);
        }
    }

    public override void OnBringIn()
    {
        // A missing or null profile returns early and leaves LegendMedal at its previous value.
        if (!this.Param.ContainsKey("seasonProfile"))
            return;
        this.pro = (SeasonProfile)this.Param["seasonProfile"];
        if (this.pro == null)
            return;
        this.LegendMedal = this.pro.LegendaryMedal;
    }

    public override void OnCreate()
    {
    }

    public override void OnDismiss()
    {
        // Removing the entry keeps a later showing without a profile from reusing this one.
        if (this.Param.ContainsKey("seasonProfile"))
            this.Param.Remove("seasonProfile");
        base.OnDismiss();
    }

    public void OnTapInfo()
    {
        string str1 = LanguageManager.GetValue("LegendMedal");
        string str2 = LanguageManager.GetValue("LegendMedalTip");
        PageMgr.ShowPopPage("PopPage_LegendInfo", PageParam.Hash(new object[4]
        {
            (object) "title",
            (object) str1,
            (object) "content",
            (object) str2
        }));
    }
}
