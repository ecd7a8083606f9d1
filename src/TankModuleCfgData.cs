/*
 * Answers per-module-type questions about tank modules from a scriptable config asset. LoadConfig
 * must run before any lookup, because every method reads the loaded data. Price, reward
 * experience, attribute value and required subassembly level are keyed by the module type's
 * integer value plus the level. Max level and attribute type are keyed by the type alone. Prices
 * are scaled per tank through the tank parameter scale config, and missing entries give neutral
 * results rather than exceptions.
 */
using UnityEngine;

public class TankModuleCfgData : ITankModuleCfgData, ICfgData
{
    private TankModuleData tankModuleData;

    public TankModuleCfgData()
    {
    }

    public void LoadConfig()
    {
        this.tankModuleData = Loader.ScriptableConfigLoader<TankModuleData>("TankModuleData");
    }

    public Cost GetPrice(int tankId, TankModuleType moduleType, int level)
    {
        // A type valued 300 at level 2 gives key 302, so keys stay distinct only while levels are
        // smaller than the gap between type values.
        int key = ((int) moduleType) + level;
        Cost cost = null;
        if (!this.tankModuleData.PriceDic.TryGetValue(key, out cost))
        {
            return Cost.None;
        }
        TankParamScale tankParamScale = CfgDataCollection.GetTankParamScaleCfgData(true).GetTankParamScale(tankId);
        // Scaling rounds up: a base of 101 with a scale of 0.5 gives 50.5, which is charged as 51.
        return new Cost { CostType = cost.CostType, Value = Mathf.CeilToInt(((float) cost.Value) * tankParamScale.ModulePriceScale) };
    }

    public int GetUpgradeRewardExp(TankModuleType moduleType, int level)
    {
        int key = ((int) moduleType) + level;
        int num2 = 0;
        if (!this.tankModuleData.ExpDic.TryGetValue(key, out num2))
        {
            return 0;
        }
        return num2;
    }

    public int GetMaxLevel(TankModuleType moduleType)
    {
        int key = (int) moduleType;
        int num2 = 0;
        if (!this.tankModuleData.MaxLeveDic.TryGetValue(key, out num2))
        {
            num2 = 0;
        }
        return num2;
    }

    public float GetAttrValue(TankModuleType moduleType, int level)
    {
        int key = ((int) moduleType) + level;
        bool flag = false;
        TankModuleAttr tankModuleAttr = this.GetTankModuleAttr(key, out flag);
        return (flag ? tankModuleAttr.attrValue : 0f);
    }

    public TankAttrType GetAttrType(TankModuleType moduleType)
    {
        TankAttrType model = TankAttrType.Null;
        int key = (int) moduleType;
        if (!this.tankModuleData.AttrEffectTypeDic.TryGetValue(key, out model))
        {
            model = TankAttrType.Null;
        }
        return model;
    }

    public int GetRequireSubassemblyLevel(TankModuleType moduleType, int level)
    {
        int key = ((int) moduleType) + level;
        bool flag = false;
        TankModuleAttr tankModuleAttr = this.GetTankModuleAttr(key, out flag);
        // -1 marks a missing entry, so it can be told apart from a real requirement of 0.
        return (flag ? tankModuleAttr.requreSubassemblyLevel : -1);
    }

    private TankModuleAttr GetTankModuleAttr(int key, out bool exist)
    {
        TankModuleAttr model = default(TankModuleAttr);
        exist = this.tankModuleData.AttrDic.TryGetValue(key, out model);
        return model;
    }
}
