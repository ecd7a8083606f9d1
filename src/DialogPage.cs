/*
 * Runs a pop-up dialog with a title, a message, and either one center button or a left and right
 * pair. The static Show overloads pack the texts, the Action callbacks and the cancelable flag
 * into a PageParam and open it through PageMgr.ShowPopPage. OnBringIn reads those keys back,
 * decides BtnNum, localizes the texts and keeps the callbacks. A button tap clears the other
 * buttons' callbacks and hides the page; OnFinishDismiss then runs whichever callback is left, so
 * the action happens after the dialog is gone. Each member defers to its static XLua
 * DelegateBridge when one is set.
 */
using System;
using UIBinding;
using UnityEngine;
using XLua;

public class DialogPage : AbstractPage
{
    /// <summary>
    /// The seven bound property objects are created before the bridge check. BtnNum starts at the
    /// IntProperty's initial value, and OnBringIn turns it into 1 when that value is 0.
    /// </summary>
    public DialogPage()
    {
        this._privateTitleProperty = new Property<string>();
        this._privateMessageProperty = new Property<string>();
        this._privateCenterBtnTxtProperty = new Property<string>();
        this._privateLeftBtnTxtProperty = new Property<string>();
        this._privateRightBtnTxtProperty = new Property<string>();
        this._privateBtnNumProperty = new IntProperty();
        this._privateCancelableProperty = new BoolProperty();
        XLua.DelegateBridge hotfix_ctor = DialogPage._c__Hotfix0_ctor;
        if (hotfix_ctor != null)
        {
            hotfix_ctor.__Gen_Delegate_Imp21(this);
        }
    }

    /// <summary>
    /// TitleProperty, MessageProperty, CenterBtnTxtProperty, LeftBtnTxtProperty,
    /// RightBtnTxtProperty, BtnNumProperty and CancelableProperty expose the binding objects
    /// themselves. The matching plain properties read and write values through these getters rather
    /// than through the fields directly.
    /// </summary>
    public Property<string> TitleProperty
    {
        get
        {
            XLua.DelegateBridge hotfix_get_TitleProperty = DialogPage.__Hotfix0_get_TitleProperty;
            if (hotfix_get_TitleProperty != null)
            {
                return hotfix_get_TitleProperty.__Gen_Delegate_Imp272(this);
            }
            return this._privateTitleProperty;
        }
    }

    /// <summary>
    /// Because Title goes through TitleProperty, a bridge set on that getter also changes what
    /// Title reads and writes; the same holds for every pair in this class.
    /// </summary>
    public string Title
    {
        get
        {
            XLua.DelegateBridge hotfix_get_Title = DialogPage.__Hotfix0_get_Title;
            if (hotfix_get_Title != null)
            {
                return hotfix_get_Title.__Gen_Delegate_Imp36(this);
            }
            return this.TitleProperty.GetValue();
        }
        set
        {
            XLua.DelegateBridge hotfix_set_Title = DialogPage.__Hotfix0_set_Title;
            if (hotfix_set_Title != null)
            {
                hotfix_set_Title.__Gen_Delegate_Imp17(this, value);
            }
            else
            {
                this.TitleProperty.SetValue(value);
            }
        }
    }

    public Property<string> MessageProperty
    {
        get
        {
            XLua.DelegateBridge hotfix_get_MessageProperty = DialogPage.__Hotfix0_get_MessageProperty;
            if (hotfix_get_MessageProperty != null)
            {
                return hotfix_get_MessageProperty.__Gen_Delegate_Imp272(this);
            }
            return this._privateMessageProperty;
        }
    }

    public string Message
    {
        get
        {
            XLua.DelegateBridge hotfix_get_Message = DialogPage.__Hotfix0_get_Message;
            if (hotfix_get_Message != null)
            {
                return hotfix_get_Message.__Gen_Delegate_Imp36(this);
            }
            return this.MessageProperty.GetValue();
        }
        set
        {
            XLua.DelegateBridge hotfix_set_Message = DialogPage.__Hotfix0_set_Message;
            if (hotfix_set_Message != null)
            {
                hotfix_set_Message.__Gen_Delegate_Imp17(this, value);
            }
            else
            {
                this.MessageProperty.SetValue(value);
            }
        }
    }

    public Property<string> CenterBtnTxtProperty
    {
        get
        {
            XLua.DelegateBridge hotfix_get_CenterBtnTxtProperty = DialogPage.__Hotfix0_get_CenterBtnTxtProperty;
            if (hotfix_get_CenterBtnTxtProperty != null)
            {
                return hotfix_get_CenterBtnTxtProperty.__Gen_Delegate_Imp272(this);
            }
            return this._privateCenterBtnTxtProperty;
        }
    }

    public string CenterBtnTxt
    {
        get
        {
            XLua.DelegateBridge hotfix_get_CenterBtnTxt = DialogPage.__Hotfix0_get_CenterBtnTxt;
            if (hotfix_get_CenterBtnTxt != null)
            {
                return hotfix_get_CenterBtnTxt.__Gen_Delegate_Imp36(this);
            }
            return this.CenterBtnTxtProperty.GetValue();
        }
        set
        {
            XLua.DelegateBridge hotfix_set_CenterBtnTxt = DialogPage.__Hotfix0_set_CenterBtnTxt;
            if (hotfix_set_CenterBtnTxt != null)
            {
                hotfix_set_CenterBtnTxt.__Gen_Delegate_Imp17(this, value);
            }
            else
            {
                this.CenterBtnTxtProperty.SetValue(value);
            }
        }
    }

    public Property<string> LeftBtnTxtProperty
    {
        get
        {
            XLua.DelegateBridge hotfix_get_LeftBtnTxtProperty = DialogPage.__Hotfix0_get_LeftBtnTxtProperty;
            if (hotfix_get_LeftBtnTxtProperty != null)
            {
                return hotfix_get_LeftBtnTxtProperty.__Gen_Delegate_Imp272(this);
            }
            return this._privateLeftBtnTxtProperty;
        }
    }

    public string LeftBtnTxt
    {
        get
        {
            XLua.DelegateBridge hotfix_get_LeftBtnTxt = DialogPage.__Hotfix0_get_LeftBtnTxt;
            if (hotfix_get_LeftBtnTxt != null)
            {
                return hotfix_get_LeftBtnTxt.__Gen_Delegate_Imp36(this);
            }
            return this.LeftBtnTxtProperty.GetValue();
        }
        set
        {
            XLua.DelegateBridge hotfix_set_LeftBtnTxt = DialogPage.__Hotfix0_set_LeftBtnTxt;
            if (hotfix_set_LeftBtnTxt != null)
            {
                hotfix_set_LeftBtnTxt.__Gen_Delegate_Imp17(this, value);
            }
            else
            {
                this.LeftBtnTxtProperty.SetValue(value);
            }
        }
    }

    public Property<string> RightBtnTxtProperty
    {
        get
        {
            XLua.DelegateBridge hotfix_get_RightBtnTxtProperty = DialogPage.__Hotfix0_get_RightBtnTxtProperty;
            if (hotfix_get_RightBtnTxtProperty != null)
            {
                return hotfix_get_RightBtnTxtProperty.__Gen_Delegate_Imp272(this);
            }
            return this._privateRightBtnTxtProperty;
        }
    }

    public string RightBtnTxt
    {
        get
        {
            XLua.DelegateBridge hotfix_get_RightBtnTxt = DialogPage.__Hotfix0_get_RightBtnTxt;
            if (hotfix_get_RightBtnTxt != null)
            {
                return hotfix_get_RightBtnTxt.__Gen_Delegate_Imp36(this);
            }
            return this.RightBtnTxtProperty.GetValue();
        }
        set
        {
            XLua.DelegateBridge hotfix_set_RightBtnTxt = DialogPage.__Hotfix0_set_RightBtnTxt;
            if (hotfix_set_RightBtnTxt != null)
            {
                hotfix_set_RightBtnTxt.__Gen_Delegate_Imp17(this, value);
            }
            else
            {
                this.RightBtnTxtProperty.SetValue(value);
            }
        }
    }

    public IntProperty BtnNumProperty
    {
        get
        {
            XLua.DelegateBridge hotfix_get_BtnNumProperty = DialogPage.__Hotfix0_get_BtnNumProperty;
            if (hotfix_get_BtnNumProperty != null)
            {
                return hotfix_get_BtnNumProperty.__Gen_Delegate_Imp273(this);
            }
            return this._privateBtnNumProperty;
        }
    }

    /// <summary>
    /// Number of buttons the dialog shows. A "btnNum" value other than 1 or 2 lasts only when Param
    /// holds no button keys, and in that case OnBringIn sets no button texts or callbacks.
    /// </summary>
    public int BtnNum
    {
        get
        {
            XLua.DelegateBridge hotfix_get_BtnNum = DialogPage.__Hotfix0_get_BtnNum;
            if (hotfix_get_BtnNum != null)
            {
                return hotfix_get_BtnNum.__Gen_Delegate_Imp69(this);
            }
            return this.BtnNumProperty.GetValue();
        }
        set
        {
            XLua.DelegateBridge hotfix_set_BtnNum = DialogPage.__Hotfix0_set_BtnNum;
            if (hotfix_set_BtnNum != null)
            {
                hotfix_set_BtnNum.__Gen_Delegate_Imp74(this, value);
            }
            else
            {
                this.BtnNumProperty.SetValue(value);
            }
        }
    }

    public BoolProperty CancelableProperty
    {
        get
        {
            XLua.DelegateBridge hotfix_get_CancelableProperty = DialogPage.__Hotfix0_get_CancelableProperty;
            if (hotfix_get_CancelableProperty != null)
            {
                return hotfix_get_CancelableProperty.__Gen_Delegate_Imp274(this);
            }
            return this._privateCancelableProperty;
        }
    }

    /// <summary>
    /// When false, OnTapClose does nothing and a close tap leaves the dialog open.
    /// </summary>
    public bool Cancelable
    {
        get
        {
            XLua.DelegateBridge hotfix_get_Cancelable = DialogPage.__Hotfix0_get_Cancelable;
            if (hotfix_get_Cancelable != null)
            {
                return hotfix_get_Cancelable.__Gen_Delegate_Imp22(this);
            }
            return this.CancelableProperty.GetValue();
        }
        set
        {
            XLua.DelegateBridge hotfix_set_Cancelable = DialogPage.__Hotfix0_set_Cancelable;
            if (hotfix_set_Cancelable != null)
            {
                hotfix_set_Cancelable.__Gen_Delegate_Imp73(this, value);
            }
            else
            {
                this.CancelableProperty.SetValue(value);
            }
        }
    }

    /// <summary>
    /// Protected entry point for subclasses. It routes through the virtual OnTapClose, so an
    /// override applies here too.
    /// </summary>
    protected void ClickClose()
    {
        XLua.DelegateBridge hotfix_ClickClose = DialogPage.__Hotfix0_ClickClose;
        if (hotfix_ClickClose != null)
        {
            hotfix_ClickClose.__Gen_Delegate_Imp21(this);
        }
        else
        {
            this.OnTapClose();
        }
    }

    /// <summary>
    /// Clears all three callbacks before Hide, so OnFinishDismiss finds none and runs nothing. A
    /// dialog that is not cancelable ignores the tap entirely.
    /// </summary>
    public virtual void OnTapClose()
    {
        XLua.DelegateBridge hotfix_OnTapClose = DialogPage.__Hotfix0_OnTapClose;
        if (hotfix_OnTapClose != null)
        {
            hotfix_OnTapClose.__Gen_Delegate_Imp21(this);
        }
        else
        {
            if (this.Cancelable)
            {
                this._leftBtnEvtHandle = null;
                this._rightBtnEvtHandle = null;
                this._centerBtnEvtHandle = null;
                this.Hide();
            }
        }
    }

    /// <summary>
    /// Clears the left and right callbacks but keeps the center one. OnFinishDismiss tries the
    /// center callback first, so it runs the center action after the dialog is hidden.
    /// </summary>
    public virtual void OnTapCenterBtn()
    {
        XLua.DelegateBridge hotfix_OnTapCenterBtn = DialogPage.__Hotfix0_OnTapCenterBtn;
        if (hotfix_OnTapCenterBtn != null)
        {
            hotfix_OnTapCenterBtn.__Gen_Delegate_Imp21(this);
        }
        else
        {
            this._leftBtnEvtHandle = null;
            this._rightBtnEvtHandle = null;
            this.Hide();
        }
    }

    /// <summary>
    /// Clears the center and right callbacks, leaving only the left one for OnFinishDismiss.
    /// Without both clears, its center-then-right-then-left order would pick another button's
    /// action instead.
    /// </summary>
    public virtual void OnTapLeftBtn()
    {
        XLua.DelegateBridge hotfix_OnTapLeftBtn = DialogPage.__Hotfix0_OnTapLeftBtn;
        if (hotfix_OnTapLeftBtn != null)
        {
            hotfix_OnTapLeftBtn.__Gen_Delegate_Imp21(this);
        }
        else
        {
            this._centerBtnEvtHandle = null;
            this._rightBtnEvtHandle = null;
            this.Hide();
        }
    }

    /// <summary>
    /// Clears the center and left callbacks, so the right callback is the one OnFinishDismiss runs.
    /// </summary>
    public virtual void OnTapRightBtn()
    {
        XLua.DelegateBridge hotfix_OnTapRightBtn = DialogPage.__Hotfix0_OnTapRightBtn;
        if (hotfix_OnTapRightBtn != null)
        {
            hotfix_OnTapRightBtn.__Gen_Delegate_Imp21(this);
        }
        else
        {
            this._centerBtnEvtHandle = null;
            this._leftBtnEvtHandle = null;
            this.Hide();
        }
    }

    /// <summary>
    /// Opens a one-button dialog. A null pageParam is replaced by a new one, and a "pageName" entry
    /// in it chooses which page to open; otherwise "DialogPage" is used. OnBringIn passes the
    /// title, message and button text through LanguageManager.GetValue before showing them.
    /// </summary>
    public static void Show(string title, string message, string centerBtnTxt, Action btnEvtHandle, bool cancelable = true, PageParam pageParam = null)
    {
        XLua.DelegateBridge hotfix_Show = DialogPage.__Hotfix0_Show;
        if (hotfix_Show != null)
        {
            hotfix_Show.__Gen_Delegate_Imp275(title, message, centerBtnTxt, btnEvtHandle, cancelable, pageParam);
        }
        else
        {
            string pageName = "DialogPage";
            if (pageParam == null)
            {
                pageParam = new PageParam();
            }
            if (pageParam.ContainsKey("pageName"))
            {
                pageName = (string)pageParam["pageName"];
            }
            // The given pageParam object is written in place, so any entries it already held under
            // these keys are overwritten. The key "centerbtnEvtHandle" has a lowercase b both here
            // and in OnBringIn, and the two spellings must match.
            pageParam["title"] = title;
            pageParam["message"] = message;
            pageParam["centerBtnTxt"] = centerBtnTxt;
            pageParam["centerbtnEvtHandle"] = btnEvtHandle;
            pageParam["leftBtnTxt"] = null;
            pageParam["leftBtnEvtHandle"] = null;
            pageParam["rightBtnTxt"] = null;
            pageParam["rightBtnEvtHandle"] = null;
            pageParam["cancelable"] = cancelable;
            PageMgr.ShowPopPage(pageName, pageParam);
        }
    }

    /// <summary>
    /// Opens a two-button dialog the same way. The center slots are written as null, and the left
    /// and right texts and callbacks are filled in.
    /// </summary>
    public static void Show(string title, string message, string leftBtnTxt, Action leftBtnEvtHandle, string rightBtnTxt, Action rightBtnEvtHandle, bool cancelable = true, PageParam pageParam = null)
    {
        XLua.DelegateBridge hotfix_Show = DialogPage.__Hotfix1_Show;
        if (hotfix_Show != null)
        {
            hotfix_Show.__Gen_Delegate_Imp276(title, message, leftBtnTxt, leftBtnEvtHandle, rightBtnTxt, rightBtnEvtHandle, cancelable, pageParam);
        }
        else
        {
            string pageName = "DialogPage";
            if (pageParam == null)
            {
                pageParam = new PageParam();
            }
            if (pageParam.ContainsKey("pageName"))
            {
                pageName = (string)pageParam["pageName"];
            }
            pageParam["title"] = title;
            pageParam["message"] = message;
            pageParam["centerBtnTxt"] = null;
            pageParam["centerbtnEvtHandle"] = null;
            pageParam["leftBtnTxt"] = leftBtnTxt;
            pageParam["leftBtnEvtHandle"] = leftBtnEvtHandle;
            pageParam["rightBtnTxt"] = rightBtnTxt;
            pageParam["rightBtnEvtHandle"] = rightBtnEvtHandle;
            pageParam["cancelable"] = cancelable;
            PageMgr.ShowPopPage(pageName, pageParam);
        }
    }

    /// <summary>
    /// No C# work is done here; only a set bridge adds behaviour.
    /// </summary>
    public override void OnCreate()
    {
        XLua.DelegateBridge hotfix_OnCreate = DialogPage.__Hotfix0_OnCreate;
        if (hotfix_OnCreate != null)
        {
            hotfix_OnCreate.__Gen_Delegate_Imp21(this);
        }
        else
        {
        }
    }

    /// <summary>
    /// Rebuilds the dialog state from Param each time the page is brought in. Later checks override
    /// earlier ones, so the button count is decided in this order: a current value of 0 becomes 1,
    /// "btnNum" replaces it when present, any center key forces 1, and finally any left or right
    /// key forces 2.
    /// </summary>
    public override void OnBringIn()
    {
        XLua.DelegateBridge hotfix_OnBringIn = DialogPage.__Hotfix0_OnBringIn;
        if (hotfix_OnBringIn != null)
        {
            hotfix_OnBringIn.__Gen_Delegate_Imp21(this);
        }
        else
        {
            if (this.BtnNum == 0)
            {
                this.BtnNum = 1;
            }
            if (this.Param.ContainsKey("btnNum"))
            {
                this.BtnNum = (int)this.Param["btnNum"];
            }
            if (this.Param.ContainsKey("centerBtnTxt") || this.Param.ContainsKey("centerbtnEvtHandle"))
            {
                this.BtnNum = 1;
            }
            if (this.Param.ContainsKey("leftBtnTxt") || this.Param.ContainsKey("rightBtnTxt") || this.Param.ContainsKey("leftBtnEvtHandle") || this.Param.ContainsKey("rightBtnEvtHandle"))
            {
                this.BtnNum = 2;
            }
            // Title and message go through LanguageManager.GetValue. When a key is absent from
            // Param, the value already in the property is left as it is.
            if (this.Param.ContainsKey("title"))
            {
                this.Title = LanguageManager.GetValue((string)this.Param["title"]);
            }
            if (this.Param.ContainsKey("message"))
            {
                this.Message = LanguageManager.GetValue((string)this.Param["message"]);
            }
            // Cancelable defaults to true when the key is missing, which matches the default of
            // both Show overloads.
            if (this.Param.ContainsKey("cancelable"))
            {
                this.Cancelable = (bool)this.Param["cancelable"];
            }
            else
            {
                this.Cancelable = true;
            }
            // With one button, the center text falls back to the "Ok" entry. A missing callback is
            // set to null, so no handler kept from an earlier showing of this object remains.
            if (this.BtnNum == 1)
            {
                this.CenterBtnTxt = this.Param.ContainsKey("centerBtnTxt") ? LanguageManager.GetValue((string)this.Param["centerBtnTxt"]) : LanguageManager.GetValue("Ok");
                if (this.Param.ContainsKey("centerbtnEvtHandle"))
                {
                    this._centerBtnEvtHandle = (Action)this.Param["centerbtnEvtHandle"];
                }
                else
                {
                    this._centerBtnEvtHandle = null;
                }
            }
            else if (this.BtnNum == 2)
            {
                // With two buttons, the left text falls back to the "Cancel" entry and the right
                // text to "Ok". Each callback missing from Param is reset to null.
                this.LeftBtnTxt = this.Param.ContainsKey("leftBtnTxt") ? LanguageManager.GetValue((string)this.Param["leftBtnTxt"]) : LanguageManager.GetValue("Cancel");
                this.RightBtnTxt = this.Param.ContainsKey("rightBtnTxt") ? LanguageManager.GetValue((string)this.Param["rightBtnTxt"]) : LanguageManager.GetValue("Ok");
                if (this.Param.ContainsKey("leftBtnEvtHandle"))
                {
                    this._leftBtnEvtHandle = (Action)this.Param["leftBtnEvtHandle"];
                }
                else
                {
                    this._leftBtnEvtHandle = null;
                }
                if (this.Param.ContainsKey("rightBtnEvtHandle"))
                {
                    this._rightBtnEvtHandle = (Action)this.Param["rightBtnEvtHandle"];
                }
                else
                {
                    this._rightBtnEvtHandle = null;
                }
            }
        }
    }

    /// <summary>
    /// Runs at most one callback, checking center, then right, then left, and clears it after the
    /// call so it cannot fire a second time. The tap handlers rely on this order by clearing every
    /// callback but their own; when several are still set, only the first one in this order runs.
    /// </summary>
    public override void OnFinishDismiss()
    {
        XLua.DelegateBridge hotfix_OnFinishDismiss = DialogPage.__Hotfix0_OnFinishDismiss;
        if (hotfix_OnFinishDismiss != null)
        {
            hotfix_OnFinishDismiss.__Gen_Delegate_Imp21(this);
        }
        else
        {
            if (this._centerBtnEvtHandle != null)
            {
                this._centerBtnEvtHandle();
                this._centerBtnEvtHandle = null;
            }
            else if (this._rightBtnEvtHandle != null)
            {
                this._rightBtnEvtHandle();
                this._rightBtnEvtHandle = null;
            }
            else if (this._leftBtnEvtHandle != null)
            {
                this._leftBtnEvtHandle();
                this._leftBtnEvtHandle = null;
            }
        }
    }

    /// <summary>
    /// Sets the protected GameQuit flag, which subclasses can read.
    /// </summary>
    private void OnApplicationQuit()
    {
        XLua.DelegateBridge hotfix_OnApplicationQuit = DialogPage.__Hotfix0_OnApplicationQuit;
        if (hotfix_OnApplicationQuit != null)
        {
            hotfix_OnApplicationQuit.__Gen_Delegate_Imp21(this);
        }
        else
        {
            this.GameQuit = true;
        }
    }

    private readonly Property<string> _privateTitleProperty;

    private readonly Property<string> _privateMessageProperty;

    private readonly Property<string> _privateCenterBtnTxtProperty;

    private readonly Property<string> _privateLeftBtnTxtProperty;

    private readonly Property<string> _privateRightBtnTxtProperty;

    private readonly IntProperty _privateBtnNumProperty;

    private readonly BoolProperty _privateCancelableProperty;

    /// <summary>
    /// OnBringIn copies these callbacks from Param. The tap handlers narrow them down to one, and
    /// OnFinishDismiss runs that one and clears it.
    /// </summary>
    private Action _centerBtnEvtHandle;

    private Action _leftBtnEvtHandle;

    private Action _rightBtnEvtHandle;

    protected bool GameQuit;

    /// <summary>
    /// As in other pages, each static DelegateBridge replaces the body of its matching member when
    /// it is non-null. __Hotfix0_Show and __Hotfix1_Show belong to the one-button and two-button
    /// Show overloads, in that order.
    /// </summary>
    private static DelegateBridge _c__Hotfix0_ctor;

    private static DelegateBridge __Hotfix0_get_TitleProperty;

    private static DelegateBridge __Hotfix0_get_Title;

    private static DelegateBridge __Hotfix0_set_Title;

    private static DelegateBridge __Hotfix0_get_MessageProperty;

    private static DelegateBridge __Hotfix0_get_Message;

    private static DelegateBridge __Hotfix0_set_Message;

    private static DelegateBridge __Hotfix0_get_CenterBtnTxtProperty;

    private static DelegateBridge __Hotfix0_get_CenterBtnTxt;

    private static DelegateBridge __Hotfix0_set_CenterBtnTxt;

    private static DelegateBridge __Hotfix0_get_LeftBtnTxtProperty;

    private static DelegateBridge __Hotfix0_get_LeftBtnTxt;

    private static DelegateBridge __Hotfix0_set_LeftBtnTxt;

    private static DelegateBridge __Hotfix0_get_RightBtnTxtProperty;

    private static DelegateBridge __Hotfix0_get_RightBtnTxt;

    private static DelegateBridge __Hotfix0_set_RightBtnTxt;

    private static DelegateBridge __Hotfix0_get_BtnNumProperty;

    private static DelegateBridge __Hotfix0_get_BtnNum;

    private static DelegateBridge __Hotfix0_set_BtnNum;

    private static DelegateBridge __Hotfix0_get_CancelableProperty;

    private static DelegateBridge __Hotfix0_get_Cancelable;

    private static DelegateBridge __Hotfix0_set_Cancelable;

    private static DelegateBridge __Hotfix0_ClickClose;

    private static DelegateBridge __Hotfix0_OnTapClose;

    private static DelegateBridge __Hotfix0_OnTapCenterBtn;

    private static DelegateBridge __Hotfix0_OnTapLeftBtn;

    private static DelegateBridge __Hotfix0_OnTapRightBtn;

    private static DelegateBridge __Hotfix0_Show;

    private static DelegateBridge __Hotfix1_Show;

    private static DelegateBridge __Hotfix0_OnCreate;

    private static DelegateBridge __Hotfix0_OnBringIn;

    private static DelegateBridge __Hotfix0_OnFinishDismiss;

    private static DelegateBridge __Hotfix0_OnApplicationQuit;
}
