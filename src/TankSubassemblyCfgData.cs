/*
 * Serves subassembly prices, upgrade experience, effect tables and max levels from a scriptable
 * asset that LoadConfig must load first. Lookups use the subassembly type's integer value plus the
 * level as the key, except max level, which uses the type alone. Prices are multiplied by the
 * tank's ModulePriceScale, the same factor module prices use, and rounded up.
 */
using System.Collections.Generic;
using UnityEngine;

public class TankSubassemblyCfgData : ITankSubassemblyCfgData, ICfgData
{
    private TankSubassemblyData _tankSubassemblyData;

    public TankSubassemblyCfgData()
    {
    }

    public void LoadConfig()
    {
        this._tankSubassemblyData = Loader.ScriptableConfigLoader<TankSubassemblyData>("TankSubassemblyData");
    }

    public Cost GetPrice(int tankId, TankSubassemblyType sType, int level)
    {
        int key = ((int) sType) + level;
        Cost cost = null;
        if (!this._tankSubassemblyData.PriceDic.TryGetValue(key, out cost))
        {
            return Cost.None;
        }
        TankParamScale tankParamScale = CfgDataCollection.GetTankParamScaleCfgData(true).GetTankParamScale(tankId);
        return new Cost { CostType = cost.CostType, Value = Mathf.CeilToInt(((float) cost.Value) * tankParamScale.ModulePriceScale) };
    }

    public int GetUpgradeRewardExp(TankSubassemblyType sType, int level)
    {
        int num = 0;
        int key = ((int) sType) + level;
        if (!this._tankSubassemblyData.ExpDic.TryGetValue(key, out num))
        {
            return 0;
        }
        return num;
    }

    public IDictionary<TankSubassemblyEffect, float> GetEffect(TankSubassemblyType sType, int level)
    {
        int key = ((int) sType) + level;
        DictionaryTankSubassemblyEffect defaultValue = null;
        // A missing key uses a new effect wrapper instead of a null one, so the lookup itself
        // never throws here.
        if (!this._tankSubassemblyData.AttrDic.TryGetValue(key, out defaultValue))
        {
            defaultValue = new DictionaryTankSubassemblyEffect();
        }
        return defaultValue.Attrs;
    }

    public int GetMaxLevel(TankSubassemblyType sType)
    {
        int key = (int) sType;
        int num2 = 0;
        if (!this._tankSubassemblyData.MaxLeveDic.TryGetValue(key, out num2))
        {
            // An unconfigured type reports a max level of 0.
            num2 = 0;
        }
        return num2;
    }
}
