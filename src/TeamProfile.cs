/*
 * Builds an in-memory team from a dictionary read from the team table and answers membership and
 * permission questions about it. LoadProfile keeps the raw dictionary, clears every parsed
 * collection and refills members, join requests, invited ids, the black list and gifts. Nested
 * fields go through ReadDictionary and ReadList, so a field may arrive either as a nested object
 * or as JSON text. Invitations the player holds are separate state: LoadInviter fills them and
 * LoadProfile leaves them alone. ToJson writes back the raw dictionary rather than the parsed
 * collections, and DeepCopy relies on that by reloading a fresh profile from the serialized text.
 */
using System;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// One team as the team table holds it: its settings, members, join requests, invitations and
/// gifts. Member, pending and invited entries are keyed by user id written as a string. The
/// player's own join time comes from the "TeamEtc" field of the user table (LoadTeamEtc).
/// </summary>
public class TeamProfile : ITeamProfile
{
    public class TeamMember
    {
        public int id;
        public string UserAlias;
        public int Level;
        public int Medal;
        public TeamTitleEnum TeamTitle;
        public double JoinTeamTime;
        public long Vip;
        public DonationProfile DonationProfile = new DonationProfile();

        /// <summary>
        /// Each field is read through DataUtil, with TITLE_TEAMMATE passed as the fallback for a
        /// missing "t". Returns null when the entry is not a dictionary, and LoadProfile then skips
        /// that member.
        /// </summary>
        public static TeamMember Load(int id, Dictionary<string, object> dict)
        {
            if (dict == null)
            {
                return null;
            }
            var member = new TeamMember();
            member.id = id;
            member.UserAlias = DataUtil.TryGetString(dict, "n");
            member.Level = DataUtil.TryGetInt(dict, "lv");
            member.Medal = DataUtil.TryGetInt(dict, "md");
            member.TeamTitle = (TeamTitleEnum)DataUtil.TryGetInt(dict, "t", (int)TeamTitleEnum.TITLE_TEAMMATE);
            member.JoinTeamTime = DataUtil.TryGetDouble(dict, "jt");
            member.Vip = DataUtil.TryGetLong(dict, "vip");
            // "dn" may hold a nested object or text. ToJsonText turns it into text because
            // DonationProfile.LoadProfile takes a string.
            if (dict.ContainsKey("dn"))
            {
                member.DonationProfile.LoadProfile(ToJsonText(dict["dn"]));
            }
            return member;
        }
    }

    /// <summary>
    /// A request to join the team. The requester's id is only the key in the pending dictionary,
    /// not a field of this class.
    /// </summary>
    public class PendingData
    {
        public string Name;
        public int Level;
        public int Medal;
        public double Time;

        public static PendingData Load(Dictionary<string, object> dict)
        {
            if (dict == null)
            {
                return null;
            }
            var data = new PendingData();
            data.Name = DataUtil.TryGetString(dict, "n");
            data.Level = DataUtil.TryGetInt(dict, "lv");
            data.Medal = DataUtil.TryGetInt(dict, "md");
            data.Time = DataUtil.TryGetDouble(dict, "t");
            return data;
        }
    }

    /// <summary>
    /// An invitation the player got from a team, keyed by that team's id.
    /// </summary>
    public class InviterData
    {
        public int InviterId;
        public string InviterAlias;
        public string TeamName;
        public string TeamAvatar;
        public double Time;

        public static InviterData Load(Dictionary<string, object> dict)
        {
            if (dict == null)
            {
                return null;
            }
            var data = new InviterData();
            data.InviterId = DataUtil.TryGetInt(dict, "id");
            data.InviterAlias = DataUtil.TryGetString(dict, "n");
            data.TeamName = DataUtil.TryGetString(dict, "tn");
            data.TeamAvatar = DataUtil.TryGetString(dict, "ta");
            data.Time = DataUtil.TryGetDouble(dict, "t");
            return data;
        }
    }

    /// <summary>
    /// A gift a member bought for the team; ReceiveInfo lists who has taken a share.
    /// </summary>
    public class TeamGift
    {
        public int id;
        public int Quantity;
        public int LeftCount;
        public int TycoonId;
        public string TycoonAilas;
        public bool IsVip;
        public double Time;
        public List<int> ReceiveInfo = new List<int>();

        public static TeamGift Load(Dictionary<string, object> dict)
        {
            if (dict == null)
            {
                return null;
            }
            var gift = new TeamGift();
            gift.id = DataUtil.TryGetInt(dict, "id");
            gift.Quantity = DataUtil.TryGetInt(dict, "q");
            gift.LeftCount = DataUtil.TryGetInt(dict, "lc");
            gift.TycoonId = DataUtil.TryGetInt(dict, "tid");
            gift.TycoonAilas = DataUtil.TryGetString(dict, "tn");
            // Only the value 1 marks a VIP; a missing key or any other number reads as false.
            gift.IsVip = DataUtil.TryGetInt(dict, "vip") == 1;
            gift.Time = DataUtil.TryGetDouble(dict, "t");
            // Ids of the members who took a share. Convert.ToInt32 accepts whichever numeric type
            // the JSON parser produced for each item.
            var receivers = ReadList(dict, "rcv");
            if (receivers != null)
            {
                foreach (var item in receivers)
                {
                    gift.ReceiveInfo.Add(Convert.ToInt32(item));
                }
            }
            return gift;
        }
    }

    /// <summary>
    /// Kept exactly as loaded, because ToJson and DeepCopy serialize this dictionary. Changes made
    /// to the parsed collections are therefore never written back into it.
    /// </summary>
    private Dictionary<string, object> _rawData = new Dictionary<string, object>();
    private readonly Dictionary<int, TeamMember> _members = new Dictionary<int, TeamMember>();
    private readonly Dictionary<int, PendingData> _pendingDatas = new Dictionary<int, PendingData>();
    private readonly List<int> _invited = new List<int>();
    private readonly List<int> _blackList = new List<int>();
    private readonly List<TeamGift> _gifts = new List<TeamGift>();
    /// <summary>
    /// Not readonly, because LoadInviter and DeepCopy replace the whole dictionary instead of
    /// clearing it.
    /// </summary>
    private Dictionary<int, InviterData> _inviterDatas = new Dictionary<int, InviterData>();

    public int id { get; private set; }

    public string TeamName { get; private set; }

    public string TeamTag { get; private set; }

    /// <summary>
    /// The team's capacity, which IsFull compares the member count against.
    /// </summary>
    public int TeamCount { get; private set; }

    public int TeamMemberCount
    {
        get { return _members.Count; }
    }

    public int TeamMedal { get; private set; }

    public string TeamDesc { get; private set; }

    public string TeamAvatar { get; private set; }

    public string TeamConvId { get; private set; }

    public bool IsFull
    {
        // With TeamCount 50, the team is full at 50 members. A missing "TeamCount" reads as 0, and
        // the team then counts as full even with no members.
        get { return TeamMemberCount >= TeamCount; }
    }

    public TeamTypeEnum TeamType { get; private set; }

    public int TeamRequire { get; private set; }

    public TeamStatusEnum Status { get; private set; }

    /// <summary>
    /// Server time in milliseconds when this copy was loaded.
    /// </summary>
    public long UpdateTime { get; private set; }

    /// <summary>
    /// Seconds; the join time the user table keeps for the player.
    /// </summary>
    public long JoinTeamTime { get; private set; }

    /// <summary>
    /// Seconds; the join time the team's own member list keeps for the player.
    /// </summary>
    public long RealyJoinTeamTime
    {
        get
        {
            // A player who is not in the member list gets 0. The stored double is truncated by the
            // cast, so 1500.9 becomes 1500.
            TeamMember member = GeTeamMember(UserProfile.Inst.id);
            return member != null ? (long)member.JoinTeamTime : 0L;
        }
    }

    /// <summary>
    /// True when the local player is a member of this team.
    /// </summary>
    public bool InTeam
    {
        get { return IsInTeam(UserProfile.Inst.id); }
    }

    public List<string> ClientIds
    {
        get
        {
            var clientIds = new List<string>();
            // Yields one client id per member, in the dictionary's key order, so the order is not
            // a ranking.
            foreach (int memberId in _members.Keys)
            {
                clientIds.Add(AV.GetClientId(memberId));
            }
            return clientIds;
        }
    }

    /// <summary>
    /// Everything is reset before reading, so an empty dictionary leaves an empty team. An update
    /// time below 0 stands for the current server time.
    /// </summary>
    public void LoadProfile(Dictionary<string, object> dict, long updateTime = -1)
    {
        _rawData = dict ?? new Dictionary<string, object>();
        _members.Clear();
        _pendingDatas.Clear();
        _invited.Clear();
        _blackList.Clear();
        _gifts.Clear();
        // The default of -1 takes this branch. DeepCopy passes the original's time instead, so a
        // copy keeps the age of its source.
        UpdateTime = updateTime < 0 ? MonoSingleton<TimeManager>.Inst.ServerTimestamp_MS : updateTime;
        id = DataUtil.TryGetInt(_rawData, "id");
        TeamName = DataUtil.TryGetString(_rawData, "TeamName");
        TeamTag = DataUtil.TryGetString(_rawData, "TeamTag");
        TeamCount = DataUtil.TryGetInt(_rawData, "TeamCount");
        TeamMedal = DataUtil.TryGetInt(_rawData, "TeamMedal");
        TeamDesc = DataUtil.TryGetString(_rawData, "TeamDesc");
        TeamAvatar = DataUtil.TryGetString(_rawData, "TeamAvatar");
        TeamConvId = DataUtil.TryGetString(_rawData, "TeamConvId");
        TeamType = (TeamTypeEnum)DataUtil.TryGetInt(_rawData, "TeamType");
        TeamRequire = DataUtil.TryGetInt(_rawData, "TeamRequire");
        Status = (TeamStatusEnum)DataUtil.TryGetInt(_rawData, "Status");
        var members = ReadDictionary(_rawData, "Members");
        if (members != null)
        {
            foreach (var item in members)
            {
                int memberId;
                TeamMember member;
                // A key that is not an integer, or a value that is not a dictionary, is dropped
                // without error.
                if (int.TryParse(item.Key, out memberId) && (member = TeamMember.Load(memberId, item.Value as Dictionary<string, object>)) != null)
                {
                    _members[memberId] = member;
                }
            }
        }
        var pendings = ReadDictionary(_rawData, "Pending");
        if (pendings != null)
        {
            foreach (var item in pendings)
            {
                int requesterId;
                PendingData data;
                if (int.TryParse(item.Key, out requesterId) && (data = PendingData.Load(item.Value as Dictionary<string, object>)) != null)
                {
                    _pendingDatas[requesterId] = data;
                }
            }
        }
        // ReadIds appends to the list it is given, so the Clear calls above are what stop ids from
        // piling up across reloads.
        ReadIds(_rawData, "Invited", _invited);
        ReadIds(_rawData, "BlackList", _blackList);
        // Gifts keep the order of the stored list, and entries that are not dictionaries are
        // skipped.
        var gifts = ReadList(_rawData, "Gifts");
        if (gifts != null)
        {
            foreach (var item in gifts)
            {
                TeamGift gift = TeamGift.Load(item as Dictionary<string, object>);
                if (gift != null)
                {
                    _gifts.Add(gift);
                }
            }
        }
    }

    public void LoadTeamEtc(string json)
    {
        // Invalid JSON, or JSON that is not an object, leaves the previous JoinTeamTime in place.
        var dict = Json.Deserialize(json) as Dictionary<string, object>;
        if (dict != null)
        {
            JoinTeamTime = DataUtil.TryGetLong(dict, "jt");
        }
    }

    /// <summary>
    /// The invitations the player holds, keyed by team id; an entry that fails to load is skipped.
    /// </summary>
    public void LoadInviter(string josn)
    {
        // The dictionary is replaced before parsing, so an invalid or empty string clears all
        // earlier invitations.
        _inviterDatas = new Dictionary<int, InviterData>();
        var dict = Json.Deserialize(josn) as Dictionary<string, object>;
        if (dict == null)
        {
            return;
        }
        foreach (var item in dict)
        {
            int teamId;
            InviterData data;
            if (int.TryParse(item.Key, out teamId) && (data = InviterData.Load(item.Value as Dictionary<string, object>)) != null)
            {
                _inviterDatas[teamId] = data;
            }
        }
    }

    public TeamMember GeTeamMember(int id)
    {
        TeamMember member;
        _members.TryGetValue(id, out member);
        return member;
    }

    /// <summary>
    /// Message senders are LeanCloud client ids, "symbol_region_userId".
    /// </summary>
    public TeamMember GeTeamMember(string messageSenderId)
    {
        int memberId;
        // Only the part after the last underscore is parsed, so "a_b_42" gives 42. A string with
        // no underscore is parsed whole, because LastIndexOf returns -1 and the substring starts
        // at 0.
        if (string.IsNullOrEmpty(messageSenderId) || !int.TryParse(messageSenderId.Substring(messageSenderId.LastIndexOf('_') + 1), out memberId))
        {
            return null;
        }
        return GeTeamMember(memberId);
    }

    /// <summary>
    /// Returns the live dictionary. A caller's changes show up in this profile but not in ToJson.
    /// </summary>
    public Dictionary<int, TeamMember> GeTeamMembers()
    {
        return _members;
    }

    public Dictionary<int, PendingData> GetPendingDatas()
    {
        return _pendingDatas;
    }

    public Dictionary<int, InviterData> GetInviterDatas()
    {
        return _inviterDatas;
    }

    /// <summary>
    /// The live list, in load order.
    /// </summary>
    public List<TeamGift> GetTeamGifts()
    {
        return _gifts;
    }

    public bool InPendingList(int id)
    {
        return _pendingDatas.ContainsKey(id);
    }

    public bool IsInTeam(int id)
    {
        return _members.ContainsKey(id);
    }

    public bool IsInTeam(string clientId)
    {
        return GeTeamMember(clientId) != null;
    }

    /// <summary>
    /// Someone outside the team reads as a plain teammate.
    /// </summary>
    public TeamTitleEnum GetTeamTitle(int id)
    {
        TeamMember member = GeTeamMember(id);
        return member != null ? member.TeamTitle : TeamTitleEnum.TITLE_TEAMMATE;
    }

    public bool IsInBlackList(int id)
    {
        return _blackList.Contains(id);
    }

    /// <summary>
    /// Commanders and deputy commanders edit the team and change titles.
    /// </summary>
    public bool CanEditTeam(int id)
    {
        // The title comparison uses the numeric order of TeamTitleEnum, so reordering that enum
        // changes who passes.
        return IsInTeam(id) && GetTeamTitle(id) >= TeamTitleEnum.TITLE_DEPUTYCOMMANDER;
    }

    /// <summary>
    /// Officers and above may remove members, as the member bubble offers them.
    /// </summary>
    public bool CanKickout(int id)
    {
        // Same ordered comparison as CanEditTeam, with the lower threshold TITLE_OFFICER.
        return IsInTeam(id) && GetTeamTitle(id) >= TeamTitleEnum.TITLE_OFFICER;
    }

    public bool CanInvite(int id)
    {
        return IsInTeam(id) && GetTeamTitle(id) >= TeamTitleEnum.TITLE_OFFICER;
    }

    /// <summary>
    /// Reason, as the "JoinTeamFailed_" tips number them: 2 medals below the team's requirement, 3
    /// team full, 4 on the team's black list. Level (1) and membership are checked by the caller.
    /// </summary>
    public bool CanJoin(int userId, int medal, out int reason)
    {
        // Checks run in a fixed order and the first failure decides the reason. A player short of
        // medals for a full team gets 2, not 3.
        reason = 0;
        if (medal < TeamRequire)
        {
            reason = 2;
        }
        else if (IsFull)
        {
            reason = 3;
        }
        else if (IsInBlackList(userId))
        {
            reason = 4;
        }
        return reason == 0;
    }

    public string ToJson()
    {
        return Json.Serialize(_rawData);
    }

    public ITeamProfile DeepCopy()
    {
        var copy = new TeamProfile();
        // Round-tripping through JSON gives the copy nested objects of its own, so editing the
        // copy's parsed data cannot reach this profile.
        copy.LoadProfile(Json.Deserialize(ToJson()) as Dictionary<string, object>, UpdateTime);
        copy.JoinTeamTime = JoinTeamTime;
        // The copy gets a new dictionary, but the InviterData objects inside it are the same
        // instances as in this profile.
        copy._inviterDatas = new Dictionary<int, InviterData>(_inviterDatas);
        return copy;
    }

    public bool HasInvited(int id)
    {
        return _invited.Contains(id);
    }

    private static string ToJsonText(object value)
    {
        // A string is passed through unchanged; any other value is serialized to JSON text.
        return value as string ?? Json.Serialize(value);
    }

    /// <summary>
    /// A field may come as a nested object or as the JSON text the table stores.
    /// </summary>
    private static Dictionary<string, object> ReadDictionary(Dictionary<string, object> dict, string key)
    {
        object value;
        if (!dict.TryGetValue(key, out value))
        {
            return null;
        }
        var text = value as string;
        // Text that does not parse to a JSON object, or a value of any other type, gives null,
        // which callers treat as an absent field.
        return (text != null ? Json.Deserialize(text) : value) as Dictionary<string, object>;
    }

    private static List<object> ReadList(Dictionary<string, object> dict, string key)
    {
        object value;
        if (!dict.TryGetValue(key, out value))
        {
            return null;
        }
        var text = value as string;
        // Same rule as ReadDictionary, but for arrays. Anything that is not a list gives null.
        return (text != null ? Json.Deserialize(text) : value) as List<object>;
    }

    private static void ReadIds(Dictionary<string, object> dict, string key, List<int> ids)
    {
        var list = ReadList(dict, key);
        if (list == null)
        {
            return;
        }
        foreach (var item in list)
        {
            // Each item is converted with Convert.ToInt32 and appended, so duplicates in the
            // stored list stay duplicated.
            ids.Add(Convert.ToInt32(item));
        }
    }
}
