/*
 * Loads bulletin entries from a JSON array and answers which are live at a given moment.
 * LoadConfig must run first, since it rebuilds the shared item list that both lookups scan in file
 * order.
 */
using MiniJSON;
using System;
using System.Collections.Generic;

public class BulletinCfgData : IBulletinCfgData, ICfgData
{
    private List<BulletinCfgItem> allItems;

    public BulletinCfgData()
    {
        this.allItems = new List<BulletinCfgItem>();
    }

    public void LoadConfig()
    {
        // Clearing first lets LoadConfig be called again to reload without keeping stale entries.
        this.allItems.Clear();
        string text = ConfigDataHelper.ReadFileContent("bulletin");
        List<object> list = Json.Deserialize(text) as List<object>;
        foreach (object obj in list)
        {
            Dictionary<string, object> dictionary = obj as Dictionary<string, object>;
            BulletinCfgItem bulletinCfgItem = new BulletinCfgItem();
            bulletinCfgItem.id = DataUtil.TryGetInt(dictionary, "id", 0);
            bulletinCfgItem.tag = DataUtil.TryGetString(dictionary, "tag", string.Empty);
            bulletinCfgItem.startTime = DateTime.Parse((string)dictionary["s"]);
            float num = Convert.ToSingle(dictionary["h"]);
            // End time is start plus the fractional hour count, e.g. s at 10:00 with h of 1.5
            // gives 11:30.
            bulletinCfgItem.endTime = bulletinCfgItem.startTime.AddHours((double)num);
            bulletinCfgItem.reward = DataUtil.TryGetString(dictionary, "reward", string.Empty);
            // Stored in seconds, so a value of 2 becomes 7200; a missing key gives 0.
            bulletinCfgItem.hideAfterCheck = DataUtil.TryGetInt(dictionary, "hideAfterCheck", 0) * 60 * 60;
            this.allItems.Add(bulletinCfgItem);
        }
    }

    public List<BulletinCfgItem> GetAllActiveBulletin(DateTime dateTime)
    {
        List<BulletinCfgItem> list = new List<BulletinCfgItem>();
        for (int i = 0; i < this.allItems.Count; i++)
        {
            BulletinCfgItem bulletinCfgItem = this.allItems[i];
            // Both bounds are exclusive, so a moment exactly at startTime or endTime counts as
            // inactive.
            if (dateTime > bulletinCfgItem.startTime && dateTime < bulletinCfgItem.endTime)
            {
                list.Add(bulletinCfgItem);
            }
        }
        return list;
    }

    public BulletinCfgItem GetBulletinCfgItem(int id)
    {
        for (int i = 0; i < this.allItems.Count; i++)
        {
            BulletinCfgItem bulletinCfgItem = this.allItems[i];
            // Returns the first entry with a matching id, so a duplicate id later in the file is
            // never reached; null means no match.
            if (bulletinCfgItem.id == id)
            {
                return bulletinCfgItem;
            }
        }
        return null;
    }
}
