/*
 * Loads reward schemes from the dailyLoginRwd JSON, an array of string arrays, and returns a whole
 * scheme or a single reward from one by index.
 */
using MiniJSON;
using System;
using System.Collections.Generic;
using UnityEngine;

public class DailyLoginRwdCfgData : IDailyLoginRwdCfgData, ICfgData
{
    private List<List<string>> rewardList;

    public DailyLoginRwdCfgData()
    {
        this.rewardList = new List<List<string>>();
    }

    public void LoadConfig()
    {
        this.rewardList.Clear();
        string text = ConfigDataHelper.ReadFileContent("dailyLoginRwd");
        List<object> list = Json.Deserialize(text) as List<object>;
        foreach (object obj in list)
        {
            List<object> list2 = obj as List<object>;
            List<string> list3 = new List<string>();
            foreach (object obj2 in list2)
            {
                list3.Add((string)obj2);
            }
            this.rewardList.Add(list3);
        }
    }

    public List<string> GetWeeklyRewardScheme(int schemeIdx)
    {
        if (this.rewardList.Count > 0)
        {
            // Out-of-range scheme indexes are clamped, so -1 gives scheme 0 and 9 with three
            // schemes gives scheme 2.
            schemeIdx = Mathf.Clamp(schemeIdx, 0, this.rewardList.Count - 1);
            return this.rewardList[schemeIdx];
        }
        // With nothing loaded a new empty list is returned, so this method never returns null.
        return new List<string>();
    }

    public string GetDailyReward(int schemeIdx, int rewardIdx)
    {
        if (rewardIdx < 0)
        {
            return string.Empty;
        }
        List<string> weeklyRewardScheme = this.GetWeeklyRewardScheme(schemeIdx);
        if (weeklyRewardScheme == null)
        {
            return string.Empty;
        }
        // Reward indexes past the end of the scheme give an empty string rather than throwing.
        if (rewardIdx < weeklyRewardScheme.Count)
        {
            return weeklyRewardScheme[rewardIdx];
        }
        return string.Empty;
    }
}
