/// <summary>
/// 战后发放的奖励
/// </summary>
public class LeagueSupplyBoxCfgData : ILeagueSupplyBoxCfgData, ICfgData
{
    /// <summary>
    /// Reward tables keyed by "level_boxId", for example level 3 and box 2 give "3_2".
    /// </summary>
    private LeagueSupplyBoxData leagueSupplyBoxData;
    
    /// <summary>
    /// 加载
    /// </summary>
    public void LoadConfig()
    {
        leagueSupplyBoxData = Loader.ScriptableConfigLoader<LeagueSupplyBoxData>("LeagueSupplyBoxData");
    }

    /// <summary>
    /// 计算宝箱奖励的图纸数量
    /// </summary>
    /// <param name="leagueLevel"></param>
    /// <param name="boxId"></param>
    /// <returns></returns>
    public int GetRewardBlueprintAmount(int leagueLevel, int boxId)
    {
        int amount = 0;
        var key = leagueLevel + "_" + boxId;
        // A missing key gives 0 blueprints.
        if (!leagueSupplyBoxData.Blueprint.TryGetValue(key, out amount))
        {
            amount = 0;
        }

        return amount;
    }

    /// <summary>
    /// 计算宝箱奖励的金币范围
    /// </summary>
    /// <param name="leagueLevel"></param>
    /// <param name="boxId"></param>
    /// <returns></returns>
    public IntValueRange GetRewardGoldAmountRange(int leagueLevel, int boxId)
    {
        IntValueRange rang;
        var key = leagueLevel + "_" + boxId;
        // A missing key returns the default IntValueRange, since the lookup result is not checked.
        leagueSupplyBoxData.Gold.TryGetValue(key, out rang);
        
        return rang;
    }

    /// <summary>
    /// 计算宝箱奖励的金属范围
    /// </summary>
    /// <param name="leagueLevel"></param>
    /// <param name="boxId"></param>
    /// <returns></returns>
    public IntValueRange GetRewardMetalAmountRange(int leagueLevel, int boxId)
    {
        IntValueRange rang;
        var key = leagueLevel + "_" + boxId;
        // As with gold, a missing key returns the default range.
        leagueSupplyBoxData.Metal.TryGetValue(key, out rang);

        return rang;
    }
}
