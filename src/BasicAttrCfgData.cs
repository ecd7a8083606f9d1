/*
 * Loads the BasicAttrData asset and hands out its Data dictionary itself as the default tank
 * attributes; LoadConfig must run first.
 */
using System.Collections.Generic;
using UnityEngine;

public class BasicAttrCfgData : IBasicAttrCfgData
{
    private BasicAttrData _attrData = null;

    public BasicAttrCfgData()
    {
    }


    public void LoadConfig()
    {
        _attrData = Loader.ScriptableConfigLoader<BasicAttrData>("BasicAttrData");
    }

    public IDictionary<TankAttrType, float> GetDefaultAttr()
    {
        return _attrData.Data;
    }
}
