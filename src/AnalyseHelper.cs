/*
 * Turns game-side completions into GameAnalysis reports. Training stages pass straight through. An
 * achievement is reported as its tag plus its 1-based position in that tag's list. A common task
 * is reported by its configured name, and only when the lookup succeeds.
 */
using XLua;

[Hotfix]
public static class AnalyseHelper
{
    public static void CompleteTrainingCampStage(int stage)
    {
        GameAnalysis.CompletedTrainingCamp(stage);
    }

    public static void ReceiveAchievement(int achievementId)
    {
        var achievementCfgData = CfgDataCollection.GetAchievementCfgData();
        var cfg = achievementCfgData.GetAchievement(achievementId);
        if (cfg == null)
            return;
        var type = cfg.tag;
        var achievementList = achievementCfgData.GetAchievementList(type);
        // Level stays 0 if the id is not in its tag's list. For example, an id at index 2 of the
        // list is reported as level 3.
        var level = 0;
        for (int i = 0; i < achievementList.Count; i++)
        {
            var element = achievementList[i];
            if (element.id == achievementId)
            {
                level = i + 1;
                break;
            }
        }

        GameAnalysis.CompleteAchievement(type, level);
    }

    public static void ReceiveCommonTaskReward(int taskId)
    {
        bool success;
        var cfg = CfgDataCollection.GetCommonTaskCfgData().GetCommonTaskCfgDetail(taskId, out success);
        if (!success)
            return;

        var name = cfg.name;
        GameAnalysis.CompleteDailyMission(name);
    }

    public static void WinActMode(ActMode actMode, int successCnt)
    {
      
    }
}
