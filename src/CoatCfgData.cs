/*
 * Builds coat configuration from three JSON files: coatPrice creates one CoatCfgInfo per id, then
 * coatAttr and coatEtc fill in effects and extra info for ids already created. LoadConfig
 * therefore runs the price pass before LoadAttr and LoadEtcInfo, since both work from the shared
 * dataDic and ignore ids it lacks. Afterwards the coats with a positive display order are sorted
 * into coatIdList, which AllCoat exposes.
 */
using MiniJSON;
using System;
using System.Collections.Generic;

public class CoatCfgData : ICoatCfgData, ICfgData
{
    private Dictionary<int, CoatCfgInfo> dataDic;
    private List<int> coatIdList;

    public CoatCfgData()
    {
        this.dataDic = new Dictionary<int, CoatCfgInfo>();
        this.coatIdList = new List<int>();
    }

    public void LoadConfig()
    {
        this.dataDic.Clear();
        this.coatIdList.Clear();
        string text = ConfigDataHelper.ReadFileContent("coatPrice");
        Dictionary<string, object> dictionary = Json.Deserialize(text) as Dictionary<string, object>;
        foreach (KeyValuePair<string, object> keyValuePair in dictionary)
        {
            // JSON object keys are strings, so each coat id is parsed back to an int.
            int key = int.Parse(keyValuePair.Key);
            Dictionary<string, object> dictionary2 = keyValuePair.Value as Dictionary<string, object>;
            CoatCfgInfo coatCfgInfo = new CoatCfgInfo(key);
            coatCfgInfo.commonPriceType = DataUtil.ParseCostType(dictionary2["r"].ToString());
            coatCfgInfo.permanentPrice = DataUtil.ParseCost(dictionary2["f"].ToString(), ':');
            coatCfgInfo.goodsList = new List<CoatCfgInfo.CoatGoodsItem>();
            List<object> list = dictionary2["t"] as List<object>;
            List<object> list2 = dictionary2["p"] as List<object>;
            // The t list is read at the same positions as the p list, so p sets how many goods
            // items are made, each pairing one price with one duration.
            for (int i = 0; i < list2.Count; i++)
            {
                CoatCfgInfo.CoatGoodsItem coatGoodsItem = new CoatCfgInfo.CoatGoodsItem();
                coatGoodsItem.price = Convert.ToInt32(list2[i]);
                // Duration is given in days and stored in seconds, so 1.5 becomes 129600.
                coatGoodsItem.sustain = Convert.ToSingle(list[i]) * 86400f;
                coatCfgInfo.goodsList.Add(coatGoodsItem);
            }
            // Assigning through the indexer means two keys that parse to the same id overwrite
            // rather than throw.
            this.dataDic[key] = coatCfgInfo;
        }
        this.LoadAttr();
        this.LoadEtcInfo();
        // Only coats with displayOrd above 0 are listed; the rest stay reachable through
        // GetCoatCfgInfo but are left out of AllCoat.
        List<CoatCfgInfo> list3 = new List<CoatCfgInfo>();
        foreach (KeyValuePair<int, CoatCfgInfo> keyValuePair2 in this.dataDic)
        {
            if (keyValuePair2.Value.etcInfo.displayOrd > 0)
            {
                list3.Add(keyValuePair2.Value);
            }
        }
        // Sorts ascending by displayOrd, so a coat with ord 1 is listed before one with ord 5.
        list3.Sort((CoatCfgInfo x, CoatCfgInfo y) => x.etcInfo.displayOrd - y.etcInfo.displayOrd);
        foreach (CoatCfgInfo item in list3)
        {
            this.coatIdList.Add(item.coatId);
        }
    }

    private void LoadAttr()
    {
        string text = ConfigDataHelper.ReadFileContent("coatAttr");
        Dictionary<string, object> dictionary = Json.Deserialize(text) as Dictionary<string, object>;
        foreach (KeyValuePair<string, object> keyValuePair in dictionary)
        {
            int id = int.Parse(keyValuePair.Key);
            CoatCfgInfo coatCfgInfo = this.GetCoatCfgInfo(id);
            // Attribute ids with no coat from coatPrice are skipped.
            if (coatCfgInfo != null)
            {
                // Each value is a type:value string, e.g. 3:0.5 gives effect type 3 and effect
                // value 0.5, the float read with invariant culture so the decimal point parses the
                // same on any locale.
                string[] array = keyValuePair.Value.ToString().Split(new char[]
                {
                    ':'
                });
                coatCfgInfo.effectType = (TankAttrType)int.Parse(array[0]);
                coatCfgInfo.effectValue = float.Parse(array[1], System.Globalization.CultureInfo.InvariantCulture);
            }
        }
    }

    private void LoadEtcInfo()
    {
        string text = ConfigDataHelper.ReadFileContent("coatEtc");
        Dictionary<string, object> dictionary = Json.Deserialize(text) as Dictionary<string, object>;
        // Loops over loaded coats rather than the file, so etc entries for unknown ids are ignored
        // and coats absent from coatEtc keep their current etcInfo.
        foreach (KeyValuePair<int, CoatCfgInfo> keyValuePair in this.dataDic)
        {
            int key = keyValuePair.Key;
            CoatCfgInfo value = keyValuePair.Value;
            if (dictionary.ContainsKey(key.ToString()))
            {
                Dictionary<string, object> dictionary2 = dictionary[key.ToString()] as Dictionary<string, object>;
                CoatCfgEtcInfo coatCfgEtcInfo = value.etcInfo;
                coatCfgEtcInfo.vip = DataUtil.TryGetInt(dictionary2, "vip", 0);
                coatCfgEtcInfo.suit = DataUtil.TryGetInt(dictionary2, "suit", 0);
                string text2 = DataUtil.TryGetString(dictionary2, "tanks", string.Empty);
                if (!string.IsNullOrEmpty(text2))
                {
                    coatCfgEtcInfo.tanks = DataUtil.ParseIntList(text2, ',');
                }
                else
                {
                    // An empty or missing tanks string clears the existing list rather than
                    // replacing it.
                    coatCfgEtcInfo.tanks.Clear();
                }
                coatCfgEtcInfo.timeLimit = DataUtil.TryGetInt(dictionary2, "timeLimit", 0);
                string s = DataUtil.TryGetString(dictionary2, "s", string.Empty);
                // End time is set only when both s and h are present; h is hours added to the
                // start, so 48 gives two days later.
                if (!string.IsNullOrEmpty(s))
                {
                    coatCfgEtcInfo.startTime = DateTime.Parse(s);
                    string text3 = DataUtil.TryGetString(dictionary2, "h", string.Empty);
                    if (!string.IsNullOrEmpty(text3))
                    {
                        float num = Convert.ToSingle(text3);
                        coatCfgEtcInfo.endTime = coatCfgEtcInfo.startTime.AddHours((double)num);
                    }
                }
                coatCfgEtcInfo.displayOrd = DataUtil.TryGetInt(dictionary2, "ord", 0);
            }
        }
    }

    public List<int> AllCoat
    {
        get
        {
            return this.coatIdList;
        }
    }

    /// <summary>
    /// Returns null for an unknown id, which LoadAttr relies on to skip entries.
    /// </summary>
    public CoatCfgInfo GetCoatCfgInfo(int coatId)
    {
        CoatCfgInfo result = null;
        if (!this.dataDic.TryGetValue(coatId, out result))
        {
            return null;
        }
        return result;
    }
}
