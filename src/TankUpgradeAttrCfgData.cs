/*
 * Looks up attribute bonuses for a tank's rarity and upgrade level from a scriptable asset loaded
 * by LoadConfig. The key is the rarity's integer value plus the level. GetAddAttr narrows the
 * table to a single effect.
 */
using System.Collections.Generic;

public class TankUpgradeAttrCfgData : ITankUpgradeAttrCfgData, ICfgData
{
    private TankUpgradeAttrData _tankUpgradeAttrData;

    public TankUpgradeAttrCfgData()
    {
    }

    public void LoadConfig()
    {
        this._tankUpgradeAttrData = Loader.ScriptableConfigLoader<TankUpgradeAttrData>("TankUpgradeAttrData");
    }

    public IDictionary<TankUpgradeEffect, float> GetAddAttrDic(TankRarity tankRarity, int level)
    {
        DictionaryTankUpgradeEffect defaultValue = null;
        int key = ((int) tankRarity) + level;
        this._tankUpgradeAttrData.AttrDic.TryGetValue(key, out defaultValue);
        // A missing key uses a new empty wrapper instead of null.
        if (defaultValue == null)
        {
            defaultValue = new DictionaryTankUpgradeEffect();
        }
        return defaultValue.Attr;
    }

    public float GetAddAttr(TankRarity tankRarity, int level, TankUpgradeEffect effect)
    {
        IDictionary<TankUpgradeEffect, float> addAttrDic = this.GetAddAttrDic(tankRarity, level);
        float defaultValue = 0f;
        if (!addAttrDic.TryGetValue(effect, out defaultValue))
        {
            // An effect absent from the table counts as no bonus.
            defaultValue = 0f;
        }
        return defaultValue;
    }
}
