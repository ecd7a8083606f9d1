/*
 * Maps a medal count to a league level through each level's minimum medal threshold, loaded from
 * the "LeagueData" asset. From that level it derives per-level properties, display values and
 * progress toward the next level. LoadConfig must run first, both to load the data and to set
 * MaxLevel, which bounds every level loop and clamp.
 */
using UnityEngine;

/// <summary>
/// 天梯配置表数据
/// </summary>
public class LeagueCfgData : ILeagueCfgData, ICfgData
{
    /// <summary>
    /// MaxLevel starts at 0 and is never reset, so a reload can only raise it.
    /// </summary>
    public int MaxLevel { get; private set; }
    private LeagueData _leagueData;
    
    public void LoadConfig()
    {
        _leagueData = Loader.ScriptableConfigLoader<LeagueData>("LeagueData");
        foreach (var item in _leagueData.MedalDataDic.Keys)
        {
            // MaxLevel becomes the largest level key present in the medal table.
            if (item > MaxLevel)
            {
                MaxLevel = item;
            }
        }
    }
    
    /// <summary>
    /// 获取指定等级的最低勋章量
    /// </summary>
    /// <returns></returns>
    public int GetMinMedal(int level)
    {
        level = Mathf.Clamp(level, 1, MaxLevel);
        int medal = 0;
        if (!_leagueData.MedalDataDic.TryGetValue(level, out medal))
        {
            // A level missing from the table gets int.MaxValue, so GetLevel can never reach it.
            medal = int.MaxValue;
        }

        return medal;
    }

    /// <summary>
    /// 获得指定勋章量表示的等级
    /// 1级的最低量是0
    /// </summary>
    /// <returns></returns>
    public int GetLevel(int medal)
    {
        int finalLevel = 1;
        // Every level is checked, with no early exit, and the highest level whose threshold the
        // medal count meets wins. With thresholds 1:0, 2:100 and 3:250, a count of 180 gives level
        // 2.
        for(int i = 1; i <= MaxLevel; i++)
        {
            if(medal >= GetMinMedal(i))
            {
                finalLevel = i;
            }
        }

        return finalLevel;
    }
    
    public int GetProperty(int medal, string propertyName)
    {
        var level = GetLevel(medal);
        if (_leagueData.LeagueDonationDict.ContainsKey(level))
        {
            return _leagueData.LeagueDonationDict[level][propertyName];
        }

        // Returns 0 when the level has no donation row.
        return 0;
    }
    
    /// <summary>
    /// 获得指定天梯等级的属性
    /// </summary>
    /// <param name="level"></param>
    /// <param name="propertyName"></param>
    /// <returns></returns>
    public int GetPropertyByLevel(int level, string propertyName)
    {
        // Unlike GetProperty, this method indexes the row directly, with no ContainsKey check.
        return _leagueData.LeagueDonationDict[level][propertyName];
    }
    
    public void GetShowLevelAndLevelIcon(int medal, out int showLevel, out int levelIcon)
    {
        showLevel = 1;
        // These defaults remain when the level has no donation row.
        levelIcon = 0;
        var level = GetLevel(medal);
        if (_leagueData.LeagueDonationDict.ContainsKey(level))
        {
            showLevel = _leagueData.LeagueDonationDict[level]["showLevel"];
            levelIcon = _leagueData.LeagueDonationDict[level]["levelIcon"];
        }
    }
    
    /// <summary>
    /// 描述当前等级升级需要的勋章数量。
    /// </summary>
    /// <returns></returns>
    public int GetLevelUpNeedMedal(int level)
    {
        int medal = 0;
        if (level >= MaxLevel)
        {
            medal = int.MaxValue;
        }
        else
        {
            // With the thresholds 2:100 and 3:250, level 2 needs 250 - 100 = 150 medals.
            medal = GetMinMedal(level + 1) - GetMinMedal(level);
        }

        return medal;
    }
    
    /// <summary>
    /// 计算当前等级所占的进度比例
    /// </summary>
    /// <param name="medal"></param>
    /// <returns></returns>
    public float CalcLevelProgress(int medal)
    {
        if (medal < 0)
        {
            medal = 0;
        }

        float progress = 0;
        var level = GetLevel(medal);
        // With 180 medals at level 2, progress is (180 - 100) / 150, about 0.53. At max level the
        // divisor is int.MaxValue, so progress stays near 0.
        progress = (medal - GetMinMedal(level)) / (float)GetLevelUpNeedMedal(level);
        return progress;
    }
}
