/// <summary>
/// Wraps a scriptable config asset loaded by LoadConfig; lookups by task id set exist to whether
/// the id was found and otherwise return the default value.
/// </summary>
public class CommonTaskCfgData : ICommonTaskCfgData, ICfgData
{
    private CommonTaskData commonTaskData;

    public void LoadConfig()
    {
        this.commonTaskData = Loader.ScriptableConfigLoader<CommonTaskData>("CommonTaskData");
    }

    public CommonTaskCfgDetail GetCommonTaskCfgDetail(int taskId, out bool exist)
    {
        CommonTaskCfgDetail result;
        exist = this.commonTaskData.TaskDic.TryGetValue(taskId, out result);
        return result;
    }
}
