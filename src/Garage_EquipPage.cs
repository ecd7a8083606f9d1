//GENERATED START Mod=IGUR Ver=1.2 T=29C81C2E
using UnityEngine;
using UIBinding;
using System.Collections.Generic;

using XLua;

[UIBindingMgr.UIBinding("/Tank/Garage_EquipPage")]public class Garage_EquipPage : AbstractPage
{
    
#region

    readonly IntProperty _privateActiveIndexProperty = new IntProperty();

    [Binding("ActiveIndex")]
    public int ActiveIndex
    {
        get { return _privateActiveIndexProperty.GetValue(); }
        set { _privateActiveIndexProperty.SetValue(value); }
    }
    
    /// <summary>
    /// Indexed by ActiveIndex. Slot 0 holds an empty name, so only 1 and 2 name real tab pages, and
    /// any index above 2 throws ArgumentOutOfRangeException.
    /// </summary>
    List<string> _tabPageNames = new List<string>() { string.Empty, "Equip_WeaponPage", "Equip_PropPage" };
    #endregion
    public override void OnCreate()
    {
    }

    public override void OnBringIn()
    {
        if (Param.ContainsKey("index"))
        {
            ActiveIndex = (int) Param["index"];
        }
        else
        {
            // With no "index" parameter the page opens on tab 1, Equip_WeaponPage.
            ActiveIndex = 1;
        }
        ShowTabPage(_tabPageNames[ActiveIndex], null);
        
        Main_GaragePage page = PageMgr.GetPage("Main_GaragePage", null, true) as Main_GaragePage;
        if (page != null && page.Shown)
        {
            page.ShowAttr = false;
        }
    }

    public void OnTapReturn()
    {
        Main_GaragePage page = PageMgr.GetPage("Main_GaragePage", null, true) as Main_GaragePage;
        // Returning hands control to the garage page's TogglePage with argument 1 rather than
        // hiding this page directly.
        page.TogglePage(new object[] { 1 });
    }

    /// <summary>
    /// Clears index and tankId from Param so that the next OnBringIn without them falls back to tab
    /// 1. It also restores the ShowAttr that OnBringIn turned off on the garage page.
    /// </summary>
    public override void OnDismiss()
    {
        if (Param.ContainsKey("index"))
        {
            Param.Remove("index");
        }
        if (Param.ContainsKey("tankId"))
        {
            Param.Remove("tankId");
        }
        MarkUpdata.Inst.Prop.Clear();

        Main_GaragePage page = PageMgr.GetPage("Main_GaragePage", null, true) as Main_GaragePage;
        if (page != null && page.Shown)
        {
            page.ShowAttr = true;
        }
    }

    private void BaseOnDismiss()
    {
        base.OnDismiss();
    }

    public void ClickTab(object[] param)
    {
        if (param != null && param.Length > 0 )
        {
            ActiveIndex = (int) param[0];
            // The same unboxing rule as in OnBringIn applies: param[0] must be a boxed int within
            // the range of the name list.
            ShowTabPage(_tabPageNames[ActiveIndex], null);
        }
    }
}
//GENERATED END
