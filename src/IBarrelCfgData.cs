/*
 * Barrel config keyed by tank id and barrel id together: price, attribute values, cannon level and
 * caliber.
 */
using System.Collections.Generic;

public interface IBarrelCfgData : ICfgData
{
    Cost GetBarrelPrice(int tankId, int barrelId);

    IDictionary<TankAttrType, float> GetBarrelAttr(int tankId, int barrelId);

    int GetCannonLevel(int tankId, int barrelId);

    float GetCaliber(int tankId, int barrelId);
}
