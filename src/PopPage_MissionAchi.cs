/*
 * Hosts a tabbed popup that switches between the pages named PopPage_MissionLog and
 * PopPage_Achievement. It picks the page by index into _tabPageNames and keeps the selected index
 * in the bindable ActiveIndex property. Bringing the page in always resets it to tab 1. A tab tap
 * event sets the index from its first parameter and shows the matching tab page. Every member
 * defers to its static DelegateBridge when one is set.
 */
using System;
using System.Collections.Generic;
using UIBinding;
using UnityEngine;
using UnityEngine.UI;
using XLua;

public class PopPage_MissionAchi:AbstractPage
{
    private readonly IntProperty _privateActiveIndexProperty;
    [UIBindingClass(ClassType = typeof(PopPage_MissionAchi), Name = "PopPage_MissionAchi")]
    [UIBinding("ActiveIndex")]
    public int ActiveIndex
    {
        get
        {
            if (__Hotfix0_get_ActiveIndex != null)
            {
                return __Hotfix0_get_ActiveIndex.__Gen_Delegate_Imp69(this);
            }
            return this._privateActiveIndexProperty.GetValue();
        }
        set
        {
            if (__Hotfix0_set_ActiveIndex != null)
            {
                __Hotfix0_set_ActiveIndex.__Gen_Delegate_Imp74(this, value);
            }
            else
            {
                this._privateActiveIndexProperty.SetValue(value);
            }
        }
    }

    public List<string> _tabPageNames;


    public PopPage_MissionAchi():base()
    {
        this._privateActiveIndexProperty = new IntProperty(){
        };
        // Index 0 holds an empty name, so the real tabs are at 1 and 2. For example, ActiveIndex 2
        // shows PopPage_Achievement.
        this._tabPageNames = new List<string>(){String.Empty,"PopPage_MissionLog","PopPage_Achievement"
        };
        if (_c__Hotfix0_ctor != null)
        {
            _c__Hotfix0_ctor.__Gen_Delegate_Imp21(this);
        }
    }

    private static DelegateBridge _c__Hotfix0_ctor;

    // Properties
    private static DelegateBridge __Hotfix0_get_ActiveIndex;

    private static DelegateBridge __Hotfix0_set_ActiveIndex;

    // Methods
    public override void OnBringIn()
    {
        if (__Hotfix0_OnBringIn != null)
        {
            __Hotfix0_OnBringIn.__Gen_Delegate_Imp21(this);
        }
        else
        {
            // ActiveIndex is set before ShowTabPage, so the bound tab state and the page being
            // shown both refer to tab 1.
            this.ActiveIndex = 1;
            ShowTabPage(_tabPageNames[ActiveIndex], null);
        }
    }

    private static DelegateBridge __Hotfix0_OnBringIn;

    public override void OnCreate()
    {
        if (__Hotfix0_OnCreate != null)
        {
            __Hotfix0_OnCreate.__Gen_Delegate_Imp21(this);
        }
        else
        {

        }
    }

    private static DelegateBridge __Hotfix0_OnCreate;
    [UIBindingEvent]
    [ParameterAttribute(Name = "index", Type = typeof(int))]
    public void OnTapTab(object[] param)
    {
        if (__Hotfix0_OnTapTab != null)
        {
            __Hotfix0_OnTapTab.__Gen_Delegate_Imp17(this, param);
        }
        else
        {
            if (param != null && param.Length > 0)
            {
                // The first parameter is unboxed straight to int, so any other boxed type throws
                // InvalidCastException. An index outside 0 to 2 makes the list lookup on the next
                // line throw, and index 0 passes the empty name to ShowTabPage.
                this.ActiveIndex = (int)param[0];
                ShowTabPage(_tabPageNames[ActiveIndex], null);
            }
        }
    }

    private static DelegateBridge __Hotfix0_OnTapTab;
    [UIBindingEvent]
    public void OnTapClose()
    {
        if (__Hotfix0_OnTapClose != null)
        {
            __Hotfix0_OnTapClose.__Gen_Delegate_Imp21(this);
        }
        else
        {
            Hide();
        }
    }

    private static DelegateBridge __Hotfix0_OnTapClose;
}
