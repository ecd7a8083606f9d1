/*
 * Loads daily reward periods from the dailyPeriodRwd JSON and finds which one covers a given time
 * of day. Each item stores a start offset and a duration in seconds; GetActivePeriod and GetPeriod
 * scan the list in file order and return the first match or null.
 */
using MiniJSON;
using System;
using System.Collections.Generic;

public class DailyPeriodRwdCfgData : IDailyPeriodRwdCfgData, ICfgData
{
    private List<DailyPeriodRwdCfgItem> allItems;

    public DailyPeriodRwdCfgData()
    {
        this.allItems = new List<DailyPeriodRwdCfgItem>();
    }

    public void LoadConfig()
    {
        this.allItems.Clear();
        string text = ConfigDataHelper.ReadFileContent("dailyPeriodRwd");
        List<object> list = Json.Deserialize(text) as List<object>;
        foreach (object obj in list)
        {
            Dictionary<string, object> dictionary = obj as Dictionary<string, object>;
            DailyPeriodRwdCfgItem dailyPeriodRwdCfgItem = new DailyPeriodRwdCfgItem();
            dailyPeriodRwdCfgItem.id = DataUtil.TryGetInt(dictionary, "id", 0);
            // Items with a negative id are skipped entirely; a missing id gives 0 and is kept.
            if (dailyPeriodRwdCfgItem.id >= 0)
            {
                dailyPeriodRwdCfgItem.tag = DataUtil.TryGetString(dictionary, "tag", string.Empty);
                // Both values are multiplied by 3600, so 9.5 becomes 34200 seconds.
                dailyPeriodRwdCfgItem.startOffset = Convert.ToSingle(dictionary["s"]) * 60f * 60f;
                dailyPeriodRwdCfgItem.sustain = Convert.ToSingle(dictionary["h"]) * 60f * 60f;
                dailyPeriodRwdCfgItem.reward = DataUtil.TryGetString(dictionary, "rwd", string.Empty);
                this.allItems.Add(dailyPeriodRwdCfgItem);
            }
        }
    }

    public DailyPeriodRwdCfgItem GetActivePeriod(DateTime dateTime)
    {
        for (int i = 0; i < this.allItems.Count; i++)
        {
            DailyPeriodRwdCfgItem dailyPeriodRwdCfgItem = this.allItems[i];
            // Seconds into the day of dateTime, ignoring its date, e.g. 10:30:15 gives 37815.
            int num = dateTime.Hour * 60 * 60 + dateTime.Minute * 60 + dateTime.Second;
            // Both ends are exclusive, so a time exactly at the start or at start plus sustain
            // falls outside the period.
            if (num > dailyPeriodRwdCfgItem.startOffset && num < dailyPeriodRwdCfgItem.startOffset + dailyPeriodRwdCfgItem.sustain)
            {
                return dailyPeriodRwdCfgItem;
            }
        }
        return null;
    }

    public DailyPeriodRwdCfgItem GetPeriod(int id)
    {
        foreach (DailyPeriodRwdCfgItem current in this.allItems)
        {
            if (current.id == id)
            {
                return current;
            }
        }
        return null;
    }

    public List<DailyPeriodRwdCfgItem> GetAllPeriod()
    {
        return this.allItems;
    }
}
