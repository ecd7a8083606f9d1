/*
 * Provides a popup mask page whose own create and bring-in hooks do nothing. A tap on it hides
 * whatever pop page PageCaches reports as current. When a static DelegateBridge is set, each
 * member runs it instead of the built-in body.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using XLua;

public class PopPage_MaskPage:AbstractPage
{

    public PopPage_MaskPage():base()
    {
        if (_c__Hotfix0_ctor != null)
        {
            _c__Hotfix0_ctor.__Gen_Delegate_Imp21(this);
        }
    }

    private static DelegateBridge _c__Hotfix0_ctor;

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

    public override void OnBringIn()
    {
        if (__Hotfix0_OnBringIn != null)
        {
            __Hotfix0_OnBringIn.__Gen_Delegate_Imp21(this);
        }
        else
        {

        }
    }

    private static DelegateBridge __Hotfix0_OnBringIn;

    public void OnTapClose()
    {
        if (__Hotfix0_OnTapClose != null)
        {
            __Hotfix0_OnTapClose.__Gen_Delegate_Imp21(this);
        }
        else
        {

            // CurrentPopPage can be null, and in that case the tap does nothing.
            var pageStack = MonoSingleton<PageCaches>.InstAC.CurrentPopPage;
            if (pageStack != null)
                pageStack.Hide();
        }
    }

    private static DelegateBridge __Hotfix0_OnTapClose;
}
