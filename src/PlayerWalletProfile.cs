/*
 * Holds the player's three currency balances and applies affordability checks, gains and spending
 * for lists of costs. Each list operation builds a scratch dictionary keyed by cost type. A type's
 * entry is seeded from the current balance the first time that type appears, and every list entry
 * is then folded into it. RefreshMoney writes the totals back through the property setters only
 * after the whole list is processed. Entries of the same type share one running total, so a list
 * with two gold costs is judged and applied as their sum.
 */
using UnityEngine;
using MiniJSON;
using System.Collections.Generic;
using XLua;

[Hotfix]
public class PlayerWalletProfile : IPlayerWalletProfile
{
    /// <summary>
    /// Backing fields for the balances; the public setters keep each one at zero or above.
    /// </summary>
    private int _gold;
    private int _diamond;
    private int _metal;

    public PlayerWalletProfile()
    {
    }

    public int Gold
    {
        get { return _gold; }
        // A negative value is stored as 0, so loads, refreshes and direct writes all go through
        // this floor.
        set { _gold = value < 0 ? 0 : value; }
    }

    public int Diamond
    {
        get { return _diamond; }
        set { _diamond = value < 0 ? 0 : value; }
    }

    public int Metal
    {
        get { return _metal; }
        set { _metal = value < 0 ? 0 : value; }
    }

    /// <summary>
    /// Saved values pass through the clamping setter, so a negative saved balance loads as zero.
    /// </summary>
    public void LoadGold(int value)
    {
        Gold = value;
    }

    public void LoadDiamond(int value)
    {
        Diamond = value;
    }

    public void LoadMetal(int value)
    {
        Metal = value;
    }

    /// <summary>
    /// 金币、钻石是否足够
    /// </summary>
    public bool IsMoneyEnough(CostType costyType, int costValue)
    {
        return IsMoneyEnough(new Cost(costyType, costValue));
    }

    public bool IsMoneyEnough(Cost cost)
    {
        return IsMoneyEnough(new List<Cost>() { cost });
    }

    /// <summary>
    /// Keeps a remaining balance per type and checks each cost against what is left after earlier
    /// costs of that type. Example: with gold 100 and costs [gold 60, gold 50], the first passes
    /// (100 ≥ 60, leaving 40) and the second fails (40 &lt; 50), so the result is false. An empty
    /// list returns true, and the wallet itself is never changed here.
    /// </summary>
    public bool IsMoneyEnough(List<Cost> costList)
    {
        bool isEnough = true;
        Dictionary<CostType, int> restValDic = new Dictionary<CostType, int>();
        for (int costIdx = 0; costIdx < costList.Count; costIdx++)
        {
            Cost cost = costList[costIdx];
            int restVal = GetRestVal(restValDic, cost.CostType);
            if (restVal < cost.Value)
            {
                isEnough = false;
                break;
            }
            ReduceFromRest(restValDic, cost.CostType, cost.Value);
        }
        return isEnough;
    }

    // 将列表中的Cost增加到当前消费剩余值里面
    public void IncreaseMoney(List<Cost> costList)
    {
        // Sums all values per type on top of the current balance and writes once; with gold 10 and
        // [gold 5, gold 7], gold becomes 22. A negative value lowers the total, and the setter
        // floors the result at zero.
        Dictionary<CostType, int> restValDic = new Dictionary<CostType, int>();
        for (int costIdx = 0; costIdx < costList.Count; costIdx++)
        {
            Cost cost = costList[costIdx];
            int restVal = GetRestVal(restValDic, cost.CostType);
            restValDic[cost.CostType] = restVal + cost.Value;
        }
        RefreshMoney(restValDic);
    }

    public void IncreaseMoney(CostType costType, int value)
    {
        IncreaseMoney(new List<Cost>() { new Cost(costType, value) });
    }

    // 消费
    public void ConsumeCost(Cost cost)
    {
        ConsumeCost(new List<Cost>() { cost });
    }

    /// <summary>
    /// Does not check whether funds suffice: each subtraction floors at zero, so spending 80 from
    /// 50 gold leaves 0. Callers that need a refusal must call IsMoneyEnough first.
    /// </summary>
    public void ConsumeCost(List<Cost> costList)
    {
        Dictionary<CostType, int> restValDic = new Dictionary<CostType, int>();
        for (int costIdx = 0; costIdx < costList.Count; costIdx++)
        {
            Cost cost = costList[costIdx];
            ReduceFromRest(restValDic, cost.CostType, cost.Value);
        }
        RefreshMoney(restValDic);
    }

    // 从restValDic中扣除costVal数量的costType类型的剩余值
    private void ReduceFromRest(Dictionary<CostType, int> restValDic, CostType costType, int costVal)
    {
        int restVal = 0;
        // Seeds the running total from the wallet the first time a type appears, so the deduction
        // applies to the real balance.
        if (!restValDic.ContainsKey(costType))
        {
            restValDic[costType] = GetOwnVal(costType);
        }
        if (restValDic.TryGetValue(costType, out restVal))
        {
            restVal -= costVal;
            // The remainder is floored at zero, which is why overspending in ConsumeCost cannot go
            // negative.
            if (restVal < 0) restVal = 0;
        }
        else
        {
            restVal = 0;
        }
        restValDic[costType] = restVal;
    }

    /// <summary>
    /// Returns the running remainder for a type, seeding it from the wallet on first access so
    /// later lookups in the same pass see earlier deductions.
    /// </summary>
    private int GetRestVal(Dictionary<CostType, int> ownValDic, CostType costType)
    {
        int restVal = 0;
        if (!ownValDic.TryGetValue(costType, out restVal))
        {
            restVal = GetOwnVal(costType);
            ownValDic[costType] = restVal;
        }
        return restVal;
    }

    //从钱包获取对应type的值
    private int GetOwnVal(CostType costType)
    {
        int restVal = 0;
        // A type other than gold, diamond or metal reads as 0, so a positive cost of such a type
        // is never affordable.
        switch (costType)
        {
            case CostType.JB:
                restVal = Gold;
                break;
            case CostType.ZS:
                restVal = Diamond;
                break;
            case CostType.LJ:
                restVal = Metal;
                break;
        }
        return restVal;
    }

    private void RefreshMoney(Dictionary<CostType, int> restValDic)
    {
        foreach (KeyValuePair<CostType, int> restValEntry in restValDic)
        {
            RefreshMoney(restValEntry.Key, restValEntry.Value);
        }
    }

    private void RefreshMoney(CostType costType, int costVal)
    {
        switch (costType)
        {
            case CostType.JB:
                Gold =  costVal;
                break;
            case CostType.ZS:
                Diamond =  costVal;
                break;
            case CostType.LJ:
                Metal =  costVal;
                break;
            // Values for unrecognised types are logged and dropped instead of being stored.
            default:
                Debug.LogError("资源未定义: " + costType);
                break;
        }
    }
}
