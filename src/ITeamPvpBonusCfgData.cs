/// <summary>
/// Declares team PvP bonus tiers: maximum level, daily kill cap, activity state and time to finish
/// through out parameters, and conversions between kills and levels.
/// </summary>
public interface ITeamPvpBonusCfgData : ICfgData
{
    int MaxLevel { get; }

    int KillsLimitPerDay { get; }

    void CheckActivityState(out int state, out int time2Finish);

    int GetBonusLevel(int kills);

    float CalcBonusLevelProgress(int kills);

    int GetMinKills(int _level);

    int GetLevelUpNeedKills(int _level);

}
