/*
 * Achievements grouped by string tag: per-tag lists, lookup by id, all tags, and a last-in-tag
 * check.
 */
using System.Collections.Generic;

public interface IAchievementCfgData : ICfgData
{
    List<Achievement> GetAchievementList(string tag);

    Achievement GetAchievement(int id);

    List<string> GetAllAchievementTag();

    bool IsLastAchievementWithSameTag(int id);
}
