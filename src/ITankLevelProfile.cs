public interface ITankLevelProfile
{
    void LoadProfile(string content);

    int GetTankLevel(int tankId);

    /// <summary>
    /// Returns a level computed from the blueprints already owned.
    /// </summary>
    int GetTankUpgradeToLevelWithOwnedBp(int tankId);

    /// <summary>
    /// 根据现有蓝图数量获取蓝图填充比例
    /// </summary>
    /// <param name="tankId"></param>
    /// <returns></returns>
    float GetUpgradeBlueprintProgress(int tankId);

    /// <summary>
    /// Returns bool, so callers must check it before treating the upgrade as done.
    /// </summary>
    bool UpgradeTank(int tankId);

    bool IsLevelFull(int tankId);

    /// <summary>
    /// Counts tanks, not levels.
    /// </summary>
    int GetCanUpgradeTankNum();

    /// <summary>
    /// 是否满足所有升级条件
    /// </summary>
    /// <param name="tankId"></param>
    /// <returns></returns>
    bool MeetAllUpgradeConditions(int tankId);
}
