/*
 * Gives the default tank attribute values keyed by TankAttrType.
 */
using System.Collections.Generic;

public interface IBasicAttrCfgData : ICfgData
{
    IDictionary<TankAttrType, float> GetDefaultAttr();
}
