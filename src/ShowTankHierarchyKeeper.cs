/*
 * Sets up the tank shown outside battle. In the garage it reads the current tank's active turret,
 * barrel, armor and coat from the profiles. It falls back to the default loadout (1, 1, 0, 0) when
 * the tank is not owned, and uses that default everywhere else.
 */
using UnityEngine;

public class ShowTankHierarchyKeeper : BaseTankHierarchyKeeper
{
    private void Start()
    {
        int turretIndex = 1;
        int barrelIndex = 1;
        int armorIndex = 0;
        int coatIndex = 0;

        if (MonoSingleton<TankGarage>.Exist())
        {
            var curTankId = MonoSingleton<TankGarage>.Inst.CurrentTankId;
            turretIndex = ProfileMgr.TurretProfile.GetActiveTurret(curTankId);
            barrelIndex = ProfileMgr.TurretProfile.GetActiveBarrel(curTankId);
            armorIndex = ProfileMgr.TurretProfile.GetActiveArmor(curTankId);
            coatIndex = ProfileMgr.CoatProfile.GetTankActiveCoat(curTankId);

            if (!ProfileMgr.TankProfile.IsOwned(curTankId))
            {
                turretIndex = 1;
                barrelIndex = 1;
                armorIndex = 0;
                coatIndex = 0;
            }
        }

        SetTurretAndBarrelIndexAndArmor(turretIndex, barrelIndex, armorIndex, coatIndex);
    }
}
