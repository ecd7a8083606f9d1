/*
 * Fills a bound list with one row per tank subassembly of the garage's current tank. Each row
 * shows the subassembly's level, its progress toward the maximum level, and three module slots,
 * each with a level, a lock flag and a full flag. Refresh reads tank data through the manager
 * cached in OnCreate, so OnCreate must run before OnBringIn. OnBringIn refreshes and subscribes
 * Refresh to "UserProfileUpdate", and OnDismiss unsubscribes it. For a tank that is not owned, the
 * list is cleared and IsEmpty is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UIBinding;
using XLua;

[Hotfix]
public class Garage_SubassemblyPage : AbstractPage
{
    private Collection<GarageSubassemblyModel> _privateSubassemblyList = new Collection<GarageSubassemblyModel>();

    private BoolProperty _privateIsEmptyProperty = new BoolProperty();

    private int tankId;

    public Collection<GarageSubassemblyModel> SubassemblyList
    {
        get
        {
            return _privateSubassemblyList;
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

    /// <summary>
    /// Sets the row order, so row i shows orderList[i].
    /// </summary>
    private List<TankSubassemblyType> orderList = new List<TankSubassemblyType>() {
    TankSubassemblyType.Weapon,
    TankSubassemblyType.Turret,
    TankSubassemblyType.CarBody,
    TankSubassemblyType.Engine,
    TankSubassemblyType.Track
    };

    private TankInfoManager tankInfoMgr;

    private void Refresh()
    {
        tankId = MonoSingleton<TankGarage>.Inst.CurrentTankId;
        if (!tankInfoMgr.IsOwned(tankId))
        {
            IsEmpty = true;
            SubassemblyList.Clear();
            return;
        }
        else
        {
            IsEmpty = false;
        }

        // The loop count comes from the TankSubassemblyType enum but indexes orderList, so the
        // enum must have no more members than the five listed here, or orderList[i] throws.
        int saNum = Enum.GetNames(typeof(TankSubassemblyType)).Length;
        for (int i = 0; i < saNum; i++)
        {
            var saType = orderList[i];
            var subassemblyModel = UIBindingHelper.GetItem(i, SubassemblyList);
            var saLevel = tankInfoMgr.GetSubassemblyLevel(tankId, saType);
            var tanktype = tankInfoMgr.GetTankType(tankId);
            var maxSALevel = CfgDataCollection.GetTankSubassemblyCfgData().GetMaxLevel(saType);

            subassemblyModel.SAType = saType;
            subassemblyModel.TankId = tankId;
            subassemblyModel.SAName = LocalizeUtils.GetTankSubassemblyName(saType);
            subassemblyModel.SAIcon = UIDataUtils.GetTankSubassemblyIcon(saType);
            subassemblyModel.SALevel = saLevel;
            // The cast avoids integer division, so level 3 of max 10 gives 0.3 rather than 0.
            subassemblyModel.SAProgress = (float)saLevel / maxSALevel;

            subassemblyModel.TechFIcon = UIDataUtils.GetModuleIcon(tanktype, saType, 1);
            subassemblyModel.TechFLevel = tankInfoMgr.GetTankModuleLevel(tankId, saType, 1);
            subassemblyModel.TechFType = tankInfoMgr.GetTankModuleType(tanktype, saType, 1);
            var maxTechFLevel = tankInfoMgr.GetTankModuleMaxLevel(tanktype, saType, 1);

            // 判断能否在技师功能处再升级，
            var nextTechFLevel = Mathf.Min(subassemblyModel.TechFLevel + 1, maxTechFLevel);
            // The next level is capped at the module's max, so a maxed module looks up the
            // requirement for its own max level. The requirement is the subassembly level needed
            // for that module level.
            var requireSALevelTechF = tankInfoMgr.GetRequireSubassemblyLevel(subassemblyModel.TechFType, nextTechFLevel);
            subassemblyModel.TechFShowLock = IsTechShowLock(subassemblyModel.TechFLevel, maxTechFLevel, saLevel, requireSALevelTechF);
            // 是否已经全满级
            subassemblyModel.TechFFull = subassemblyModel.TechFLevel >= maxTechFLevel;

            subassemblyModel.TechSIcon = UIDataUtils.GetModuleIcon(tanktype, saType, 2);
            subassemblyModel.TechSLevel = tankInfoMgr.GetTankModuleLevel(tankId, saType, 2);
            subassemblyModel.TechSType = tankInfoMgr.GetTankModuleType(tanktype, saType, 2);
            var maxTechSLevel = tankInfoMgr.GetTankModuleMaxLevel(tanktype, saType, 2);

            // The second and third slots repeat the first slot's steps with slot numbers 2 and 3.
            var nextTechSLevel = Mathf.Min(subassemblyModel.TechSLevel + 1, maxTechSLevel);
            var requireSALevelTechS = tankInfoMgr.GetRequireSubassemblyLevel(subassemblyModel.TechSType, nextTechSLevel);
            subassemblyModel.TechSShowLock = IsTechShowLock(subassemblyModel.TechSLevel, maxTechSLevel, saLevel, requireSALevelTechS);
            subassemblyModel.TechSFull = subassemblyModel.TechSLevel >= maxTechSLevel;

            subassemblyModel.TechTIcon = UIDataUtils.GetModuleIcon(tanktype, saType, 3);
            subassemblyModel.TechTLevel = tankInfoMgr.GetTankModuleLevel(tankId, saType, 3);
            subassemblyModel.TechTType = tankInfoMgr.GetTankModuleType(tanktype, saType, 3);
            var maxTechTLevel = tankInfoMgr.GetTankModuleMaxLevel(tanktype, saType, 3);

            var nextTechTLevel = Mathf.Min(subassemblyModel.TechTLevel + 1, maxTechTLevel);
            var requireSALevelTechT = tankInfoMgr.GetRequireSubassemblyLevel(subassemblyModel.TechTType, nextTechTLevel);
            subassemblyModel.TechTShowLock = IsTechShowLock(subassemblyModel.TechTLevel, maxTechTLevel, saLevel, requireSALevelTechT);
            subassemblyModel.TechTFull = subassemblyModel.TechTLevel >= maxTechTLevel;
        }
    }

    /// <summary>
    /// Locked only while the module can still level up and the subassembly is below the
    /// requirement. For example, module 2 of 5 with saLevel 3 and a requirement of 4 is locked,
    /// while module 5 of 5 is never locked.
    /// </summary>
    private bool IsTechShowLock(int techLevel, int techMaxLevel, int saLevel, int saRequireLevel)
    {
        return techLevel < techMaxLevel && saLevel < saRequireLevel;
    }

    public override void OnCreate()
    {
        // Refresh uses this cached manager, so it must be set before the first Refresh.
        tankInfoMgr = MonoSingleton<TankInfoManager>.Inst;
    }

    public override void OnBringIn()
    {
        Refresh();
        // The listener is added after the first Refresh, so later profile updates rebuild the rows
        // while the page is shown.
        Messenger.AddListener("UserProfileUpdate", Refresh);
    }

    public override void OnDismiss()
    {
        // The same delegate is removed before base dismissal, so Refresh stops running once the
        // page is dismissed.
        Messenger.RemoveListener("UserProfileUpdate", Refresh);
        base.OnDismiss();
    }
}
