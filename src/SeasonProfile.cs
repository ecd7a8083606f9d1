using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// League season medals and the season's start and end dates. The last season's supply box can be
/// received once; "rs" holds the start date of the season whose box was received.
/// </summary>
public class SeasonProfile : ISeasonProfile
{
    private string _receivedSeasonStartAt = string.Empty;

    public int LegendaryMedal { get; private set; }

    public int BestMedal { get; set; }

    public int LastMedal { get; private set; }

    public string LastSeasonStartAt { get; private set; }

    public int LastSeasonBestMedal { get; private set; }

    public string SeasonStartAt { get; private set; }

    public string SeasonEndAt { get; private set; }

    public float SeasonStartAtUnixTime { get; private set; }

    public float SeasonEndAtUnixTime { get; private set; }

    public void LoadMedalProfile(string json)
    {
        var dict = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
        if (dict == null)
        {
            return;
        }
        LegendaryMedal = DataUtil.TryGetInt(dict, "lgm");
        BestMedal = DataUtil.TryGetInt(dict, "bm");
        LastMedal = DataUtil.TryGetInt(dict, "lm");
        LastSeasonBestMedal = DataUtil.TryGetInt(dict, "lbm");
        LastSeasonStartAt = DataUtil.TryGetString(dict, "lst");
        _receivedSeasonStartAt = DataUtil.TryGetString(dict, "rs");
    }

    /// <summary>
    /// Dates are "yyyy-MM-dd HH:mm:ss" texts, as the ranking pages parse them.
    /// </summary>
    public void LoadSeasonTime(Dictionary<string, object> dict)
    {
        if (dict == null)
        {
            return;
        }
        SeasonStartAt = DataUtil.TryGetString(dict, "SeasonStartAt");
        SeasonEndAt = DataUtil.TryGetString(dict, "SeasonEndAt");
        SeasonStartAtUnixTime = ToUnixTime(SeasonStartAt);
        SeasonEndAtUnixTime = ToUnixTime(SeasonEndAt);
    }

    public bool HasLastSeasonSuplyBox()
    {
        return !string.IsNullOrEmpty(LastSeasonStartAt) && LastSeasonStartAt != _receivedSeasonStartAt;
    }

    private static float ToUnixTime(string date)
    {
        DateTime time;
        if (!DateTime.TryParse(date, CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
        {
            return 0f;
        }
        return (float)TimeManager.GetUnixTimeStamp(time);
    }
}
