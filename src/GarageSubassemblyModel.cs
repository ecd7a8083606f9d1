/*
 * Holds the bound display state of one garage item: the SA entry (level, name, icon, progress)
 * plus the TechF, TechS and TechT slot groups, each with an icon, a level, a lock flag and a full
 * flag. Every public property is a thin wrapper that reads and writes a private UIBinding property
 * object, and the view sees it under the name in its Binding attribute. The plain fields SAType
 * and TankId are filled in by whoever builds the item. OnTapIcon reads them to choose which
 * upgrade popup to open and what to pass to it.
 */
using UIBinding;
using UnityEngine;
//GENERATED START Mod=IGUR Ver=1.2 T=29C81C2E
public class GarageSubassemblyModel : ItemContext
{
    #region

    /// <summary>
    /// Each backing object is readonly, so the instance the binding attaches to is created once
    /// with the item and only its value changes afterwards.
    /// </summary>
    readonly IntProperty _privateSALevelProperty = new IntProperty();
    readonly Property<string> _privateSANameProperty = new Property<string>();
    readonly Property<string> _privateSAIconProperty = new Property<string>();
    readonly FloatProperty _privateSAProgressProperty = new FloatProperty();
    readonly Property<string> _privateTechFIconProperty = new Property<string>();
    readonly IntProperty _privateTechFLevelProperty = new IntProperty();
    readonly BoolProperty _privateTechFShowLockProperty = new BoolProperty();
    readonly BoolProperty _privateTechFFullProperty = new BoolProperty();
    readonly Property<string> _privateTechSIconProperty = new Property<string>();
    readonly IntProperty _privateTechSLevelProperty = new IntProperty();
    readonly BoolProperty _privateTechSShowLockProperty = new BoolProperty();
    readonly BoolProperty _privateTechSFullProperty = new BoolProperty();
    readonly Property<string> _privateTechTIconProperty = new Property<string>();
    readonly IntProperty _privateTechTLevelProperty = new IntProperty();
    readonly BoolProperty _privateTechTShowLockProperty = new BoolProperty();
    readonly BoolProperty _privateTechTFullProperty = new BoolProperty();

    /// <summary>
    /// The view uses the Binding attribute string as its key, not the C# property name. The two
    /// match for every property here, so keep them in step when renaming.
    /// </summary>
    [Binding("SALevel")]
    public int SALevel
    {
        get { return _privateSALevelProperty.GetValue(); }
        set { _privateSALevelProperty.SetValue(value); }
    }

    [Binding("SAName")]
    public string SAName
    {
        get { return _privateSANameProperty.GetValue(); }
        set { _privateSANameProperty.SetValue(value); }
    }

    [Binding("SAIcon")]
    public string SAIcon
    {
        get { return _privateSAIconProperty.GetValue(); }
        set { _privateSAIconProperty.SetValue(value); }
    }

    [Binding("SAProgress")]
    public float SAProgress
    {
        get { return _privateSAProgressProperty.GetValue(); }
        set { _privateSAProgressProperty.SetValue(value); }
    }

    [Binding("TechFIcon")]
    public string TechFIcon
    {
        get { return _privateTechFIconProperty.GetValue(); }
        set { _privateTechFIconProperty.SetValue(value); }
    }

    [Binding("TechFLevel")]
    public int TechFLevel
    {
        get { return _privateTechFLevelProperty.GetValue(); }
        set { _privateTechFLevelProperty.SetValue(value); }
    }

    [Binding("TechFShowLock")]
    public bool TechFShowLock
    {
        get { return _privateTechFShowLockProperty.GetValue(); }
        set { _privateTechFShowLockProperty.SetValue(value); }
    }

    [Binding("TechFFull")]
    public bool TechFFull
    {
        get { return _privateTechFFullProperty.GetValue(); }
        set { _privateTechFFullProperty.SetValue(value); }
    }

    [Binding("TechSIcon")]
    public string TechSIcon
    {
        get { return _privateTechSIconProperty.GetValue(); }
        set { _privateTechSIconProperty.SetValue(value); }
    }

    [Binding("TechSLevel")]
    public int TechSLevel
    {
        get { return _privateTechSLevelProperty.GetValue(); }
        set { _privateTechSLevelProperty.SetValue(value); }
    }

    [Binding("TechSShowLock")]
    public bool TechSShowLock
    {
        get { return _privateTechSShowLockProperty.GetValue(); }
        set { _privateTechSShowLockProperty.SetValue(value); }
    }

    [Binding("TechSFull")]
    public bool TechSFull
    {
        get { return _privateTechSFullProperty.GetValue(); }
        set { _privateTechSFullProperty.SetValue(value); }
    }

    [Binding("TechTIcon")]
    public string TechTIcon
    {
        get { return _privateTechTIconProperty.GetValue(); }
        set { _privateTechTIconProperty.SetValue(value); }
    }

    [Binding("TechTLevel")]
    public int TechTLevel
    {
        get { return _privateTechTLevelProperty.GetValue(); }
        set { _privateTechTLevelProperty.SetValue(value); }
    }

    [Binding("TechTShowLock")]
    public bool TechTShowLock
    {
        get { return _privateTechTShowLockProperty.GetValue(); }
        set { _privateTechTShowLockProperty.SetValue(value); }
    }

    [Binding("TechTFull")]
    public bool TechTFull
    {
        get { return _privateTechTFullProperty.GetValue(); }
        set { _privateTechTFullProperty.SetValue(value); }
    }

    #endregion

    #region
    /// <summary>
    /// These are ordinary fields, not bound properties, so changing them updates nothing on screen;
    /// they carry context for the tap handler.
    /// </summary>
    public TankSubassemblyType SAType;
    public int TankId;
    public TankModuleType TechFType;
    public TankModuleType TechSType;
    public TankModuleType TechTType;

    public void OnTapIcon(object[] param)
    {
        // A null or empty argument array is ignored, so a tap with no parameter opens nothing.
        if (param != null && param.Length > 0)
        {
            // The first argument must be a boxed int; any other boxed type, such as a long or a
            // string, makes this unboxing cast throw InvalidCastException.
            int index = (int) param[0];
            TankType curType = TankInfoManager.Inst.GetTankType(TankId);
            // Index 0 opens the subassembly upgrade popup with type and tankId. Any other value,
            // e.g. 2, falls through and opens the tech popup with slotId 2.
            if (index == 0)
            {
                PageMgr.ShowPopPage("PopPage_UpgradeSubassembly", PageParam.Hash("type", SAType, "tankId", TankId));
            }
            else
            {
                TankModuleType type = TankInfoManager.Inst.GetTankModuleType(curType, SAType, index);
                // The popup receives SAType, TankId and the raw index as slotId. The index is not
                // range-checked here, so whatever the view passes reaches the popup unchanged.
                PageMgr.ShowPopPage("PopPage_UpgradeTech", PageParam.Hash("saType", SAType, "tankId", TankId, "slotId", index));
            }
        }
    }

    #endregion
}
//GENERATED END
