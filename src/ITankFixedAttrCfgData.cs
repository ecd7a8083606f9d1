/*
 * Declares lookup of a tank's fixed attribute set by tank id.
 */
using UnityEngine;

public interface ITankFixedAttrCfgData:ICfgData
{
    TankFixedAttr GetTankFixedAttr(int tankId);
}
