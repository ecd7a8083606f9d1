/*
 * Looks up tank prefab names by id and approximate sizes by prefab name from a TankMiscData asset
 * that LoadConfig must load first. The id overload of the size lookup chains the two lookups.
 */
using System.Xml.Serialization;
using UnityEngine;
 

public class TankMiscCfgData : ITankMiscCfgData, ICfgData 
{
    #region Member

    private TankMiscData _tankMiscData;

    #endregion Member

    #region Constructor

    public TankMiscCfgData()
    {
        
    }

    #endregion Constructor


    #region Functions

    public void LoadConfig()
    {
        _tankMiscData = Loader.ScriptableConfigLoader<TankMiscData>("TankMiscData");
    }


    public string GetTankPrefabName(int tankId)
    {
        string prefabName;
        if (!_tankMiscData.TankPrefabName.TryGetValue(tankId, out prefabName))
        {
            // An unknown id falls back to the entry for id 0 and logs the miss.
            prefabName = _tankMiscData.TankPrefabName[0];
            Debugger.LogErrorFormat("坦克id {0} 不存在, 使用id = 0", tankId);
        }

        return prefabName;
    }

    public Vector3 GetTankApproximatelySize(string tankName)
    {
        Vector3 size;
        if (!_tankMiscData.TankApproximatelySize.TryGetValue(tankName, out size))
        {
            // Names without an entry use the size stored under "default".
            size = _tankMiscData.TankApproximatelySize["default"];
        }
        return size;
    }

    public Vector3 GetTankApproximatelySize(int tankId)
    {
        return this.GetTankApproximatelySize(this.GetTankPrefabName(tankId));
    }
    #endregion Functions
}
