/*
 * Reads a per-tank-type technology layout from a scriptable asset loaded by LoadConfig. For each
 * tank type, an inner map keyed by subassembly type plus tech position stores one packed integer.
 * The part from the hundreds up is the module type, and the last two digits are that module's max
 * level. GetTankModulePosCfgValue does the lookup for both unpacking methods and returns 0 when
 * the tank type or the slot is absent.
 */
using System.Collections.Generic;

public class TankTechnologyCfgData : ITankTechnologyCfgData, ICfgData
{
    private TankTechnology _tankTechnology;

    public TankTechnologyCfgData()
    {
    }

    public void LoadConfig()
    {
        this._tankTechnology = Loader.ScriptableConfigLoader<TankTechnology>("TankTechnology");
    }

    public TankModuleType GetTankModuleTypeAtTechPos(TankType tankType, TankSubassemblyType tankSubassemblyType, int techPos)
    {
        int num = this.GetTankModulePosCfgValue(tankType, tankSubassemblyType, techPos);
        // Dropping the last two digits turns a stored 1205 into module type 1200.
        int num2 = num - (num % 100);
        return (TankModuleType) num2;
    }

    public int GetTankModuleMaxLevel(TankType tankType, TankSubassemblyType tankSubassemblyType, int techPos)
    {
        int num = this.GetTankModulePosCfgValue(tankType, tankSubassemblyType, techPos);
        // The last two digits: 1205 gives a max level of 5, and a missing slot gives 0.
        return (num % 100);
    }

    public int GetBigestTechPos(TankType tankType, TankSubassemblyType tankSubassemblyType)
    {
        int num = 0;
        int key = (int) tankType;
        IntIntDictionary dictionary = null;
        this._tankTechnology.InfoDic.TryGetValue(key, out dictionary);
        if (dictionary != null)
        {
            using (IEnumerator<KeyValuePair<int, int>> enumerator = dictionary.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    // Every entry of the tank type is scanned, whatever its subassembly, and the
                    // largest key modulo 100 wins; a tank type with no entries gives 0.
                    int pos = enumerator.Current.Key % 100;
                    if (pos > num)
                    {
                        num = pos;
                    }
                }
            }
        }
        return num;
    }

    private int GetTankModulePosCfgValue(TankType tankType, TankSubassemblyType tankSubassemblyType, int techPos)
    {
        int num = 0;
        int key = (int) tankType;
        IntIntDictionary dictionary = null;
        this._tankTechnology.InfoDic.TryGetValue(key, out dictionary);
        if (dictionary == null)
        {
            return num;
        }
        int num3 = ((int) tankSubassemblyType) + techPos;
        int num4 = 0;
        if (!dictionary.TryGetValue(num3, out num4))
        {
            return num;
        }
        return num4;
    }
}
