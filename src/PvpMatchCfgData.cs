using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

/// <summary>
/// Matchmaking read from "pvpMatch": {"factor": the weights "medal" and "power" of each act mode
/// name ("default" for the rest), "area": a list of PvpMatchParam rows, each holding the
/// factor range "min".."max" of its area}.
/// </summary>
public class PvpMatchCfgData : IPvpMatchCfgData, ICfgData
{
    private readonly Dictionary<string, Vector2> _weights = new Dictionary<string, Vector2>();

    private readonly List<PvpMatchParam> _params = new List<PvpMatchParam>();

    public void LoadConfig()
    {
        _weights.Clear();
        _params.Clear();
        var data = Json.Deserialize(ConfigDataHelper.ReadFileContent("pvpMatch")) as Dictionary<string, object>;
        foreach (var pair in DataUtil.TryGetDictionary(data, "factor"))
        {
            var weight = pair.Value as Dictionary<string, object>;
            _weights[pair.Key] = new Vector2(DataUtil.TryGetFloat(weight, "medal", 0), DataUtil.TryGetFloat(weight, "power", 0));
        }
        foreach (var element in (List<object>)data["area"])
        {
            var dic = element as Dictionary<string, object>;
            _params.Add(new PvpMatchParam
            {
                area = DataUtil.TryGetInt(dic, "area", 0),
                matchFactorMin = DataUtil.TryGetInt(dic, "min", 0),
                matchFactorMax = DataUtil.TryGetInt(dic, "max", 0),
                lower = DataUtil.TryGetFloat(dic, "lower", 1),
                upper = DataUtil.TryGetFloat(dic, "upper", 1),
                fesCoatProb = DataUtil.TryGetFloat(dic, "fesCoat", 0),
                vipCoatProb = DataUtil.TryGetFloat(dic, "vipCoat", 0),
                comCoatProb = DataUtil.TryGetFloat(dic, "comCoat", 0),
                flagAvatarProb = DataUtil.TryGetFloat(dic, "flagAvatar", 0),
                vipAvatarProb = DataUtil.TryGetFloat(dic, "vipAvatar", 0),
                chargeAvatarProb = DataUtil.TryGetFloat(dic, "chargeAvatar", 0)
            });
        }
    }

    /// <summary>
    /// The weighted sum of medals and combat power, with the weights of actMode; the tank itself
    /// counts through its combat power.
    /// </summary>
    public int CalcPlayerMatchFactor(int tankId, int medal, float combatPower, ActMode actMode)
    {
        Vector2 weight;
        if (!_weights.TryGetValue(actMode.ToString(), out weight))
        {
            _weights.TryGetValue("default", out weight);
        }
        return Mathf.RoundToInt(medal * weight.x + combatPower * weight.y);
    }

    /// <summary>
    /// Rows run in ascending factor order: the first row whose max is not below matchFactor, or the
    /// last row past every range.
    /// </summary>
    public int GetMatchArea(int matchFactor)
    {
        for (int i = 0; i < _params.Count; i++)
        {
            if (matchFactor <= _params[i].matchFactorMax)
            {
                return _params[i].area;
            }
        }
        return _params[_params.Count - 1].area;
    }

    /// <summary>
    /// Returns null for an unknown area.
    /// </summary>
    public PvpMatchParam GetPvpMatchParam(int area)
    {
        return _params.Find(param => param.area == area);
    }
}
