using System.Collections.Generic;


public interface ITankUpgradeAttrCfgData : ICfgData
{
    /// <summary>
    /// 坦克品质和等级获取炮塔的增益属性
    /// </summary>
    /// <param name="tankRarity">坦克品质</param>
    /// <param name="level">装甲等级</param>
    /// <returns></returns>
    IDictionary<TankUpgradeEffect, float> GetAddAttrDic(TankRarity tankRarity, int level);

    /// <summary>
    /// Takes the same rarity and level as GetAddAttrDic, plus one effect.
    /// </summary>
    float GetAddAttr(TankRarity tankRarity, int level, TankUpgradeEffect effect);
}
