/*
 * Holds per-tank price multipliers read from the tankParamScale JSON, where each key is a tank id
 * and each value carries p1 as the module price scale and p2 as the coat price scale. LoadConfig
 * rebuilds the table from scratch. GetTankParamScale returns the tank's entry, or for an unlisted
 * tank a default of 1 for both scales, so prices pass through unchanged.
 */
using MiniJSON;
using System;
using System.Collections.Generic;

public class TankParamScaleCfgData : ITankParamScaleCfgData, ICfgData
{
    private Dictionary<int, TankParamScale> dataDic = new Dictionary<int, TankParamScale>();
    private TankParamScale defaultValue;

    public TankParamScaleCfgData()
    {
    }

    public void LoadConfig()
    {
        this.dataDic.Clear();
        string str = ConfigDataHelper.ReadFileContent("tankParamScale");
        Dictionary<string, object> dictionary = Json.Deserialize(str) as Dictionary<string, object>;
        if (dictionary != null)
        {
            foreach (KeyValuePair<string, object> pair in dictionary)
            {
                // A non-numeric key makes int.Parse throw, and a missing p1 or p2 throws on the
                // indexer.
                int key = int.Parse(pair.Key);
                Dictionary<string, object> dictionary2 = pair.Value as Dictionary<string, object>;
                TankParamScale scale = new TankParamScale {
                    ModulePriceScale = Convert.ToSingle(dictionary2["p1"]),
                    CoatPriceScale = Convert.ToSingle(dictionary2["p2"])
                };
                this.dataDic[key] = scale;
            }
        }
        this.defaultValue = new TankParamScale { ModulePriceScale = 1f, CoatPriceScale = 1f };
    }

    public TankParamScale GetTankParamScale(int tankId)
    {
        TankParamScale defaultValue;
        if (!this.dataDic.TryGetValue(tankId, out defaultValue))
        {
            defaultValue = this.defaultValue;
        }
        return defaultValue;
    }
}
