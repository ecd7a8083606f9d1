/*
 * Shows a popup whose title and body come from the page's Param entries "title" and "content".
 * Both values are exposed through bindable properties backed by Property<string>. Each time the
 * page is brought in, Refresh copies the two entries into Title and Message, or logs a warning and
 * hides the page when either entry is missing. On dismiss the page removes those keys and "tip"
 * from Param, so the next opening needs fresh values. When a static DelegateBridge is set, it
 * replaces the built-in body of its member.
 */
using DG.Tweening;
using System.Collections.Generic;
using UIBinding;
using UnityEngine;
using UnityEngine.UI;
using XLua;

public class PopPage_LongInfo:AbstractPage
{
    /// <summary>
    /// Backing store for Title. Both reads and writes go through this Property&lt;string&gt;, not a
    /// plain field.
    /// </summary>
    private Property<string> _privateTitleProperty;
    [UIBinding.UIBindingClass(Name = "PopPage_LongInfo", ClassType = typeof(PopPage_LongInfo))]
    [UIBinding.UIBinding("Title")]
    public string Title
    {
        get
        {
            if (__Hotfix0_get_Title != null)
            {
                return __Hotfix0_get_Title.__Gen_Delegate_Imp36(this);
            }
            return this._privateTitleProperty.GetValue();
        }
        set
        {
            if (__Hotfix0_set_Title != null)
            {
                __Hotfix0_set_Title.__Gen_Delegate_Imp17(this, value);
            }
            else
            {
                this._privateTitleProperty.SetValue(value);
            }
        }
    }

    private Property<string> _privateMessageProperty;
    [UIBinding.UIBindingClass(ClassType = typeof(PopPage_LongInfo), Name = "PopPage_LongInfo")]
    [UIBinding.UIBinding("Message")]
    public string Message
    {
        get
        {
            if (__Hotfix0_get_Message != null)
            {
                return __Hotfix0_get_Message.__Gen_Delegate_Imp36(this);
            }
            return this._privateMessageProperty.GetValue();
        }
        set
        {
            if (__Hotfix0_set_Message != null)
            {
                __Hotfix0_set_Message.__Gen_Delegate_Imp17(this, value);
            }
            else
            {
                this._privateMessageProperty.SetValue(value);
            }
        }
    }


    public PopPage_LongInfo():base()
    {
        // Both backing properties are created before the constructor bridge runs, so a hotfixed
        // constructor can already read and set Title and Message.
        _privateTitleProperty = new Property<string>(){
        };
        _privateMessageProperty = new Property<string>(){
        };
        if (_c__Hotfix0_ctor != null)
        {
            _c__Hotfix0_ctor.__Gen_Delegate_Imp21(this);
        }
    }

    private static DelegateBridge _c__Hotfix0_ctor;

    // Properties
    private static DelegateBridge __Hotfix0_get_Title;

    private static DelegateBridge __Hotfix0_set_Title;

    private static DelegateBridge __Hotfix0_get_Message;

    private static DelegateBridge __Hotfix0_set_Message;

    // Methods
    private void Refresh()
    {
        if (__Hotfix0_Refresh != null)
        {
            __Hotfix0_Refresh.__Gen_Delegate_Imp21(this);
            return;
        }
        // Both keys are required. For example, a Param holding only "title" takes the else branch
        // and hides the page.
        if (Param.Count > 0 && Param.ContainsKey("title") && Param.ContainsKey("content"))
        {
            // ToString is called on whatever object is stored, so non-string values are shown in
            // their string form.
            Title = Param["title"].ToString();
            Message = Param["content"].ToString();
        }
        else
        {
            Debug.LogWarning("请提供页面参数，至少包含key为\"title\"的标题和key为\"content\"的内容!");
            // Because Refresh runs from OnBringIn, the page hides straight after being brought in
            // when the caller supplied no title or content.
            this.Hide();
        }
    }

    private static DelegateBridge __Hotfix0_Refresh;

    public override void OnBringIn()
    {
        if (__Hotfix0_OnBringIn != null)
        {
            __Hotfix0_OnBringIn.__Gen_Delegate_Imp21(this);
        }
        else
        {
            Refresh();
        }
    }

    private static DelegateBridge __Hotfix0_OnBringIn;

    public override void OnCreate()
    {
        if (__Hotfix0_OnCreate != null)
        {
            __Hotfix0_OnCreate.__Gen_Delegate_Imp21(this);
        }
    }

    private static DelegateBridge __Hotfix0_OnCreate;

    public override void OnDismiss()
    {
        if (__Hotfix0_OnDismiss != null)
        {
            __Hotfix0_OnDismiss.__Gen_Delegate_Imp21(this);
        }
        else
        {
            // The base dismiss runs first, and then the keys this page uses are cleared. "tip" is
            // removed as well, although Refresh never reads it.
            base.OnDismiss();
            if (Param.ContainsKey("title"))
            {
                Param.Remove("title");
            }
            if (Param.ContainsKey("content"))
            {
                Param.Remove("content");
            }
            if (Param.ContainsKey("tip"))
            {
                Param.Remove("tip");
            }
        }
    }

    private static DelegateBridge __Hotfix0_OnDismiss;

    public void OnTapClose()
    {
        if (__Hotfix0_OnTapClose != null)
        {
            __Hotfix0_OnTapClose.__Gen_Delegate_Imp21(this);
        }
        else
        {
            this.Hide();
        }
    }

    private static DelegateBridge __Hotfix0_OnTapClose;
}
