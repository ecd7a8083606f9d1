/// <summary>
/// Declares per-tank subassembly levels loaded from a string, with a per-type level query, a
/// bool-returning upgrade, and a full-level check across a tank.
/// </summary>
public interface ITankSubassemblyProfile
{
    void LoadProfile(string content);

    int GetSubassemblyLevel(int tankId, TankSubassemblyType tankSubassemblyType);

    bool UpgradeSubassembly(int tankeId, TankSubassemblyType tankSubassemblyType);

    /// <summary>
    /// 所有的组件是否都是满级状态
    /// </summary>
    /// <param name="tankId"></param>
    /// <returns></returns>
    bool IsAllSubassemblyFullLevel(int tankId);
}
