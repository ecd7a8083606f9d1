/*
 * Shows the team championship leaderboard: league and season titles, a countdown to season end,
 * and a scrolling list of top teams. OnCreate and OnDestroy attach and detach the selection and
 * scroll-row handlers. OnBringIn registers for the UpdateTeamLeaderboard message, fills the
 * titles, requests the leaderboard and starts a once-per-second countdown; OnDismiss stops the
 * timer and removes the listener. Incoming teams are written into TeamList models and passed to
 * the scroll controller, which asks back for each visible row by index. Tapping another team's row
 * opens its info popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UIBinding;

public class Ranking_TopTeamPage : AbstractPage
{
    //绑定字段
    private readonly Property<string> _privateLeagueNameProperty;
    private readonly Property<string> _privateSeasonNameProperty;
    private readonly Property<string> _privateLeftTimeProperty;
    private Collection<TopTeamModel> _privateTeamList;

    //手写代码块
    public ScrollLoopController slc;
    private int _selectTeamId;
    /// <summary>
    /// Both season times are parsed again from the profile strings on every access. DateTime.Parse
    /// throws if a string is null or not a date, and SeasonEndTime is read every second through
    /// RefreshPerSec.
    /// </summary>
    private DateTime SeasonEndTime
    {
        get { return DateTime.Parse(ProfileMgr.SeasonProfile.SeasonEndAt); }
    }
        
    private DateTime SeasonStartTime
    {
        get { return DateTime.Parse(ProfileMgr.SeasonProfile.SeasonStartAt); }
    }
    //构造函数
    public Ranking_TopTeamPage()
    {
        _privateLeagueNameProperty = new Property<string>();
        _privateSeasonNameProperty = new Property<string>();
        _privateLeftTimeProperty = new Property<string>();
        _privateTeamList = new Collection<TopTeamModel>();
    }

    //绑定属性
    public string LeagueName
    {
        get
        {
            return _privateLeagueNameProperty.GetValue();
        }
        set
        {
            _privateLeagueNameProperty.SetValue(value);
        }
    }
    public string SeasonName
    {
        get
        {
            return _privateSeasonNameProperty.GetValue();
        }
        set
        {
            _privateSeasonNameProperty.SetValue(value);
        }
    }
    public string LeftTime
    {
        get
        {
            return _privateLeftTimeProperty.GetValue();
        }
        set
        {
            _privateLeftTimeProperty.SetValue(value);
        }
    }
    public Collection<TopTeamModel> TeamList
    {
        get
        {
            return _privateTeamList;
        }
    }
    //自动生成代码块
    private string GetLeagueName()
    {
        return LanguageManager.GetValue("TeamChampionship");
    }

    private string GetSeasonName()
    {
        var start = SeasonStartTime;
        var day = start.Day;
        // Year and month are wrapped in size-36 rich-text tags before they are inserted into the
        // localized title.
        var year = string.Format("<size=36>{0}</size>", start.Year);
        var month = string.Format("<size=36>{0}</size>", start.Month);

        // A season that starts on the first of a month uses title variant 1, and a start on any
        // other day, such as the 15th, uses variant 2. The day itself is never passed to the text.
        if (day == 1)
        {
            return LanguageManager.GetValue("TeamLeaderboardSeasonTitle_1", year, month);
        }
        else
        {
            return LanguageManager.GetValue("TeamLeaderboardSeasonTitle_2", year, month);
        }
    }

    private string GetSeasonLeftTime()
    {
        var t = SeasonEndTime - MonoSingleton<TimeManager>.Inst.ServerDateTimeAtServerTimezone;
        // Once server time reaches or passes the season end, the label becomes empty instead of
        // showing a zero or negative time.
        if (t.TotalSeconds <= 0)
        {
            return string.Empty;
        }

        return TimeFormatter.FormatTime(t.TotalSeconds, TimeFormatter.TimeUnitType.t1);
    }

    private void Refresh()
    {
        LeagueName = GetLeagueName();
        SeasonName = GetSeasonName();
        LeftTime = GetSeasonLeftTime();
        // This call only requests the list. The teams come back through the UpdateTeamLeaderboard
        // message, and OnBringIn subscribes to it before calling Refresh, so even a reply sent at
        // once is not missed.
        Singleton<LeaderboardManager>.Inst.GetTopTeamsLeaderboard();
    }

    /// <summary>
    /// Inserts rank -1 entries as divider rows before the 11th and 51st teams. A divider is also
    /// appended at the end each time, and the check on the current entry stops a second divider at
    /// the same slot. With 60 teams, indices 10 and 51 become dividers and the list grows to 64.
    /// </summary>
    private void GetTeams(List<TeamLeaderboard> teams)
    {

        //添加排行榜分割线
        if (teams.Count > 10)
        {
            var split1 = teams[10];
            if (split1.rank != -1)
            {
                var data = new TeamLeaderboard { rank = -1 };
                teams.Add(data);
                teams.Insert(10, data);
            }
        }
        if (teams.Count > 51)
        {
            var split2 = teams[51];
            if (split2.rank != -1)
            {
                var data = new TeamLeaderboard() { rank = -1 };
                teams.Add(data);
                teams.Insert(51, data);
            }
        }
        //刷新排行榜数据
        for (int i = 0; i < teams.Count; ++i)
        {
            // Divider rows take this same path: their rank of -1 goes to the icon helpers, and
            // their id, name and counts are the unset fields of a new TeamLeaderboard.
            var data = teams[i];
            var model = UIBindingHelper.GetItem(i, TeamList);

            model.TeamId = data.id;
            model.Rank = data.rank;
            model.RankIcon = UIDataUtils.GetRankIconName(data.rank);
            // With 18 members and a teamCount of 20 the label reads "18/20".
            model.CountLabel = string.Format("{0}/{1}", data.teamMemberCount, data.teamCount);
            model.BottomIcon = UIDataUtils.GetTeamRankItemBottomIcon(data.rank, data.id);
            model.TeamAvatar = data.teamAvatar;
            model.TeamName = data.teamName;
            model.Medal = data.teamMedal;
        }
        if (slc != null)
        {
            // The controller gets the list with the dividers included, so its row indices match
            // the TeamList indices that Slc_OnInitializeItem reads.
            slc.initWithData(teams);
        }
    }
    private void OnTopTeamSelected(ItemContext context)
    {
        var model = context as TopTeamModel;
        // Tapping the player's own team returns at once. Any other team opens the info popup, and
        // then the selection is cleared so TeamList holds no selected item afterwards.
        if (model.TeamId == UserProfile.Inst.TeamId)
        {
            return;
        }
        _selectTeamId = model.TeamId;
        Singleton<TeamInfoPool>.Inst.ShowInfo(_selectTeamId, "PopPage", null);
        TeamList.SelectedItem = null;
    }

    private void Slc_OnInitializeItem(ItemModelView itemDataContext, int wrapIndex, int realIndex)
    {
        // realIndex is the position in the full list, and it binds the reused row view to the
        // matching model.
        var context = TeamList.GetItem(realIndex);
        itemDataContext.SetContext(context, realIndex);
    }
    private void RefreshPerSec()
    {
        // This is called by name through InvokeRepeating, so renaming it stops the countdown with
        // no compile error. It updates only LeftTime.
        LeftTime = GetSeasonLeftTime();
    }
    public override void OnDestroy()
    {
        base.OnDestroy();
        TeamList.OnItemSelect -= OnTopTeamSelected;
        if (slc != null)
        {
            slc.onInitializeItem -= Slc_OnInitializeItem;
        }
    }
    public override void OnCreate()
    {
        TeamList.OnItemSelect += OnTopTeamSelected;
        if (slc!=null)
        {
            slc.onInitializeItem += Slc_OnInitializeItem;
        }
    }
    public override void OnBringIn()
    {
        Messenger<List<TeamLeaderboard>>.AddListener("UpdateTeamLeaderboard", GetTeams);
        if (slc != null)
        {
            // Init runs before Refresh so the controller is prepared before any team data is
            // pushed into it.
            slc.Init();
        }
        Refresh();
        // The first tick comes after one second and then one comes every second, until
        // CancelInvoke in OnDismiss stops it.
        InvokeRepeating("RefreshPerSec", 1.0f, 1.0f);
    }
    public override void OnDismiss()
    {
        CancelInvoke();
        // Removing the same method that OnBringIn added keeps GetTeams from running while the page
        // is dismissed.
        Messenger<List<TeamLeaderboard>>.RemoveListener("UpdateTeamLeaderboard", GetTeams);
        base.OnDismiss();
    }
}
