using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// The new player's daily login rewards, read from "registerReward": {"appear": days the offer is
/// shown after registering, "rwd": one reward string per day}.
/// </summary>
public class RegisterRewardCfgData : IRegisterRewardCfgData, ICfgData
{
    private readonly List<string> _rewards = new List<string>();

    public int RewardDays
    {
        get { return _rewards.Count; }
    }

    public int MaxAppearDays { get; private set; }

    public void LoadConfig()
    {
        _rewards.Clear();
        var data = Json.Deserialize(ConfigDataHelper.ReadFileContent("registerReward")) as Dictionary<string, object>;
        MaxAppearDays = DataUtil.TryGetInt(data, "appear", 0);
        foreach (var reward in (List<object>)data["rwd"])
        {
            _rewards.Add((string)reward);
        }
    }

    /// <summary>
    /// dayIdx counts from 1; a day without reward gives an empty string.
    /// </summary>
    public string GetRewardStr(int dayIdx)
    {
        if (dayIdx < 1 || dayIdx > _rewards.Count)
        {
            return string.Empty;
        }
        return _rewards[dayIdx - 1];
    }
}
