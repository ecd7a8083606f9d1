using UnityEngine;

/// <summary>
/// Makes tank objects from the tank prefabs. Each tank has one prefab per role, named after the
/// tank's prefab name (TankMiscData) with the role's suffix: "_Player" for the local player,
/// "_Mirror" for another player's tank, "_AI" for an AI tank, "_Broken" for a wreck and "_Show" for
/// the garage. Battle tanks also get the tank's aim area (same name, tank/aimarea).
/// </summary>
public static class TankFactory
{
    public static GameObject CreateLocalPlayer(int tankId, BirthPoint birthPoint)
    {
        return CreateBattleTank(tankId, "_Player", birthPoint.position, Quaternion.Euler(birthPoint.angle));
    }

    public static GameObject CreateMirrorPlayer(int tankId, BirthPoint birthPoint)
    {
        return CreateBattleTank(tankId, "_Mirror", birthPoint.position, Quaternion.Euler(birthPoint.angle));
    }

    public static GameObject CreateTank_RichAI(int tankId, Vector3 position)
    {
        return CreateBattleTank(tankId, "_AI", position, Quaternion.identity);
    }

    /// <summary>
    /// Null when the tank has no wreck prefab; the wreck places itself when shown.
    /// </summary>
    public static GameObject CreateBrokenTank(int tankId)
    {
        GameObject prefab = LoadPrefab(tankId, "_Broken");
        return prefab != null ? Object.Instantiate(prefab) : null;
    }

    /// <summary>
    /// The garage model, standing on the given stand; null when the tank has no garage prefab.
    /// </summary>
    public static GameObject CreateShowTank(int tankId, Transform stand)
    {
        GameObject prefab = LoadPrefab(tankId, "_Show");
        if (prefab == null)
        {
            return null;
        }
        GameObject tank = Object.Instantiate(prefab, stand);
        tank.transform.localPosition = Vector3.zero;
        tank.transform.localRotation = Quaternion.identity;
        return tank;
    }

    private static GameObject CreateBattleTank(int tankId, string role, Vector3 position, Quaternion rotation)
    {
        GameObject tank = Object.Instantiate(LoadPrefab(tankId, role), position, rotation);
        var keeper = tank.GetComponent<TankHierarchyKeeper>();
        GameObject aimArea = Loader.TankAimAreaLoader(GetPrefabName(tankId));
        if (keeper != null && aimArea != null)
        {
            keeper.AimArea = Object.Instantiate(aimArea, tank.transform).GetComponent<AimArea>();
        }
        return tank;
    }

    private static GameObject LoadPrefab(int tankId, string role)
    {
        return Loader.TankPrefabLoader(GetPrefabName(tankId) + role);
    }

    private static string GetPrefabName(int tankId)
    {
        return CfgDataCollection.GetTankMiscCfgData(true).GetTankPrefabName(tankId);
    }
}
