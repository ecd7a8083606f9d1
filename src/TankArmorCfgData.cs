/*
 * Loads three JSON armor tables into dictionaries keyed by tankId * 100 + armorId, and answers
 * price, attribute and match-factor lookups from them. LoadConfig must run before the getters,
 * because the constructor only creates empty dictionaries. Each loader clears its dictionary
 * first, reads a named file through ConfigDataHelper, deserializes it with MiniJSON and converts
 * each string key with int.Parse. The price and attribute getters add a default entry when a key
 * is missing, so those dictionaries can grow after loading; the match-factor getter only reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TankArmorCfgData : ITankArmorCfgData, ICfgData
{
    #region 价格数据

    /// <summary>
    /// 装甲价格字典（坦克ID*100 + 装甲ID,Cost）
    /// </summary>
    private Dictionary<int, Cost> priceDic;
 
    #endregion 价格数据

    #region 属性数据

    /// <summary>
    /// 装甲属性字典（坦克ID*100 + 装甲ID,装甲属性字典）
    /// </summary>
    private Dictionary<int, Dictionary<TankAttrType,float>> attrDic;
    
    #endregion 属性数据

    #region 其他 机甲额外属性

    /// <summary>
    /// Match factor per composite key, read from the "fac" field of each tankArmorEtc entry.
    /// </summary>
    private Dictionary<int,float> matchFactorDic;

    #endregion 其他

    #region 读取配置

    public TankArmorCfgData()
    {
        priceDic = new Dictionary<int, Cost>();
        attrDic = new Dictionary<int, Dictionary<TankAttrType, float>>();
        matchFactorDic = new Dictionary<int, float>();
    }

    public void LoadConfig()
    {
        // The three loads are independent: each catches its own exceptions, so a failure in one
        // still lets the next run.
        LoadArmorPrice();
        LoadArmorAttr();
        LoadArmorEtc();
    }

    private void LoadArmorPrice()
    {
        try
        {
            // Clearing first makes a repeated LoadConfig replace the table instead of merging into
            // it.
            priceDic.Clear();

            string content = ConfigDataHelper.ReadFileContent("tankArmorPrice");
            Dictionary<string, object> dic = MiniJSON.Json.Deserialize(content) as Dictionary<string, object>;
            // Keys must be integer strings. An exception from any entry ends the loop inside the
            // try, which keeps the entries added before it and leaves out the rest.
            foreach (KeyValuePair<string, object> kv in dic)
            {
                int id = int.Parse(kv.Key);
                Cost cost = DataUtil.ParseCost(kv.Value.ToString(),':');
                priceDic[id] = cost;
            }
        }
        catch (Exception e)
        {
        }
    }

    private void LoadArmorAttr()
    {
        try
        {
            attrDic.Clear();

            string content = ConfigDataHelper.ReadFileContent("tankArmorAttr");
            Dictionary<string, object> dic = MiniJSON.Json.Deserialize(content) as Dictionary<string, object>;
            foreach (KeyValuePair<string, object> kv in dic)
            {
                int id = int.Parse(kv.Key);
                // Each value is a comma list of type:value pairs, e.g. "1:0.5,3:12" gives
                // {(TankAttrType)1: 0.5, (TankAttrType)3: 12}; a repeated type keeps its last
                // value.
                string[] array = kv.Value.ToString().Split(',');
                Dictionary<TankAttrType,float> addInAttr = new Dictionary<TankAttrType, float>();
                foreach (string attr in array)
                {
                    string[] values = attr.Split(':');
                    TankAttrType attrType = (TankAttrType)int.Parse(values[0]);
                    // Invariant culture makes "0.5" parse the same whatever the device locale; a
                    // comma-decimal culture would read it differently.
                    float value = float.Parse(values[1], System.Globalization.CultureInfo.InvariantCulture);
                    addInAttr[attrType] = value;
                }
                attrDic[id] = addInAttr;
            }
        }
        catch (Exception e)
        {
        }
    }


    #endregion 读取配置

    #region 公共接口

    /// <summary>
    /// 获取指定装甲（坦克）购买或升级价格
    /// </summary>
    /// <param name="tankId">坦克ID</param>
    /// <param name="armorId">装甲ID</param>
    /// <returns>价格 找不到时返回0金币价格</returns>
    public Cost GetArmorPrice(int tankId, int armorId)
    {
        // Keys stay distinct only while armorId is within 0 to 99, e.g. tank 12 with armor 3 gives
        // 1203.
        int id = tankId * 100 + armorId;
        Cost price;
        if (this.priceDic.TryGetValue(id,out price) == false)
        {
            // A missing price becomes a zero JB cost and is stored under the key, so later calls
            // for that key succeed in TryGetValue.
            price = new Cost(CostType.JB, 0);
            this.priceDic[id] = price;
        }
        return price;
    }

    /// <summary>
    /// 获取指定装甲的属性
    /// </summary>
    /// <param name="tankId">坦克ID</param>
    /// <param name="armorId">装甲ID</param>
    /// <returns>装甲属性字典 </returns>
    public Dictionary<TankAttrType, float> GetArmorAttr(int tankId, int armorId)
    {
        int id = tankId * 100 + armorId;
        Dictionary<TankAttrType, float> attrDic = null;
        // TryGetValue leaves the local null on a miss, and the next check turns that into a new
        // empty dictionary cached under the key.
        this.attrDic.TryGetValue(id, out attrDic);
        if (attrDic == null)
        {
            attrDic = new Dictionary<TankAttrType, float>();
            this.attrDic[id] = attrDic;
        }
        // The cached dictionary itself is returned, so changes a caller makes to it stay in
        // attrDic for later callers until the next load clears it.
        return attrDic;
    }


    private void LoadArmorEtc()
    {
        try
        {
            matchFactorDic.Clear();

            string content = ConfigDataHelper.ReadFileContent("tankArmorEtc");
            Dictionary<string, object> dic = MiniJSON.Json.Deserialize(content) as Dictionary<string, object>;
            foreach (KeyValuePair<string, object> kv in dic)
            {
                int id = int.Parse(kv.Key);
                // Each value must be a JSON object with a "fac" member; a non-object value or a
                // missing "fac" throws and ends the load like any other parse error.
                Dictionary<string, object> attr = kv.Value as Dictionary<string, object>;

                //取得匹配系数
                matchFactorDic[id] = Convert.ToSingle(attr["fac"]);
            }
        }
        catch (Exception e)
        {
        }
    }

    public float GetMatchFactor(int tankId, int armorId)
    {
        int id = tankId * 100 + armorId;
        float factor = 0;
        // Unconfigured tank and armor combinations read as 0.
        if (!matchFactorDic.TryGetValue(id, out factor))
        {
            factor = 0;
        }

        return factor;
    }

    #endregion 公共接口

}
