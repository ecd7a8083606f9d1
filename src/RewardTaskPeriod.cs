using System.Collections.Generic;

/// <summary>
/// A window of a reward activity and the tasks that can be completed in it.
/// </summary>
public class RewardTaskPeriod : BasicActivityCfgPeriod
{
    public List<RewardTaskCfgItem> taskList = new List<RewardTaskCfgItem>();

    public override string ToString()
    {
        return string.Format("[RewardTaskPeriod: id={0}, tag={1}, startTime={2}, endTime={3}, taskList={4}]", id, tag, startTime, endTime, taskList.Count);
    }
}
