/*
 * Holds the local player's team PvP bonus state, built from two JSON records: one from the team
 * table (date flag, status tag, bonus id, bonus payload and per-member kills) and one from the
 * user profile (last received bonus id, join time, day flag and daily kills). The two load methods
 * fill the fields that the query methods read. IsPlayerCanReceive combines the bonus status, the
 * received check, the weekly participation rule and the player's own kills. RecieveBonus uses that
 * result before it records the bonus locally and sends the server request. The daily kill counter
 * restarts on a new client day and is capped by config.
 */
using MiniJSON;
using System;
using System.Collections.Generic;
using UnityEngine;

public class TeamPvpBonusProfile : ITeamPvpBonusProfile
{
    /// <summary>
    /// Status tag values from the team record; HasTeamPvpBonus compares teamStatusTag with the
    /// literal 2, which matches TEAM_PVP_BONUS_TAG_CLOSING and TeamPvpBonusState.End.
    /// </summary>
    public const int TEAM_PVP_BONUS_TAG_INIT = 0;
    public const int TEAM_PVP_BONUS_TAG_OPENING = 1;
    public const int TEAM_PVP_BONUS_TAG_CLOSING = 2;

    public enum TeamPvpBonusState
    {
        Init = TEAM_PVP_BONUS_TAG_INIT,
        Opening = TEAM_PVP_BONUS_TAG_OPENING,
        End = TEAM_PVP_BONUS_TAG_CLOSING
    }

    /// <summary>
    /// Bonus id this user last received, read from "bId" in the user record; IsReceived compares it
    /// with teamBonusId from the team record.
    /// </summary>
    private int currentBonusId;
    private double joinTeamTime;
    /// <summary>
    /// Day stamp in "MMdd" form for the day that killsThisDay counts; GetKillsThisDay resets the
    /// counter when this differs from today.
    /// </summary>
    private string monthDayFlag;
    private int killsThisDay;
    private string teamDateFlag;
    private int teamStatusTag;
    private int teamBonusId;
    private string teamBonus;
    /// <summary>
    /// Maps member id to that member's kill count, taken from the team record's "players" object.
    /// </summary>
    private Dictionary<int, int> teamMemberKills;

    public TeamPvpBonusProfile()
    {
        this.monthDayFlag = string.Empty;
        this.teamDateFlag = string.Empty;
        this.teamMemberKills = new Dictionary<int, int>();
    }

    public string TeamDateFlag
    {
        get
        {
            return this.teamDateFlag;
        }
    }

    public void LoadPvpBonusFieldInTeamTable(string json)
    {
        // All team fields are cleared before parsing, so an empty or unparsable record leaves no
        // values from an earlier team. Fields assigned before an exception keep their new values.
        this.teamBonus = string.Empty;
        this.teamMemberKills.Clear();
        this.teamDateFlag = string.Empty;
        this.teamStatusTag = 0;
        this.teamBonusId = 0;
        try
        {
            Dictionary<string, object> dictionary = Json.Deserialize(json) as Dictionary<string, object>;
            if (dictionary == null)
            {
                return;
            }
            this.teamDateFlag = DataUtil.TryGetString(dictionary, "dateFlag", string.Empty);
            this.teamStatusTag = DataUtil.TryGetInt(dictionary, "tag", 0);
            this.teamBonusId = DataUtil.TryGetInt(dictionary, "bId", 0);
            // A separate try lets a bad "bonus" value log only a warning while the member kills
            // below are still read.
            try
            {
                this.teamBonus = DataUtil.TryGetString(dictionary, "bonus", string.Empty);
            }
            catch (Exception exception)
            {
                Debug.LogWarning(dictionary["bonus"].ToString());
                Debug.LogWarning(" 奖励数据格式不对" + exception);
            }
            Dictionary<string, object> dictionary2 = DataUtil.TryGetDictionary(dictionary, "players");
            if (dictionary2 != null)
            {
                foreach (KeyValuePair<string, object> pair in dictionary2)
                {
                    // Both key and value must parse as integers. The first bad entry throws into
                    // the outer catch, and the entries added before it stay in the map.
                    this.teamMemberKills[int.Parse(pair.Key)] = int.Parse(pair.Value.ToString());
                }
            }
        }
        catch (Exception exception2)
        {
            Debug.LogError(json);
            Debug.LogError(exception2.StackTrace);
        }
    }

    /// <summary>
    /// Unlike the team loader, this resets nothing first, so a JSON value that is not an object
    /// keeps the previous user values.
    /// </summary>
    public void LoadTeamEtcFieldInUserprofileTable(string json)
    {
        try
        {
            Dictionary<string, object> dictionary = Json.Deserialize(json) as Dictionary<string, object>;
            if (dictionary == null)
            {
                return;
            }
            this.currentBonusId = DataUtil.TryGetInt(dictionary, "bId", 0);
            this.joinTeamTime = DataUtil.TryGetDouble(dictionary, "jt", 0.0);
            this.monthDayFlag = DataUtil.TryGetString(dictionary, "md", string.Empty);
            this.killsThisDay = DataUtil.TryGetInt(dictionary, "ks", 0);
        }
        catch (Exception exception)
        {
            Debug.LogError(json);
            Debug.LogError(exception.StackTrace);
        }
    }

    public double GetJoinTeamTime()
    {
        return this.joinTeamTime;
    }

    public string GetBonus()
    {
        return this.teamBonus;
    }

    public bool IsPlayerCanParticipate()
    {
        // The team membership check runs first, so a player outside the team is rejected before
        // any member lookup.
        if (!ProfileMgr.TeamProfile.IsInTeam(ProfileMgr.PrimeProfile.id))
        {
            return false;
        }
        return this.IsMemberCanParticipateById(ProfileMgr.PrimeProfile.id);
    }

    public bool IsMemberCanParticipateById(int memberId)
    {
        TeamProfile.TeamMember teamMember = ProfileMgr.TeamProfile.GeTeamMember(memberId);
        return this.IsMemberCanParticipate(teamMember);
    }

    /// <summary>
    /// A member qualifies only if they joined at or before the start of the current week, in server
    /// timezone, measured in seconds since UNIX_START. For example, if that week start is S
    /// seconds, a JoinTeamTime of S passes and S+1 fails.
    /// </summary>
    public bool IsMemberCanParticipate(TeamProfile.TeamMember teamMember)
    {
        if (teamMember == null)
        {
            return false;
        }
        DateTime weekFirstDay = TimeManager.GetWeekFirstDay(MonoSingleton<TimeManager>.Inst.ServerDateTimeAtServerTimezone);
        TimeSpan span = (TimeSpan) (weekFirstDay - TimeManager.UNIX_START);
        double totalSeconds = span.TotalSeconds;
        return (teamMember.JoinTeamTime <= totalSeconds);
    }

    public bool HasTeamPvpBonus()
    {
        if ((this.teamStatusTag == 2) && !string.IsNullOrEmpty(this.teamBonus))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// For example, currentBonusId 5 and teamBonusId 6 means the bonus is not yet received; after
    /// RecieveBonus sets 6, this returns true. When both are 0, it also returns true.
    /// </summary>
    public bool IsReceived()
    {
        if (this.currentBonusId >= this.teamBonusId)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// All four conditions must hold: the bonus is closed with a non-empty payload, not yet
    /// received, the player is allowed to take part, and the player has at least one recorded kill.
    /// </summary>
    public bool IsPlayerCanReceive()
    {
        if (!this.HasTeamPvpBonus())
        {
            return false;
        }
        if (this.IsReceived())
        {
            return false;
        }
        if (!this.IsPlayerCanParticipate())
        {
            return false;
        }
        if (this.GetTeamMemberKills(ProfileMgr.PrimeProfile.id) <= 0)
        {
            return false;
        }
        return true;
    }

    public void RecieveBonus()
    {
        if (this.IsPlayerCanReceive())
        {
            // The id is stored before the request is sent, so IsReceived is true straight away and
            // a repeated call sends no second request.
            this.currentBonusId = this.teamBonusId;
            MonoSingleton<Server>.Inst.HandRequest("ReceiveTeamPvpBonus", new object[0x0]);
        }
    }

    public int GetValidTotalKills()
    {
        int num = 0;
        if (!ProfileMgr.TeamProfile.IsInTeam(ProfileMgr.PrimeProfile.id))
        {
            return num;
        }
        // Every member entry is summed, whether or not that member passes the weekly participation
        // rule. A player outside the team gets 0.
        foreach (KeyValuePair<int, int> pair in this.teamMemberKills)
        {
            int val = pair.Value;
            num += val;
        }
        return num;
    }

    public int GetTeamMemberKills(int memberId)
    {
        int num = 0;
        if (this.teamMemberKills == null)
        {
            return num;
        }
        // TryGetValue sets num to 0 for an unknown member id, so a missing member counts as zero
        // kills.
        this.teamMemberKills.TryGetValue(memberId, out num);
        return num;
    }

    public int GetKillsThisDay()
    {
        // For example, a stored flag of "0314" and a current day of "0315" stores "0315" and
        // returns 0.
        DateTime trustyNowTime = MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime;
        string item = trustyNowTime.ToString("MMdd");
        if (item != this.monthDayFlag)
        {
            this.monthDayFlag = item;
            this.killsThisDay = 0;
        }
        return this.killsThisDay;
    }

    public void AddKillsThisDay(int kills)
    {
        // The counter is clamped after adding. For example, 18 kills plus 5 with a limit of 20
        // gives 23, which is stored as 20.
        this.killsThisDay += kills;
        int killsLimitPerDay = CfgDataCollection.GetTeamPvpBonusCfgData(true).KillsLimitPerDay;
        if (this.killsThisDay > killsLimitPerDay)
        {
            this.killsThisDay = killsLimitPerDay;
        }
    }
}
