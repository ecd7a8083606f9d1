/*
 * Wraps a TankAttrData asset loaded by LoadConfig and serves per-tank attribute dictionaries and
 * per-attribute display maxima from it; LoadConfig must run before either getter.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

public class TankAttrCfgData : ITankAttrCfgData, ICfgData
{
    #region Member

    private TankAttrData _tankAttrData;   

    #endregion Member

    #region Constructor

    public TankAttrCfgData()
    {
    }

    #endregion Constructor

    #region Function

    public void LoadConfig()
    {
        _tankAttrData = Loader.ScriptableConfigLoader<TankAttrData>("TankAttrData");
    }


    public IDictionary<TankAttrType, float> GetTankAttrDic(int tankId)
    {
        TankEffect effect = null;
        _tankAttrData.TanksAttrDic.TryGetValue(tankId, out effect);
        if (effect == null)
        {
            // An unknown tank id falls back to the first entry the dictionary enumerates.
            var pair = _tankAttrData.TanksAttrDic.FirstOrDefault();
            effect = pair.Value;
        }

        return effect.Attr;
    }

    public float GetAttrDisplayMaxValue(TankAttrType tankAttrType)
    {
        float maxValue = 1;
        // On a miss TryGetValue sets maxValue to 0, overwriting the initial 1, so it is the check
        // below that makes both missing and zero entries return 1.
        _tankAttrData.DisplayMaxValueDic.TryGetValue(tankAttrType, out maxValue);

        if (Mathf.Approximately(0f, maxValue))
            maxValue = 1;

        return maxValue;
    }
    #endregion Function
}
