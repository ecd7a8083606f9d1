using System;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// Periods of a resource reward activity (recharge, consume): each a JSON object with "id", "tag",
/// start "s", length in hours "h" and a task list "tasks" of target type "t", amount "amt" and
/// reward "rwd". Subclasses name the file.
/// </summary>
public abstract class CommonActivityResRwdCfgData : ICommonActivityResRwdCfgData, ICfgData
{
    protected List<RewardTaskPeriod> allItems = new List<RewardTaskPeriod>();

    protected abstract string GetConfigFileName();

    public void LoadConfig()
    {
        allItems.Clear();
        List<object> elements = Json.Deserialize(ConfigDataHelper.ReadFileContent(GetConfigFileName())) as List<object>;
        foreach (var item in elements)
        {
            var itemDic = item as Dictionary<string, object>;
            RewardTaskPeriod period = new RewardTaskPeriod();
            period.id = DataUtil.TryGetInt(itemDic, "id", 0);
            period.tag = DataUtil.TryGetString(itemDic, "tag", string.Empty);
            period.startTime = DateTime.Parse((string)itemDic["s"]);
            period.endTime = period.startTime.AddHours(Convert.ToSingle(itemDic["h"]));
            foreach (var task in (List<object>)itemDic["tasks"])
            {
                period.taskList.Add(ReadTask(task as Dictionary<string, object>));
            }
            allItems.Add(period);
        }
    }

    protected virtual RewardTaskCfgItem ReadTask(Dictionary<string, object> taskDic)
    {
        return FillTask(new RewardTaskCfgItem(), taskDic);
    }

    protected static RewardTaskCfgItem FillTask(RewardTaskCfgItem task, Dictionary<string, object> taskDic)
    {
        task.targetType = DataUtil.TryGetString(taskDic, "t", string.Empty);
        task.targetAmount = DataUtil.TryGetInt(taskDic, "amt", 0);
        task.reward = DataUtil.TryGetString(taskDic, "rwd", string.Empty);
        return task;
    }

    /// <summary>
    /// The first period, in file order, that dateTime falls inside; both bounds are exclusive.
    /// </summary>
    public RewardTaskPeriod GetActivePeriod(DateTime dateTime)
    {
        for (int i = 0; i < allItems.Count; i++)
        {
            var period = allItems[i];
            if (dateTime > period.startTime && dateTime < period.endTime)
            {
                return period;
            }
        }
        return null;
    }
}
