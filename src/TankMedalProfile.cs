using System;

/// <summary>
/// The player's league medals; the best league ever also counts the highest medal the battle
/// record keeps.
/// </summary>
public class TankMedalProfile : ITankMedalProfile
{
    private int _medal;

    public void LoadProfile(int medal)
    {
        _medal = medal;
    }

    public int GetMedal()
    {
        return _medal;
    }

    public void AddMedal(int addMedal)
    {
        _medal += addMedal;
    }

    public int GetMaxLeagueEver()
    {
        int maxMedal = Math.Max(_medal, ProfileMgr.BattleRecordProfile.MaxMedal);
        return CfgDataCollection.GetLeagueCfgData(true).GetLevel(maxMedal);
    }
}
