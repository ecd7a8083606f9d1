/*
 * Declares season state: legendary, best, last and last-season best medals, plus season start and
 * end as strings and as float Unix times. It loads from medal JSON and a time dictionary and
 * checks last season's supply box.
 */
using System.Collections.Generic;


public interface ISeasonProfile
{
    int LegendaryMedal { get; }

    int BestMedal { get; set; }

    int LastMedal { get; }

    string LastSeasonStartAt { get; }

    int LastSeasonBestMedal { get; }

    string SeasonStartAt { get; }
    
    string SeasonEndAt { get; }

    float SeasonStartAtUnixTime { get; }

    float SeasonEndAtUnixTime { get; }

    void LoadMedalProfile(string json);

    void LoadSeasonTime(Dictionary<string, object> dict);
    
    bool HasLastSeasonSuplyBox();
}
