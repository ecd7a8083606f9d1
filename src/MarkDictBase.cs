/*
 * Keeps int-to-int mark states for ids, stored as a JSON string in a property of a profile object.
 * Load fills the dictionary from that property. Every change through AddUnlockData,
 * RemoveUnlockData, the indexer setter or Clear writes the dictionary back with SaveData.
 * Subclasses give the values their meanings, and some override SaveData to notify MarkUpdata for
 * the garage or activity marks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LitJson;
using XLua;

[Hotfix]
public class MarkDictBase
{
    protected Dictionary<int, int> dict;

    private object obj;
    private System.Reflection.PropertyInfo property;

    public MarkDictBase(object obj, string property)
    {
        dict = new Dictionary<int, int>();
        this.obj = obj;
        // The property is looked up on the local user profile's type but read and written on obj,
        // so obj must expose a property of that name on that type.
        this.property = ProfileMgr.LocalUserProfile.GetType().GetProperty(property);
    }

    public virtual int Count
    {
        get { return dict.Count; }
    }

    public void Load()
    {
        string jsonStr = property.GetValue(obj, null).ToString();
        Dictionary<string, object> data = MiniJSON.Json.Deserialize(jsonStr) as Dictionary<string, object>;
        if (data != null)
        {
            foreach (var item in data)
            {
                // Keys and values are parsed from the JSON. A key already in the dictionary makes
                // Add throw, and a property that does not deserialize to an object loads nothing.
                dict.Add(int.Parse(item.Key), int.Parse(item.Value.ToString()));
            }
        }
    }

    public virtual void SaveData()
    {
        property.SetValue(obj, MiniJSON.Json.Serialize(dict), null);
    }

    public void AddUnlockData(List<int> id, int value = 0)
    {
        // An empty list returns early without saving.
        if (id.Count == 0)
        {
            return;
        }
        for (int i = 0; i < id.Count; i++)
        {
            if (dict.ContainsKey(id[i]))
            {
                dict[id[i]] = value;
            }
            else
            {
                dict.Add(id[i], value);
            }
        }
        SaveData();
    }

    public virtual void RemoveUnlockData(int id)
    {
        dict.Remove(id);
        SaveData();
    }

    public bool ContainsKey(int id)
    {
        return dict.ContainsKey(id);
    }

    /// <summary>
    /// 是否需要标记
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public virtual bool IsNeedMark(int id)
    {
        return dict.ContainsKey(id);
    }

    public int this[int id]
    {
        get
        {
            // A missing id reads as -1.
            if (dict.ContainsKey(id))
            {
                return dict[id];
            }
            return -1;
        }
        set
        {
            if (dict.ContainsKey(id))
            {
                if (dict[id] == value)
                {
                    // Setting the value already stored returns before SaveData, so no write-back
                    // or notification happens.
                    return;
                }
                else
                {
                    dict[id] = value;
                }
            }
            else
            {
                dict.Add(id, value);
            }
            SaveData();
        }
    }

    public void Clear()
    {
        dict.Clear();
        SaveData();
    }

}

[Hotfix]
public class GarageDict : MarkDictBase
{
    public GarageDict(object obj, string property)
        : base(obj, property)
    {
    }

    public override void SaveData()
    {
        base.SaveData();
        MonoSingleton<MarkUpdata>.Inst.Garage();
    }
}

[Hotfix]
public class TankDict : MarkDictBase
{
    public TankDict(object obj, string property)
        : base(obj, property)
    {
    }

    public int GetNewestTank()
    {
        // The newest tank is the last entry with value 1 in the dictionary's enumeration order,
        // and -1 when no entry has that value.
        var newestItem = dict.Where(item => item.Value == 1).ToList();
        if (newestItem.Count == 0)
        {
            return -1;
        }
        var id = newestItem.Last().Key;
        return id;
    }

    public int UnlockTankCount
    {
        get { return dict.Where(item => item.Value == 0).Count(); }
    }

    public int NewTankCount
    {
        get { return dict.Where(item => item.Value == 1 || item.Value == 2).Count(); }
    }

    /// <summary>
    /// 是否解锁
    /// </summary>
    public bool IsAlreadyUnlock(int id)
    {
        // Value 4 marks a tank whose mark is cleared, and such entries are left out of Count and
        // IsNeedMark.
        return dict.ContainsKey(id) && dict[id] == 4;
    }

    public override void RemoveUnlockData(int id)
    {
        // Instead of deleting, the id is set to 4 so it stays recorded. The indexer assignment
        // also adds the id if it is absent.
        dict[id] = 4;
        SaveData();
    }

    public override bool IsNeedMark(int id)
    {
        return dict.ContainsKey(id) && dict[id] != 4;
    }

    public override int Count
    {
        get { return dict.Where(item => item.Value != 4).Count(); }
    }
}

[Hotfix]
public class BulletinDict : MarkDictBase
{
    public BulletinDict(object obj, string property)
        : base(obj, property)
    {
    }

    public void Check()
    {
        // Ids shown now but not yet known get 2 if the bulletin has a reward, else 1. Ids no
        // longer shown are dropped, and then a single save runs.
        List<BulletinCfgItem> needDisplayBulletin = ProfileMgr.BulletinProfile.GetAllNeedDisplayBulletin();

        List<int> oldList = new List<int>();
        oldList.Capacity = needDisplayBulletin.Count;

        foreach (BulletinCfgItem item in needDisplayBulletin)
        {
            oldList.Add(item.id);
            if (!dict.ContainsKey(item.id))
            {
                if (!string.IsNullOrEmpty(item.reward))
                {
                    dict.Add(item.id, 2);
                }
                else
                {
                    dict.Add(item.id, 1);
                }
            }
        }

        // Removals are collected first because the dictionary cannot be changed while it is being
        // enumerated.
        List<int> removeList = new List<int>();
        foreach (var kvp in dict)
        {
            if (!oldList.Contains(kvp.Key))
            {
                removeList.Add(kvp.Key);
            }
        }

        foreach (var removeId in removeList)
        {
            dict.Remove(removeId);
        }

        SaveData();
    }

    public override int Count
    {
        get
        {
            return dict.Where(item => item.Value != 0).Count();
        }
    }

    public override void SaveData()
    {
        base.SaveData();
        MonoSingleton<MarkUpdata>.Inst.Activity();
    }

    public override bool IsNeedMark(int id)
    {
        // Only positive values count, so an id set to 0 stays known but unmarked.
        if (base.IsNeedMark(id) && dict[id] > 0)
        {
            return true;
        }
        return false;
    }
}
