/// <summary>
/// Tech positions are keyed by tank type and subassembly type, not by tank id, so tanks of one type
/// share a tree.
/// </summary>
public interface ITankTechnologyCfgData:ICfgData
{
    /// <summary>
    /// 获取科技树节点上对应模块的类别
    /// </summary>
    /// <param name="tankType"></param>
    /// <param name="tankSubassemblyType"></param>
    /// <param name="techPos"></param>
    /// <returns></returns>
    TankModuleType GetTankModuleTypeAtTechPos(TankType tankType, TankSubassemblyType tankSubassemblyType, int techPos);

    /// <summary>
    /// 获取科技树节点上对应模块的最大等级
    /// </summary>
    /// <param name="tankType"></param>
    /// <param name="tankSubassemblyType"></param>
    /// <param name="techPos"></param>
    /// <returns></returns>
    int GetTankModuleMaxLevel(TankType tankType, TankSubassemblyType tankSubassemblyType, int techPos);

    /// <summary>
    /// 获取科技树中最大的节点
    /// </summary>
    /// <param name="tankType"></param>
    /// <param name="tankSubassemblyType"></param>
    /// <returns></returns>
    int GetBigestTechPos(TankType tankType, TankSubassemblyType tankSubassemblyType);
}
