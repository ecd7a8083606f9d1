/// <summary>
/// Rewards per league level and box id: blueprint count, and gold and metal ranges.
/// </summary>
public interface ILeagueSupplyBoxCfgData : ICfgData
{
    int GetRewardBlueprintAmount(int leagueLevel, int boxId);

    IntValueRange GetRewardGoldAmountRange(int leagueLevel, int boxId);

    IntValueRange GetRewardMetalAmountRange(int leagueLevel, int boxId);
}
