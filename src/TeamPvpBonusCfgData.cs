/*
 * Tracks a weekly team PvP bonus activity and its kill-based bonus levels. LoadConfig reads the
 * open and close windows, stored as seconds from the start of the week, and a daily kill limit. It
 * then reads the kills needed for each bonus level, keeping the highest level number as maxLevel.
 * CheckActivityState places the current server time in one window, and IsOpening and IsClosing
 * each call it afresh. GetMinKills supplies the per-level thresholds that the level and progress
 * methods combine.
 */
using MiniJSON;
using System;
using System.Collections.Generic;
using UnityEngine;

public class TeamPvpBonusCfgData : ITeamPvpBonusCfgData, ICfgData
{
    private int openFromTime;
    private int openToTime;
    private int closeFromTime;
    private int closeToTime;
    private Dictionary<int, int> bonusStageDic = new Dictionary<int, int>();
    private int maxLevel;
    public const int State_Open = 1;
    public const int State_Close = 2;
    private int killsLimitPerDay;

    public TeamPvpBonusCfgData()
    {
    }

    public void CheckActivityState(out int state, out int time2Finish)
    {
        DateTime serverDateTimeAtServerTimezone = MonoSingleton<TimeManager>.Inst.ServerDateTimeAtServerTimezone;
        DateTime weekFirstDay = TimeManager.GetWeekFirstDay(serverDateTimeAtServerTimezone);
        // Seconds elapsed since the week's first day on the server clock, comparable with the
        // configured window offsets.
        TimeSpan span = (TimeSpan) (serverDateTimeAtServerTimezone - weekFirstDay);
        double totalSeconds = span.TotalSeconds;
        // Both bounds are exclusive, and the open window is checked first, so an overlap reports
        // open; outside both windows the state is 0. With openToTime 172800 and 170000 seconds
        // elapsed, time2Finish is 2800.
        if ((totalSeconds > this.openFromTime) && (totalSeconds < this.openToTime))
        {
            state = 1;
            time2Finish = ((int) (this.openToTime - totalSeconds));
        }
        else if ((totalSeconds > this.closeFromTime) && (totalSeconds < this.closeToTime))
        {
            state = 2;
            time2Finish = ((int) (this.closeToTime - totalSeconds));
        }
        else
        {
            state = 0;
            time2Finish = 0;
        }
    }

    public int GetMinKills(int _level)
    {
        if (_level < 1)
        {
            return 0;
        }
        // Levels above the top, and gaps in the table, return int.MaxValue as a threshold that can
        // never be reached.
        if (_level > this.maxLevel)
        {
            return 0x7fffffff;
        }
        _level = Mathf.Clamp(_level, 1, this.maxLevel);
        int num = 0;
        if (!this.bonusStageDic.TryGetValue(_level, out num))
        {
            num = 0x7fffffff;
        }
        return num;
    }

    public int GetLevelUpNeedKills(int _level)
    {
        // At or past the top level, int.MaxValue as the divisor keeps the computed progress near
        // zero.
        if (_level >= this.MaxLevel)
        {
            return 0x7fffffff;
        }
        return (this.GetMinKills(_level + 1) - this.GetMinKills(_level));
    }

    public int GetBonusLevel(int kills)
    {
        int num = 0;
        // There is no early break, so the last level whose threshold is met wins. With thresholds
        // 0, 10 and 25 for levels 1 to 3, 12 kills give level 2, and kills below level 1's
        // threshold give 0.
        for (int i = 1; i <= this.maxLevel; i++)
        {
            if (kills >= this.GetMinKills(i))
            {
                num = i;
            }
        }
        return num;
    }

    public float CalcBonusLevelProgress(int kills)
    {
        if (kills < 0)
        {
            kills = 0;
        }
        int bonusLevel = this.GetBonusLevel(kills);
        // With thresholds 10 and 25 and 12 kills, the result is (12-10)/15, about 0.13. At level
        // 0, GetMinKills(0) is 0, so the divisor is level 1's threshold.
        return (((float) (kills - this.GetMinKills(bonusLevel))) / ((float) this.GetLevelUpNeedKills(bonusLevel)));
    }

    private void LoadTeamPvpBonusData()
    {
        string str = ConfigDataHelper.ReadFileContent("teamPvpBonus");
        Dictionary<string, object> dictionary = Json.Deserialize(str) as Dictionary<string, object>;
        foreach (KeyValuePair<string, object> pair in dictionary)
        {
            int key = int.Parse(pair.Key);
            Dictionary<string, object> dictionary2 = pair.Value as Dictionary<string, object>;
            int num2 = DataUtil.TryGetInt(dictionary2, "kills", 0);
            // Neither this table nor maxLevel is reset, so calling LoadConfig again merges entries
            // and keeps the previous maximum.
            this.bonusStageDic[key] = num2;
            if (key > this.maxLevel)
            {
                this.maxLevel = key;
            }
        }
    }

    private void LoadTeamPvpBonusLimitData()
    {
        string str = ConfigDataHelper.ReadFileContent("teamPvpBonusLimit");
        Dictionary<string, object> root = Json.Deserialize(str) as Dictionary<string, object>;
        // Both the open and close sections must exist, because the indexer throws on a missing
        // key; lpp defaults to 50.
        Dictionary<string, object> rootDic = root["open"] as Dictionary<string, object>;
        this.openFromTime = ReadTime("from", rootDic);
        this.openToTime = ReadTime("to", rootDic);
        rootDic = root["close"] as Dictionary<string, object>;
        this.closeFromTime = ReadTime("from", rootDic);
        this.closeToTime = ReadTime("to", rootDic);
        this.killsLimitPerDay = DataUtil.TryGetInt(root, "lpp", 50);
    }

    public void LoadConfig()
    {
        this.LoadTeamPvpBonusLimitData();
        this.LoadTeamPvpBonusData();
    }

    public static int ReadTime(string key, Dictionary<string, object> rootDic)
    {
        int num = 0;
        if (rootDic.ContainsKey(key))
        {
            Dictionary<string, object> dictionary = (Dictionary<string, object>) rootDic[key];
            // A missing key gives an offset of 0; days, hours and minutes are parsed from their
            // string forms.
            num = TimeManager.CalcTotalSeconds(int.Parse(dictionary["days"].ToString()), int.Parse(dictionary["hours"].ToString()), int.Parse(dictionary["minutes"].ToString()));
        }
        return num;
    }

    public bool IsClosing()
    {
        int num;
        int num2;
        this.CheckActivityState(out num, out num2);
        return (num == 2);
    }

    public bool IsOpening()
    {
        int num;
        int num2;
        this.CheckActivityState(out num, out num2);
        return (num == 1);
    }

    public int KillsLimitPerDay
    {
        get
        {
            return this.killsLimitPerDay;
        }
    }

    public int MaxLevel
    {
        get
        {
            return this.maxLevel;
        }
    }
}
