/// <summary>
/// Declares team PvP bonus state loaded from two sources, a user profile field and a team table
/// JSON field. It covers participation, receiving, bonus string and kill count queries, plus
/// claiming.
/// </summary>
public interface ITeamPvpBonusProfile
{
    void LoadTeamEtcFieldInUserprofileTable(string content);

    void LoadPvpBonusFieldInTeamTable(string json);

    bool IsPlayerCanParticipate();

    bool HasTeamPvpBonus();

    bool IsPlayerCanReceive();

    int GetValidTotalKills();

    void RecieveBonus();

    string GetBonus();

    int GetTeamMemberKills(int memberId);

    int GetKillsThisDay();

    bool IsMemberCanParticipateById(int memberId);
}
