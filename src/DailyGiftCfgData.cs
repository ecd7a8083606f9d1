/*
 * Loads weekly gift periods from the dailyGift JSON and answers how long until the next one opens.
 * Each period holds open and close offsets in seconds into the week, and LoadConfig sorts them by
 * open offset so TimeToNextNearestPeriod can take the first period opening after the given time.
 */
using MiniJSON;
using System;
using System.Collections.Generic;

public class DailyGiftCfgData : IDailyGiftCfgData, ICfgData
{
    private List<TimePeriod> allPeriod;
    private int interval;

    public DailyGiftCfgData()
    {
        this.allPeriod = new List<TimePeriod>();
    }

    public List<TimePeriod> GetAllPeriod()
    {
        return this.allPeriod;
    }

    public int Interval
    {
        get
        {
            return this.interval;
        }
    }

    public int Score { get; private set; }

    public void LoadConfig()
    {
        this.allPeriod.Clear();
        string text = ConfigDataHelper.ReadFileContent("dailyGift");
        Dictionary<string, object> dictionary = Json.Deserialize(text) as Dictionary<string, object>;
        if (dictionary != null)
        {
            // Missing keys fall back to 99999 for the interval and 0 for the score.
            this.interval = DataUtil.TryGetInt(dictionary, "interval", 99999);
            this.Score = DataUtil.TryGetInt(dictionary, "score", 0);
            Dictionary<string, object> dictionary2 = dictionary["period"] as Dictionary<string, object>;
            foreach (KeyValuePair<string, object> keyValuePair in dictionary2)
            {
                Dictionary<string, object> rootDic = keyValuePair.Value as Dictionary<string, object>;
                TimePeriod timePeriod = new TimePeriod();
                timePeriod.openOffset = DailyGiftCfgData.ReadTime("from", rootDic);
                // closeOffset is the open offset plus the sustain length, both as returned by
                // ReadTime.
                timePeriod.closeOffset = timePeriod.openOffset + DailyGiftCfgData.ReadTime("sustain", rootDic);
                this.allPeriod.Add(timePeriod);
            }
        }
        this.allPeriod.Sort((TimePeriod x, TimePeriod y) => x.openOffset - y.openOffset);
    }

    public double TimeToNextNearestPeriod(double totalSecFromMonday)
    {
        double num = -1.0;
        for (int i = 0; i < this.allPeriod.Count; i++)
        {
            TimePeriod timePeriod = this.allPeriod[i];
            if (timePeriod.openOffset > totalSecFromMonday)
            {
                num = timePeriod.openOffset - totalSecFromMonday;
                break;
            }
        }
        // No period opens later this week, so the wait runs to the week's end and on to the first
        // period: with a 604800-second week, time 604000 and a first open offset of 3600 give 800
        // + 3600 = 4400; with no periods it is just the time left in the week.
        if (num < 0.0)
        {
            int num2 = 604800;
            totalSecFromMonday %= (double)num2;
            num = (double)num2 - totalSecFromMonday + (double)((this.allPeriod.Count <= 0) ? 0 : this.allPeriod[0].openOffset);
        }
        return num;
    }

    public static int ReadTime(string key, Dictionary<string, object> rootDic)
    {
        int result = 0;
        if (rootDic.ContainsKey(key))
        {
            Dictionary<string, object> dictionary = (Dictionary<string, object>)rootDic[key];
            // A missing key gives 0; otherwise the d, h and m entries are parsed as integers and
            // passed to TimeManager.CalcTotalSeconds.
            result = TimeManager.CalcTotalSeconds(int.Parse(dictionary["d"].ToString()), int.Parse(dictionary["h"].ToString()), int.Parse(dictionary["m"].ToString()));
        }
        return result;
    }
}
