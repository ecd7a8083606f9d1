/*
 * Shows a pop-up describing a locked module. Each refresh first applies an optional top offset
 * taken from Param["top"]. It then fills the bound icon, level text, module name, tips and
 * background from the LockModule stored under Param["UnlockData"]. The level, module and tips text
 * are resolved through LanguageManager.
 */
using System.Collections.Generic;
using DG.Tweening;
using UIBinding;
using UnityEngine;
using UnityEngine.UI;
public class PopPage_Unlock : AbstractPage
{
    #region binding
    private readonly BoolProperty _privateLockProperty = new BoolProperty();
    private readonly Property<string> _privateLockIconProperty = new Property<string>();
    private readonly Property<string> _privateLockLevelProperty = new Property<string>();
    private readonly Property<string> _privateLockModulesProperty = new Property<string>();
    private readonly Property<string> _privateLockTipsProperty = new Property<string>();
    private readonly Property<string> _privateBKGProperty = new Property<string>();

    public bool Lock
    {
        get { return  _privateLockProperty.GetValue(); }
        set { _privateLockProperty.SetValue(value); }
    }
    public string LockIcon
    {
        get { return  _privateLockIconProperty.GetValue(); }
        set { _privateLockIconProperty.SetValue(value); }
    }
    public string LockLevel
    {
        get { return  _privateLockLevelProperty.GetValue(); }
        set { _privateLockLevelProperty.SetValue(value); }
    }
    public string LockModules
    {
        get { return  _privateLockModulesProperty.GetValue(); }
        set { _privateLockModulesProperty.SetValue(value); }
    }
    public string LockTips
    {
        get { return  _privateLockTipsProperty.GetValue(); }
        set { _privateLockTipsProperty.SetValue(value); }
    }
    public string BKG
    {
        get { return  _privateBKGProperty.GetValue(); }
        set { _privateBKGProperty.SetValue(value); }
    }
    #endregion
    public override void OnCreate()
    {

    }

    public override void OnBringIn()
    {
    }


    public override void OnRefresh()
    {
        // The offset is applied once and its key removed, so later refreshes keep the current
        // offset instead of applying it again.
        if (Param.ContainsKey("top"))
        {
            // offsetMax is the top-right corner offset from the anchors, so with "top" = 120 this
            // sets y to -120 and moves the top edge 120 units down.
            Vector2 sizeDelta = GetComponent<RectTransform>().offsetMax;
            // The value must be a boxed float; unboxing a boxed int here throws
            // InvalidCastException.
            sizeDelta.y = -(float)Param["top"];
            GetComponent<RectTransform>().offsetMax = sizeDelta;
            Param.Remove("top");
        }
        // Param must hold a LockModule under this key; with any other type, `as` yields null and
        // the following reads fail.
        LockModule item = Param["UnlockData"] as LockModule;
        LockIcon = item.icon;
        // The localized text for languageKey is used as a format template, and item.level fills
        // its {0} placeholder.
        LockLevel =  string.Format(LanguageManager.GetValue(item.languageKey),item.level);
        LockModules = LanguageManager.GetValue(item.modules);
        LockTips = LanguageManager.GetValue(item.tips);
        BKG = item.bkg;
    }
}
