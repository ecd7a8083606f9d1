using System.Collections.Generic;

/// <summary>
/// Periods of a battle reward activity: like the resource ones, and each task may also carry a
/// limit type "lt" and limit value "lv" on the battles that count.
/// </summary>
public abstract class CommonActivityFightRwdCfgData : CommonActivityResRwdCfgData, ICommonActivityFightRwdCfgData
{
    protected override RewardTaskCfgItem ReadTask(Dictionary<string, object> taskDic)
    {
        var task = new FightRewardTaskCfgItem();
        task.limitType = DataUtil.TryGetString(taskDic, "lt", string.Empty);
        task.limitValue = taskDic.ContainsKey("lv") ? taskDic["lv"] : null;
        return FillTask(task, taskDic);
    }
}
