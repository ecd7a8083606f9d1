/*
 * Loads lucky gift entries from the "luckyGiftData" JSON object into a dictionary keyed by each
 * entry's "index" field. It also works out each entry's icon names and a fixed diamond currency.
 * The lookups afterwards either fetch one gift by index or list all gifts sorted by index.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;
using MiniJSON;

public class LuckyGiftCfgData : ILuckyGiftCfgData, ICfgData
{
    private Dictionary<int, LuckyGiftItem> luckyGiftCollections;

    public LuckyGiftCfgData()
    {
        this.luckyGiftCollections = new Dictionary<int, LuckyGiftItem>();
    }

    public void LoadConfig()
    {
        luckyGiftCollections.Clear();
        try
        {
            var strContent = ConfigDataHelper.ReadFileContent("luckyGiftData");
            var jsonDict = Json.Deserialize(strContent) as Dictionary<string, object>;
            if (jsonDict != null)
            {
                // The outer JSON keys are ignored; only each value's fields are read.
                foreach (var obj in jsonDict)
                {
                    var tmpObjDict = obj.Value as Dictionary<string, object>;
                    var luckyGiftItem = new LuckyGiftItem();
                    luckyGiftItem.ChestId = DataUtil.TryGetInt(tmpObjDict, "ChestId", 0);
                    luckyGiftItem.Index = DataUtil.TryGetInt(tmpObjDict, "index", 0);
                    luckyGiftItem.Price = DataUtil.TryGetFloat(tmpObjDict, "price", 0);
                    luckyGiftItem.Currency = "Icon_Diamond";
                    luckyGiftItem.Icon = UIDataUtils.GetStoreChestSpriteName(luckyGiftItem.Index);
                    luckyGiftItem.BaseIcon = UIDataUtils.GetChestBase(luckyGiftItem.ChestId);
                    // Add throws on a repeated Index. The catch below then stops the load, and
                    // entries already added are kept.
                    luckyGiftCollections.Add(luckyGiftItem.Index, luckyGiftItem);
                }
            }
        }
        catch (Exception e)
        {
            // A failure is only logged, so the game can still run with a partial or empty gift
            // table.
            Debug.LogError(e.StackTrace);
        }
    }

    /// <summary>
    /// 根据index获得幸运礼物
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public LuckyGiftItem GetLuckyGiftItem(int index)
    {
        if (luckyGiftCollections.ContainsKey(index))
        {
            return luckyGiftCollections[index];
        }
        else
        {
            // An unknown index gives a new, empty item, not null.
            return new LuckyGiftItem();
        }
    }

    /// <summary>
    /// 获得所有幸运礼物的信息
    /// </summary>
    /// <returns></returns>
    public List<LuckyGiftItem> GetAllLuckyGiftItem()
    {
        var luckyGiftItems = luckyGiftCollections.Values.ToList();
        // Dictionary order is not fixed, so the list is sorted by ascending Index.
        luckyGiftItems = luckyGiftItems.OrderBy(i => i.Index).ToList();
        return luckyGiftItems;
    }
}
