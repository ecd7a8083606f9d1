/*
 * Shows the team chest popup: a bonus-level progress bar driven by the team's valid total kills,
 * activity hints with a countdown refreshed every second, and a ranked member list split into
 * those who can take part and those who cannot. OnBringIn runs InitContent, which reads the bonus
 * config and profile, then RefreshMembers, which sorts members and fills two bound collections,
 * reusing items by index and pruning the rest. Public properties forward to UIBinding properties
 * created in the constructor, so setting one updates the view. Ranks run across both collections,
 * participants first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UIBinding;

public class PopPage_TeamChest : AbstractPage
{
    /// <summary>
    /// Divider that RefreshMembersItems shows only when the cannot-participate list has at least
    /// one entry.
    /// </summary>
    public GameObject split;

    /// <summary>
    /// Sort record pairing a member id with its profile entry and the kill count used as the
    /// primary sort key; for members who cannot take part that count is replaced by a large
    /// negative marker so they sort last.
    /// </summary>
    public class TeamMemberSortWrapper {
        public int memberId;
        public TeamProfile.TeamMember teamMember;
        public int kills;

        public TeamMemberSortWrapper(int memberId, TeamProfile.TeamMember teamMember, int kills) {
            this.memberId = memberId;
            this.teamMember = teamMember;
            this.kills = kills;
        }
    }

    private readonly UIBinding.Property<String> _privateTitleProperty;

    private readonly UIBinding.FloatProperty _privateBonusProgressProperty;

    private readonly UIBinding.Property<String> _privateBonusProgressStatusProperty;

    private readonly UIBinding.Property<String> _privateTimeLeftValueProperty;

    private readonly UIBinding.IntProperty _privateStarMedalNumProperty;

    private readonly UIBinding.Property<String> _privateStarMedalHintProperty;

    private readonly UIBinding.Property<String> _privateTimeLeftHintProperty;

    private readonly UIBinding.Property<String> _privateTeamChestHintProperty;

    private readonly UIBinding.BoolProperty _privateOnGoingProperty;

    private readonly UIBinding.Property<String> _privateBonusStageProperty;

    private readonly UIBinding.Property<String> _privatePvpTeamChestLimitHintProperty;

    /// <summary>
    /// Members placed in the participating list; while the activity state is not 1, every member
    /// lands here.
    /// </summary>
    private readonly UIBinding.Collection<TeamChestMemberItem> _privateMembers_CanParticipate;

    /// <summary>
    /// Filled only while the activity state is 1, with members who cannot take part; their kill
    /// column shows a dash.
    /// </summary>
    private readonly UIBinding.Collection<TeamChestMemberItem> _privateMembers_CanNotParticipate;

    public PopPage_TeamChest()
    {
        this._privateTitleProperty = new UIBinding.Property<String>();
        this._privateBonusProgressProperty = new UIBinding.FloatProperty();
        this._privateBonusProgressStatusProperty = new UIBinding.Property<String>();
        this._privateTimeLeftValueProperty = new UIBinding.Property<String>();
        this._privateStarMedalNumProperty = new UIBinding.IntProperty();
        this._privateStarMedalHintProperty = new UIBinding.Property<String>();
        this._privateTimeLeftHintProperty = new UIBinding.Property<String>();
        this._privateTeamChestHintProperty = new UIBinding.Property<String>();
        this._privateOnGoingProperty = new UIBinding.BoolProperty();
        this._privateBonusStageProperty = new UIBinding.Property<String>();
        this._privatePvpTeamChestLimitHintProperty = new UIBinding.Property<String>();
        this._privateMembers_CanParticipate = new UIBinding.Collection<TeamChestMemberItem>();
        this._privateMembers_CanNotParticipate = new UIBinding.Collection<TeamChestMemberItem>();
    }

    public String Title
    {
        get
        {
            return this._privateTitleProperty.GetValue();
        }
        set
        {
            this._privateTitleProperty.SetValue(value);
        }
    }

    public float BonusProgress
    {
        get
        {
            return this._privateBonusProgressProperty.GetValue();
        }
        set
        {
            this._privateBonusProgressProperty.SetValue(value);
        }
    }

    public String BonusProgressStatus
    {
        get
        {
            return this._privateBonusProgressStatusProperty.GetValue();
        }
        set
        {
            this._privateBonusProgressStatusProperty.SetValue(value);
        }
    }

    public String TimeLeftValue
    {
        get
        {
            return this._privateTimeLeftValueProperty.GetValue();
        }
        set
        {
            this._privateTimeLeftValueProperty.SetValue(value);
        }
    }

    public int StarMedalNum
    {
        get
        {
            return this._privateStarMedalNumProperty.GetValue();
        }
        set
        {
            this._privateStarMedalNumProperty.SetValue(value);
        }
    }

    public String StarMedalHint
    {
        get
        {
            return this._privateStarMedalHintProperty.GetValue();
        }
        set
        {
            this._privateStarMedalHintProperty.SetValue(value);
        }
    }

    public String TimeLeftHint
    {
        get
        {
            return this._privateTimeLeftHintProperty.GetValue();
        }
        set
        {
            this._privateTimeLeftHintProperty.SetValue(value);
        }
    }

    public String TeamChestHint
    {
        get
        {
            return this._privateTeamChestHintProperty.GetValue();
        }
        set
        {
            this._privateTeamChestHintProperty.SetValue(value);
        }
    }

    public bool OnGoing
    {
        get
        {
            return this._privateOnGoingProperty.GetValue();
        }
        set
        {
            this._privateOnGoingProperty.SetValue(value);
        }
    }

    public String BonusStage
    {
        get
        {
            return this._privateBonusStageProperty.GetValue();
        }
        set
        {
            this._privateBonusStageProperty.SetValue(value);
        }
    }

    public String PvpTeamChestLimitHint
    {
        get
        {
            return this._privatePvpTeamChestLimitHintProperty.GetValue();
        }
        set
        {
            this._privatePvpTeamChestLimitHintProperty.SetValue(value);
        }
    }

    public UIBinding.Collection<TeamChestMemberItem> Members_CanParticipate
    {
        get
        {
            return this._privateMembers_CanParticipate;
        }
    }

    public UIBinding.Collection<TeamChestMemberItem> Members_CanNotParticipate
    {
        get
        {
            return this._privateMembers_CanNotParticipate;
        }
    }

    private void OnEnable() {
        // Calls UpdateTimeLeft right away and then once a second while the page is enabled;
        // OnDisable cancels it by the same method name, so renaming the method means changing both
        // strings.
        this.InvokeRepeating("UpdateTimeLeft", 0, 1);
    }

    private void OnDisable() {
        this.CancelInvoke("UpdateTimeLeft");
    }

    public override void OnCreate() {
    }

    public override void OnBringIn() {
        // Content first, then the member list; each reads the activity state on its own.
        InitContent();
        RefreshMembers();
    }

    public override void OnDismiss() {
    }

    public void OnTapClose() {
        Hide();
    }

    private void InitContent() {
        Title = LanguageManager.GetValue("TeamChest");

        // Total kills set the current bonus level, and every value in the progress section is
        // derived from it.
        int totalKills = ProfileMgr.TeamPvpBonusProfile.GetValidTotalKills();
        int curLv = CfgDataCollection.GetTeamPvpBonusCfgData().GetBonusLevel(totalKills);
        int maxLv = CfgDataCollection.GetTeamPvpBonusCfgData().MaxLevel;

        // Below the top level the status shows kills gained within the current level over the
        // kills that level needs: with 35 total kills, a level minimum of 30 and 20 needed, it
        // reads 5/20.
        if (curLv < maxLv)
        {
            BonusProgress = CfgDataCollection.GetTeamPvpBonusCfgData().CalcBonusLevelProgress(totalKills);
            BonusProgressStatus = totalKills - CfgDataCollection.GetTeamPvpBonusCfgData().GetMinKills(curLv) + "/" + CfgDataCollection.GetTeamPvpBonusCfgData().GetLevelUpNeedKills(curLv);
        }
        else
        {
            // At the top level the bar is full and the status repeats the last level-up
            // requirement on both sides, e.g. 50/50 when level maxLv-1 needs 50.
            BonusProgress = 1;
            int maxKills = CfgDataCollection.GetTeamPvpBonusCfgData().GetLevelUpNeedKills(maxLv - 1);
            BonusProgressStatus = maxKills + "/" + maxKills;
        }

        StarMedalHint = String.Format("{0} {1}", LanguageManager.GetValue("StarMedalSum"), totalKills);
        // Shown as current level over max level, for example 3/5.
        BonusStage = curLv + "/" + maxLv;
        int alivalDay = CfgDataCollection.GetTeamPvpBonusCfgData().KillsLimitPerDay;
        int dailyKills = ProfileMgr.TeamPvpBonusProfile.GetKillsThisDay();
        int teamKills = ProfileMgr.TeamPvpBonusProfile.GetTeamMemberKills(ProfileMgr.PrimeProfile.id);
        // Today's kills are capped at the player's own recorded member kills, and an error is
        // logged when the daily figure is larger.
        if (dailyKills > teamKills) {
            Debug.LogError("数据错误,需要处理");
            dailyKills = teamKills;
        }
        int state = 0, leftTime = 0;
        CfgDataCollection.GetTeamPvpBonusCfgData().CheckActivityState(out state, out leftTime);
        // After the activity ends, the hint shows last results and the limit text leaves out
        // today's kills; otherwise it shows the daily limit together with today's kills.
        if (state == (int)TeamPvpBonusProfile.TeamPvpBonusState.End)
        {
            TeamChestHint = LanguageManager.GetValue("TeamChestLastResult");
            PvpTeamChestLimitHint = LanguageManager.GetValue("PvpTeamChestLimitHint2", alivalDay);
            OnGoing = false;
        }
        else
        {
            TeamChestHint = LanguageManager.GetValue("TeamChestHint_2");
            OnGoing = true;
            PvpTeamChestLimitHint = LanguageManager.GetValue("PvpTeamChestLimitHint", alivalDay, dailyKills);
        }
        // Fills the countdown at once rather than waiting for the next repeating call.
        UpdateTimeLeft();
    }

    private void UpdateTimeLeft()
    {
        // Re-reads the state on each tick, so the hint switches from the finish countdown to the
        // new-season countdown as soon as the state reports End.
        int state = 0, leftTime = 0;
        CfgDataCollection.GetTeamPvpBonusCfgData().CheckActivityState(out state, out leftTime);
        TimeLeftValue = TimeFormatter.FormatTime(leftTime, TimeFormatter.TimeUnitType.t1);
        if(state == (int)TeamPvpBonusProfile.TeamPvpBonusState.End)
        {
            TimeLeftHint = LanguageManager.GetValue("Time2NewSeasonBegin");
        }
        else
        {
            TimeLeftHint = LanguageManager.GetValue("Time2Finish");
        }
        
    }

    private void RefreshMembers()
    {
        RefreshMembersItems();
    }

    /// <summary>
    /// Orders by kills descending, then by medal count descending on ties; with kills 12, 7 and the
    /// -9999999 marker, the order is 12, 7, then the marker.
    /// </summary>
    private static Comparison<TeamMemberSortWrapper> memberComparison = delegate (TeamMemberSortWrapper x, TeamMemberSortWrapper y)
    {
        if (y.kills != x.kills)
        {
            return y.kills - x.kills;
        }

        return y.teamMember.Medal - x.teamMember.Medal;
    };

    private void RefreshMembersItems()
    {
        Dictionary<int, TeamProfile.TeamMember> teamMemberDict = ProfileMgr.TeamProfile.GeTeamMembers();
        int canParticipateNum = 0;
        int canNotParticipateNum = 0;

        if(teamMemberDict != null)
        {
            int state = 0, leftTime = 0;
            CfgDataCollection.GetTeamPvpBonusCfgData().CheckActivityState(out state, out leftTime);

            List<TeamMemberSortWrapper> teamMemberList = new List<TeamMemberSortWrapper>();
            // Only state 1 splits members into two lists; any other state keeps everyone in the
            // participating list.
            bool isActivityOpen = state == 1;

            foreach (var item in teamMemberDict)
            {
                var teamMember = item.Value;
                if (teamMember == null)
                {
                    continue;
                }

                var mid = item.Key;
                var canParticipate = ProfileMgr.TeamPvpBonusProfile.IsMemberCanParticipateById(mid);
                var kills = ProfileMgr.TeamPvpBonusProfile.GetTeamMemberKills(mid);
                // Pushes non-participants below every real kill count when sorted; the real count
                // is fetched again when the item is filled, so this marker never reaches the view.
                if (!canParticipate)
                {
                    kills = -9999999;
                }
                teamMemberList.Add(new TeamMemberSortWrapper(mid, teamMember, kills));
            }


            teamMemberList.Sort(memberComparison);


            // Walks members in sorted order and writes each into the next free slot of its target
            // collection, so both lists keep the sorted order; canParticipateNum and
            // canNotParticipateNum count the slots used.
            for (int i = 0; i < teamMemberList.Count; ++i)
            {
                var teamMember = teamMemberList[i].teamMember;
                var mid = teamMemberList[i].memberId;
                TeamChestMemberItem item = null;
                if (isActivityOpen)
                {
                    var canParticipate = ProfileMgr.TeamPvpBonusProfile.IsMemberCanParticipateById(mid);
                    if (canParticipate)
                    {
                        item = GetOrCreateUIItem(Members_CanParticipate, canParticipateNum);
                        canParticipateNum++;
                        item.Kills = ProfileMgr.TeamPvpBonusProfile.GetTeamMemberKills(mid) + string.Empty;
                    }
                    else
                    {
                        item = GetOrCreateUIItem(Members_CanNotParticipate, canNotParticipateNum);
                        ++canNotParticipateNum;
                        item.Kills = "-";
                    }
                }
                else
                {
                    item = GetOrCreateUIItem(Members_CanParticipate, canParticipateNum);
                    canParticipateNum++;
                    item.Kills = ProfileMgr.TeamPvpBonusProfile.GetTeamMemberKills(mid) + string.Empty;
                }
                item.Level = teamMember.Level;
                // The player's own row takes its alias from the prime profile rather than from the
                // team record.
                item.UserAlias = teamMember.id == ProfileMgr.PrimeProfile.id ? ProfileMgr.PrimeProfile.UserAlias : teamMember.UserAlias;
                item.TeamTitle = LocalizeUtils.GetTeamTitle((int) teamMember.TeamTitle);
            }
        }
        
        // Drops items left over from a longer earlier list; with a null member dictionary both
        // counts stay zero, so both lists are emptied and the divider is hidden.
        PruneUIItems(Members_CanParticipate, canParticipateNum);
        PruneUIItems(Members_CanNotParticipate, canNotParticipateNum);
        split.SetActive(canNotParticipateNum > 0);

        // Ranks continue from the first list into the second: three participants get 1 to 3, and
        // two non-participants then get 4 and 5.
        int rank = 1;

        SetRank(Members_CanParticipate, ref rank);
        SetRank(Members_CanNotParticipate, ref rank);
    }

    /// <summary>
    /// Numbers items in collection order starting at the passed rank and leaves rank one past the
    /// last item, so the next call continues from there; an empty collection leaves it unchanged.
    /// </summary>
    private void SetRank(Collection<TeamChestMemberItem> items,ref int rank)
    {
        for (int i = 0; i < items.Count; i++)
        {
            TeamChestMemberItem item = items.GetItem(i);
            item.Rank = rank;
            item.RankIcon = UIDataUtils.GetRankIconName(rank);
            ++rank;
        }
    }

    /// <summary>
    /// Reuses the item at uiItemIdx when one exists, else appends a new one; callers pass indexes
    /// in steps of one from zero, so the appended item lands at uiItemIdx.
    /// </summary>
    private TeamChestMemberItem GetOrCreateUIItem(Collection<TeamChestMemberItem> items, int uiItemIdx)
    {
        TeamChestMemberItem teamMemberItem = null;
        if (items.Count > uiItemIdx)
        {
            teamMemberItem = items.GetItem(uiItemIdx);
        }
        else
        {
            teamMemberItem = new TeamChestMemberItem();
            items.Add(teamMemberItem);
        }
        return teamMemberItem;
    }

    /// <summary>
    /// Removes the item at lastIdx until the count is no larger than lastIdx, leaving exactly
    /// lastIdx items when there were more.
    /// </summary>
    private void PruneUIItems(Collection<TeamChestMemberItem> items, int lastIdx) {
        while (lastIdx < items.Count) {
            items.Remove(lastIdx);
        }
    }
}
