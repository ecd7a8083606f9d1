using System.Collections.Generic;

public interface IWeaponCfgData : ICfgData
{
    /// <summary>
    /// Weapon ids are scoped by TankType, so the same id may differ between types.
    /// </summary>
    List<int> GetWeaponIdList(TankType tankType);

    WeaponDataItem GetWeaponDataItem(TankType tankType, int weaponId);
}
