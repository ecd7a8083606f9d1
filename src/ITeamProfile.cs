/*
 * Declares a team's state, loaded from a dictionary with an update time, plus separate JSON
 * strings for extra team data and for inviters. It exposes identity, size, medal, type,
 * requirement, status and join times. It also holds member, pending, inviter and gift collections,
 * and permission checks by member id. ToJson serializes the team and DeepCopy returns another
 * ITeamProfile.
 */
using System.Collections.Generic;

public interface ITeamProfile
{
    void LoadProfile(Dictionary<string, object> dict,long updateTime);

    void LoadTeamEtc(string json);

    int id { get; }

    string TeamName { get;}
    
    string TeamTag { get;}
    
    int TeamCount { get; }

    int TeamMemberCount { get; }

    int TeamMedal { get; }

    string TeamDesc { get; }

    string TeamAvatar { get; }

    string TeamConvId { get; }

    bool IsFull { get; }
    
    TeamTypeEnum TeamType { get; }
    
    int TeamRequire { get; }

    TeamStatusEnum Status { get; }

    long UpdateTime { get; }

    long JoinTeamTime { get; }

    long RealyJoinTeamTime { get; }

    List<string> ClientIds { get; }

    /// <summary>
    /// Members can be fetched by int id or by a message sender id string.
    /// </summary>
    TeamProfile.TeamMember GeTeamMember(int id);

    TeamProfile.TeamMember GeTeamMember(string messageSenderId);

    Dictionary<int, TeamProfile.TeamMember> GeTeamMembers();

    Dictionary<int,TeamProfile.PendingData> GetPendingDatas();

    Dictionary<int,TeamProfile.InviterData> GetInviterDatas();

    List<TeamProfile.TeamGift> GetTeamGifts();

    bool InPendingList(int id);

    /// <summary>
    /// Membership checks accept an int id or a client id string, the latter matching the ClientIds
    /// list.
    /// </summary>
    bool IsInTeam(int id);

    bool IsInTeam(string clientId);

    TeamTitleEnum GetTeamTitle(int id);

    bool IsInBlackList(int id);

    bool CanEditTeam(int id);

    bool CanKickout(int id);

    bool CanInvite(int id);

    string ToJson();

    ITeamProfile DeepCopy();

    bool HasInvited(int id);

    void LoadInviter(string josn);

}
