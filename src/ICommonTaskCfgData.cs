/// <summary>
/// Task config by id; the exist out value reports whether it was found.
/// </summary>
public interface ICommonTaskCfgData : ICfgData
{
    CommonTaskCfgDetail GetCommonTaskCfgDetail(int taskId, out bool exist);
}
