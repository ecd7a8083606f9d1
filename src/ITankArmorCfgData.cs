/*
 * Declares armor configuration per tank and armor id: its price, its attribute bonuses by type,
 * and its match factor.
 */
using System.Collections.Generic;

public interface ITankArmorCfgData : ICfgData
{
    Cost GetArmorPrice(int tankId, int armorId);

    Dictionary<TankAttrType, float> GetArmorAttr(int tankId, int armorId);

    float GetMatchFactor(int tankId, int armorId);
}
