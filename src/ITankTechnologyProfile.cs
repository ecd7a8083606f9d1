/// <summary>
/// Declares per-tank technology levels keyed by subassembly type and tech-tree position, loaded
/// from a string. It has a bool-returning upgrade per position and a full-level check per
/// subassembly type.
/// </summary>
public interface ITankTechnologyProfile
{
    void LoadProfile(string content);

    int GetTechnologyLevel(int tankId, TankSubassemblyType tankSubassemblyType, int techPos);

    bool UpgradeTechnology(int tankId, TankSubassemblyType tankSubassemblyType, int techPos);

    /// <summary>
    /// 所有的组件是否都是满级状态
    /// </summary>
    /// <param name="tankId"></param>
    /// <returns></returns>
    bool IsTechFullLevel(int tankId, TankSubassemblyType tankSubassemblyType);
}
