/*
 * Tracks a blueprint count per tank id. LoadProfile rebuilds the counts from a JSON object whose
 * keys are numeric strings. GetOwnBlueprint reads a count with 0 for unknown ids, and AddBlueprint
 * and SubBlueprint build on it to change counts. BackupBlueprint copies the current counts into a
 * caller's dictionary.
 */
using MiniJSON;
using System;
using System.Collections.Generic;

public class BlueprintProfile : IBlueprintProfile
{
    private Dictionary<int, int> dataDic = new Dictionary<int, int>();

    public void LoadProfile(string content)
    {
        // Cleared before parsing, so a non-object load leaves it empty, and an exception leaves
        // only the entries read before it.
        this.dataDic.Clear();
        try
        {
            object obj = Json.Deserialize(content);
            Dictionary<string, object> dictionary = obj as Dictionary<string, object>;
            if (dictionary != null)
            {
                using (Dictionary<string, object>.Enumerator enumerator = dictionary.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        KeyValuePair<string, object> current = enumerator.Current;
                        int key = 0;
                        // Non-numeric keys such as "abc" are skipped; "07" and "7" both parse to
                        // 7, so whichever comes later wins.
                        if (int.TryParse(current.Key, out key))
                        {
                            this.dataDic[key] = Convert.ToInt32(current.Value);
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Debugger.LogErrorFormat("蓝图存档解析错误: {0}", new object[]
            {
                ex.StackTrace
            });
        }
    }

    public int GetOwnBlueprint(int tankId)
    {
        int result = 0;
        if (!this.dataDic.TryGetValue(tankId, out result))
        {
            result = 0;
        }
        return result;
    }

    public void AddBlueprint(int tankId, int addAmount)
    {
        this.dataDic[tankId] = this.GetOwnBlueprint(tankId) + addAmount;
    }

    public bool SubBlueprint(int tankId, int subAmount)
    {
        int ownBlueprint = this.GetOwnBlueprint(tankId);
        // With too few blueprints nothing changes: owning 2 and subtracting 3 returns false and
        // keeps 2. Subtracting exactly 2 stores 0 and returns true.
        if (ownBlueprint >= subAmount)
        {
            this.dataDic[tankId] = ownBlueprint - subAmount;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Merges into the caller's dictionary, overwriting matching ids and keeping the others.
    /// </summary>
    public void BackupBlueprint(Dictionary<int, int> backupToDic)
    {
        if (backupToDic == null)
        {
            return;
        }
        using (Dictionary<int, int>.Enumerator enumerator = this.dataDic.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                KeyValuePair<int, int> current = enumerator.Current;
                backupToDic[current.Key] = current.Value;
            }
        }
    }
}
