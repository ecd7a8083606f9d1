/*
 * Declares team chest state loaded from a string: join time, bonus costs, and participation checks
 * for the player and by member id. It also covers received state and claiming, and total,
 * per-member and daily kill counts with a daily adder.
 */
using System.Collections.Generic;

public interface ITeamChestProfile
{
    void LoadProfile(string content);

    double GetJoinTeamTime();

    List<Cost> GetBonus();

    bool IsPlayerCanParticipate();

    bool IsMemberCanParticipateById(int memberId);

    bool HasTeamPvpBonus();

    bool IsReceived();

    bool IsPlayerCanReceive();

    void RecieveBonus();

    int GetValidTotalKills();

    int GetTeamMemberKills(int memberId);

    int GetKillsThisDay();

    void AddKillsThisDay(int kills);

}
