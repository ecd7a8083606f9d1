/*
 * Declares tank attribute configuration: each attribute's display maximum and a per-tank attribute
 * map.
 */
using System.Collections.Generic;


public interface ITankAttrCfgData : ICfgData
{
    float GetAttrDisplayMaxValue(TankAttrType tankAttrType);

    IDictionary<TankAttrType, float> GetTankAttrDic(int tankId);
}
