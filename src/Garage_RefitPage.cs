/*
 * Runs the garage refit page, which switches between a painting tab and an equipment tab and moves
 * the free camera pivot to suit each tab. ActiveIndex and IsEmpty are bindable properties, and
 * ActiveIndex is used directly as a position in the tab name list. When the current tank is not
 * owned, IsEmpty blocks tab taps.
 */
using System.Collections.Generic;
using UIBinding;
using XLua;

[Hotfix]
public class Garage_RefitPage : AbstractPage
{
    private readonly IntProperty _privateActiveIndexProperty = new IntProperty();

    private readonly BoolProperty _privateIsEmptyProperty = new BoolProperty();

    /// <summary>
    /// Position 0 holds an empty name, so only indices 1 and 2 name real tabs.
    /// </summary>
    private List<string> _tabPageNames = new List<string>() { string.Empty, "Refit_PaintingPage", "Refit_TankEquipPage" };

    private int tankId;

    public int ActiveIndex
    {
        get
        {
            return _privateActiveIndexProperty.GetValue();
        }
        set
        {
            _privateActiveIndexProperty.SetValue(value);
        }
    }

    public bool IsEmpty
    {
        get
        {
            return _privateIsEmptyProperty.GetValue();
        }
        set
        {
            _privateIsEmptyProperty.SetValue(value);
        }
    }

    public override void OnBringIn()
    {
        // An unset or zero index would select the empty name at position 0, so it falls back to 1,
        // the painting tab.
        if (ActiveIndex <= 0)
        {
            ActiveIndex = 1;
        }
        ShowTabPage(_tabPageNames[ActiveIndex]);
        tankId = MonoSingleton<TankGarage>.Inst.CurrentTankId;
        if (!MonoSingleton<TankInfoManager>.Inst.IsOwned(tankId))
        {
            IsEmpty = true;
        }
        else
        {
            IsEmpty = false;
        }

    }
    public override void OnCreate()
    {

    }

    /// <summary>
    /// param[0] is cast straight to int and used as the tab index, so a non-int value throws on the
    /// cast and a value outside 0..2 throws on the list lookup.
    /// </summary>
    public void OnTapTab(object[] param)
    {
        if (IsEmpty)
        {
            return;
        }

        if (param != null && param.Length > 0)
        {
            ActiveIndex = (int)param[0];
            ShowTabPage(_tabPageNames[ActiveIndex]);
        }
    }

    public override AbstractPage ShowTabPage(string pageName, PageParam param = null)
    {
        // Each known tab sets the camera pivot before the base class shows the page, and any other
        // name leaves the pivot as it was.
        if (pageName == "Refit_PaintingPage")
        {
            MonoSingleton<FreeCamera>.Inst.SetPivotX(1.3f);
        }
        else if (pageName == "Refit_TankEquipPage")
        {
            MonoSingleton<FreeCamera>.Inst.SetPivotX(0.2f);
        }
        return base.ShowTabPage(pageName, param);
    }

}
