/*
 * Declares each tank's prefab name and approximate size, with size looked up by tank id or by
 * name.
 */
using UnityEngine;

public interface ITankMiscCfgData:ICfgData
{
    string GetTankPrefabName(int tankId);

    Vector3 GetTankApproximatelySize(int tankId);

    Vector3 GetTankApproximatelySize(string tankName);
}
