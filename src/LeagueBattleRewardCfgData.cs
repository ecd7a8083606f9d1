/*
 * Builds a table from league level to gold reward out of the "leagueBattleRewardData" JSON object.
 * Each key is a level number, and each value holds a "JB" amount. CalcPvpRewardGoldAmount reads
 * that table and gives 0 for any level the table lacks.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

/// <summary>
/// 对战掉宝奖励表
/// </summary>
public class LeagueBattleRewardCfgData : ILeagueBattleRewardCfgData, ICfgData
{
    private Dictionary<int, int> rewardGold;

    public LeagueBattleRewardCfgData()
    {
        rewardGold = new Dictionary<int, int>();
    }

    public void LoadConfig()
    {
        rewardGold.Clear();
        // If any step fails, for example a key that is not an integer, only the stack trace is
        // logged. Levels read before the failure stay in the table.
        try
        {
            var strContent = ConfigDataHelper.ReadFileContent("leagueBattleRewardData");
            var allDict = Json.Deserialize(strContent) as Dictionary<string, object>;
            if (allDict != null)
                foreach (var kv in allDict)
                {
                    int leve = int.Parse(kv.Key);
                    var leveDict = kv.Value as Dictionary<string, object>;
                    // A level without a "JB" entry is stored with 0 gold.
                    var gold = DataUtil.TryGetInt(leveDict, "JB", 0);
                    rewardGold[leve] = gold;
                }
        }
        catch (Exception e)
        {
            Debug.LogError(e.StackTrace);
        }
    }
    
    /// <summary>
    /// 计算宝箱奖励的金币数量
    /// </summary>
    /// <param name="leagueLevel"></param>
    /// <returns></returns>
    public int CalcPvpRewardGoldAmount(int leagueLevel)
    {
        int amount = 0;
        // A level that is not in the table gives 0 gold.
        if (!rewardGold.TryGetValue(leagueLevel, out amount))
        {
            amount = 0;
        }

        return amount;
    }
}
