using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// Supply boxes read from "supplyBox": a JSON list of objects with "id", the seconds "sustain" it
/// takes to unlock, and "bp": the blueprints it gives at least, keyed by the lowest league level
/// they apply from, each written "key:count,key:count".
/// </summary>
public class SupplyBoxCfgData : ISupplyBoxCfgData, ICfgData
{
    private readonly Dictionary<int, int> _sustains = new Dictionary<int, int>();

    private readonly Dictionary<int, SortedDictionary<int, string>> _blueprints = new Dictionary<int, SortedDictionary<int, string>>();

    public void LoadConfig()
    {
        _sustains.Clear();
        _blueprints.Clear();
        List<object> elements = Json.Deserialize(ConfigDataHelper.ReadFileContent("supplyBox")) as List<object>;
        foreach (var element in elements)
        {
            var dic = element as Dictionary<string, object>;
            int id = DataUtil.TryGetInt(dic, "id", 0);
            _sustains[id] = DataUtil.TryGetInt(dic, "sustain", 0);
            var byLeague = new SortedDictionary<int, string>();
            var bp = DataUtil.TryGetDictionary(dic, "bp");
            if (bp != null)
            {
                foreach (var pair in bp)
                {
                    byLeague[int.Parse(pair.Key)] = (string)pair.Value;
                }
            }
            _blueprints[id] = byLeague;
        }
    }

    /// <summary>
    /// Uses the entry of the highest league level not above league; an unknown box or a league
    /// below every entry gives an empty dictionary.
    /// </summary>
    public Dictionary<string, int> CalcAtLeastRewardBlueprint(int boxId, int league)
    {
        var result = new Dictionary<string, int>();
        SortedDictionary<int, string> byLeague;
        if (!_blueprints.TryGetValue(boxId, out byLeague))
        {
            return result;
        }
        string rewardStr = null;
        foreach (var pair in byLeague)
        {
            if (pair.Key > league)
            {
                break;
            }
            rewardStr = pair.Value;
        }
        foreach (var res in DataUtil.ParseActivityResList(rewardStr, ',', ':'))
        {
            result[res.ID] = res.Amount;
        }
        return result;
    }

    /// <summary>
    /// An unknown box takes 0 seconds.
    /// </summary>
    public int GetUnlockSusutain(int boxId)
    {
        int sustain;
        _sustains.TryGetValue(boxId, out sustain);
        return sustain;
    }
}
