/*
 * Returns the fixed attribute record for a tank from a TankFixedAttrData asset that LoadConfig
 * must load first.
 */
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;
 

/// <summary>
/// 坦克固定属性
/// </summary>
public class TankFixedAttrCfgData : ITankFixedAttrCfgData, ICfgData
{
    #region Member

    private TankFixedAttrData _fixedAttrData;
 
    #endregion Member

    #region Constructor

    public TankFixedAttrCfgData()
    {
        
    }

    #endregion Constructor


    #region Functions

    public void LoadConfig()
    {
        _fixedAttrData = Loader.ScriptableConfigLoader<TankFixedAttrData>("TankFixedAttrData");
    }


    public TankFixedAttr GetTankFixedAttr(int tankId)
    {
        TankFixedAttr attr;
        if (!_fixedAttrData.Data.TryGetValue(tankId, out attr))
        {
            // An unknown id logs an error and falls back to the first entry the dictionary
            // enumerates.
            Debug.LogError("坦克:" + tankId + " 不存在,使用缺省参数!");
            var pair = _fixedAttrData.Data.First();
            return pair.Value;
        }

        return attr;
    }
    #endregion Functions
}
