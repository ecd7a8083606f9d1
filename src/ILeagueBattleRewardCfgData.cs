/// <summary>
/// Computes the PvP gold reward for a league level.
/// </summary>
public interface ILeagueBattleRewardCfgData : ICfgData
{
    int CalcPvpRewardGoldAmount(int leagueLevel);
}
