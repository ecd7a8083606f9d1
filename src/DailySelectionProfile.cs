/*
 * Holds a day's list of shop goods parsed from a JSON profile, keeps it sorted for display and
 * performs purchases. LoadProfile reads the day key and a "goods" object keyed by slot number,
 * builds the items and sorts them, and GetSortedGoods returns that same list instance. The sort
 * order comes from a composite weight built from the slot, the k1 prefix and the price currency
 * plus value, with a quality rank from the second ':'-separated part of k1 breaking ties.
 * PurchaseGoods checks and charges the wallet locally, then sends the server request and reports
 * the reward to analytics.
 */
using System;
using System.Collections.Generic;
using MiniJSON;

public class DailySelectionProfile : IDailySelectionProfile
{
    private string day;
    private List<DailySelectionGoodsItem> goodsList;

    public DailySelectionProfile()
    {
        goodsList = new List<DailySelectionGoodsItem>();
    }

    public void LoadProfile(string content)
    {
        day = string.Empty;
        // Cleared first so a failed parse leaves an empty list rather than the previous day's
        // goods.
        goodsList.Clear();

        try
        {
            var dic = Json.Deserialize(content) as Dictionary<string, object>;
            if (dic != null)
            {
                day = DataUtil.TryGetString(dic, "day");
                // Indexing throws when "goods" is absent, and a non-object value makes the foreach
                // throw. In either case the catch logs the error and any items added before the
                // failure stay in the list.
                var _goodsList = dic["goods"] as Dictionary<string, object>;
                foreach (var pair in _goodsList)
                {
                    var itemDic = pair.Value as Dictionary<string, object>;
                    var goodsItem = new DailySelectionGoodsItem();
                    // The dictionary key is the slot number; a non-numeric key makes int.Parse
                    // throw.
                    goodsItem.slot = int.Parse(pair.Key);
                    goodsItem.k1 = DataUtil.TryGetString(itemDic, "k1");
                    // k2 keeps the raw deserialized value, or 0 when the key is missing.
                    goodsItem.k2 = itemDic.ContainsKey("k2") ? itemDic["k2"] : 0;
                    goodsItem.amount = DataUtil.TryGetInt(itemDic, "amt");
                    goodsItem.isPurchased = DataUtil.TryGetInt(itemDic, "p") == 0 ? false : true;
                    goodsItem.price = DataUtil.ParseCost(DataUtil.TryGetString(itemDic, "price"), ':');
                    this.goodsList.Add(goodsItem);
                }
            }
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogError(e.StackTrace);
        }

        // Runs even after a parse failure, so the partial or empty list is still ordered.
        SortGoods();
    }

    public List<DailySelectionGoodsItem> GetSortedGoods()
    {
        // Returns the internal list itself, so any change a caller makes alters this profile.
        return goodsList;
    }

    private void SortGoods()
    {
        // The sort is ascending, so lower weights are shown first and equal weights fall back to
        // lower quality first.
        goodsList.Sort((x, y) =>
        {
            var xWeight = CalcDisplaySortOrderWeight(x);
            var yWeight = CalcDisplaySortOrderWeight(y);

            if (xWeight == yWeight)
            {
                return CalcDisplaySortOrderQuality(x) - CalcDisplaySortOrderQuality(y);
            }

            return xWeight - yWeight;
        });
    }

    /// <summary>
    /// Example: slot 1, k1 starting with "LT", JB price 300 gives 0 + 20000000 + 1000000 + 300 =
    /// 21000300, and the same item in slot 2 gives 121000300. Slot 1 comes first only while the
    /// other parts sum below 100000000, that is, while the price value stays under 45000000.
    /// </summary>
    private int CalcDisplaySortOrderWeight(DailySelectionGoodsItem goodsItem)
    {
        int weight = 0;
        
        if (goodsItem.slot == 1)
        {
            weight = 0;
        }
        else
        {
            weight += 100000000;
        }

        if (goodsItem.k1.StartsWith("BX", StringComparison.Ordinal))
        {
            weight += 50000000;
        }
        else if (goodsItem.k1.StartsWith("LT", StringComparison.Ordinal))
        {
            weight += 20000000;
        }
        else
        {
            weight += 10000000;
        }

        // Within a currency tier cheaper items come first. The tiers stay apart only while the
        // price value is smaller than the gap to the next tier.
        if (goodsItem.price.CostType == CostType.JB)
        {
            weight += 1000000 + goodsItem.price.Value;
        }
        else if (goodsItem.price.CostType == CostType.ZS)
        {
            weight += 2000000 + goodsItem.price.Value;
        }
        else
        {
            weight += 5000000 + goodsItem.price.Value;
        }

        return weight;
    }

    private int CalcDisplaySortOrderQuality(DailySelectionGoodsItem goodsItem)
    {
        // Example: a k1 of "X:SS" gives arr[1] "SS" and rank 4. A k1 without ':' or with an
        // unlisted code ranks 0, ahead of "MF".
        var arr = goodsItem.k1.Split(':');

        if (arr.Length < 2)
        {
            return 0;
        }

        var qualityLevel = 0;
        
        switch (arr[1])
        {
            case "MF":
                qualityLevel = 1;
                break;
            case "PT":
                qualityLevel = 2;
                break;
            case "XY":
                qualityLevel = 3;
                break;
            case "SS":
                qualityLevel = 4;
                break;
            case "CQ":
                qualityLevel = 5;
                break;
        }

        return qualityLevel;
    }

    public string Day
    {
        get { return day; }
    }

    public DailySelectionGoodsItem GetGoodsItem(int slot)
    {
        for (int i = 0; i < goodsList.Count; i++)
        {
            if (goodsList[i].slot == slot)
            {
                return goodsList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// A missing slot, an item already purchased or too little money all make the method return
    /// without any effect.
    /// </summary>
    public void PurchaseGoods(int slot)
    {
        var item = GetGoodsItem(slot);

        if (item == null)
        {
            return;
        }

        if (item.isPurchased)
        {
            return;
        }

        var price = item.price;

        var isEnough = ProfileMgr.PlayerWallet.IsMoneyEnough(price);

        if (!isEnough)
        {
            return;
        }

        // The wallet is charged locally before the request is sent, so the displayed balance
        // updates at once.
        ProfileMgr.PlayerWallet.ConsumeCost(price);
        
        MonoSingleton<Server>.Inst.HandRequest("DS_Purchase", new object[]{slot});

        GameAnalysis.RewardData(Data_DP(item),GameAnalysis.RewardSource.每日精选);
    }
    
    public RewardContentItem Data_DP(DailySelectionGoodsItem item)
    {
        var reward = new RewardContentItem();
        // Any k1 starting with "LT" is reported as just "LT"; k2 is converted to a string.
        if (System.Text.RegularExpressions.Regex.IsMatch(item.k1, "^LT"))
        {
            reward.k1 = "LT";
        }
        else
        {
            reward.k1 = item.k1;
        }
        reward.k2 = item.k2.ToString();
        reward.amount = item.amount;
        return reward;
    }
}
