/*
 * Fills a banner for the festival active at ActivityManager's current time, with a heading,
 * subheading, time text and icon name. Every value is derived from the config's tag, and Refresh
 * runs on each bring-in rather than once at creation.
 */
using UIBinding;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Activity_Overview : AbstractPage
{
    readonly Property<string> _privateHeadProperty = new Property<string>();
    readonly Property<string> _privateSubHeadProperty = new Property<string>();
    readonly Property<string> _privateTimeProperty = new Property<string>();
    readonly Property<string> _privateIconProperty = new Property<string>();

    public string Head
    {
        get
        {
            return this._privateHeadProperty.GetValue();
        }
        set
        {
            this._privateHeadProperty.SetValue(value);
        }
    }

    public string SubHead
    {
        get
        {
            return this._privateSubHeadProperty.GetValue();
        }
        set
        {
            this._privateSubHeadProperty.SetValue(value);
        }
    }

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

    public string Icon
    {
        get
        {
            return this._privateIconProperty.GetValue();
        }
        set
        {
            this._privateIconProperty.SetValue(value);
        }
    }
    
    /// <summary>
    /// Each key is a prefix joined to the tag, so a tag T yields ActHead_T, ActSubHead_T and the
    /// icon name ActBill_T. The icon string is bound as is, with no LanguageManager lookup.
    /// </summary>
    void Refresh()
    {
        var cfg = CfgDataCollection.GetFestivalOverviewCfgData(true).GetActiveFestival(MonoSingleton<ActivityManager>.Inst.Now);
        Head = LanguageManager.GetValue("ActHead_" + cfg.tag);
        SubHead = LanguageManager.GetValue("ActSubHead_" + cfg.tag);
        Time = MonoSingleton<ActivityManager>.Inst.GetActivityTime(ActivityType.Overview);
        Icon = "ActBill_" + cfg.tag;
    }

    #region RegisterPageLifecircleEvents
    /// <summary>
    /// Nothing to prepare, since OnBringIn reads everything fresh.
    /// </summary>
    public override void OnCreate()
    {
        
    }

    public override void OnBringIn()
    {
        Refresh();
    }
    #endregion
}
