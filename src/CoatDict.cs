/*
 * Keeps coat marks keyed by coat id: Check adds newly opened time-limited coats with value 1 and
 * removes those no longer open, Count reports how many have value 1, and See clears every value to
 * 0 and saves.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 涂装提示
/// </summary>
public class CoatDict : MarkDictBase
{
    public CoatDict(object obj, string property) : base(obj, property) { }
    /// <summary>
    /// 需要显示的提示数量
    /// </summary>
    public override int Count
    {
        get
        {   // 返回值为1(新增)的数量
            // Only value 1 counts here, while IsNeedMark accepts any nonzero value.
            return dict.Where(item => item.Value == 1).Count();
        }
    }

    public void See()
    {// 查看后全部取消
        // Keys are copied first so values are not set while the key collection is being
        // enumerated.
        int[] keys = new int[dict.Count];
        dict.Keys.CopyTo(keys, 0);
        foreach (var item in keys)
        {
            dict[item] = 0;
        }
        SaveData();
    }

    /// <summary>
    /// 检测当前限时涂装是否在是否已经开启/过期
    /// 刷新红点
    /// </summary>
    public void Check()
    {
        var coatCfg = CfgDataCollection.GetCoatCfgData(true);
        var localCoatProfile = ProfileMgr.CoatProfile;
        // 临时涂装添加提示
        var unlockItems = new List<int>();
        var regTime = MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime;
        foreach (var id in coatCfg.AllCoat)
        {
            var cfg = coatCfg.GetCoatCfgInfo(id);
            if (cfg.etcInfo.timeLimit == 1)
            {
                if (cfg.IsOpen(regTime))
                {
                    if (!ContainsKey(id))
                    {
                        unlockItems.Add(id);
                    }
                }
                else
                {
                    // A time-limited coat that is not open loses its entry entirely.
                    dict.Remove(id);
                }
            }
        }
        if (unlockItems.Count != 0)
        {
            AddUnlockData(unlockItems, 1);
        }
        else
        {
            // Saves the removals even when nothing new was added.
            SaveData();
        }
    }

    public override bool IsNeedMark(int id)
    {
        return dict.ContainsKey(id) && dict[id] != 0;
    }
}
