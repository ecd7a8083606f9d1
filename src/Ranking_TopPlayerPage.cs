/*
 * Drives a leaderboard tab that shows the current season's top players, a countdown to the
 * season's end, and up to three of the previous season's top players. OnBringIn registers for the
 * "UpdateLeaderboard" message, sets the title texts and requests the leaderboard. That message
 * hands three lists to GetLeaderboardList, which inserts rank -1 divider rows, fills TopPlayerList
 * and LastList, and passes the row list to the scroll loop controller. Tapping another player's
 * row toggles a bubble over that row, and OnTapPlayerInfo and OnTapPlayerTeam act on the ids
 * stored at that tap. A once-per-second timer updates the remaining time until OnDismiss cancels
 * it.
 */
using System.Collections.Generic;
using System;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Ranking_TopPlayerPage : AbstractPage
{
    #region Properties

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

    public bool HasLastSeason
    {
        get
        {
            return _privateHasLastSeasonProperty.GetValue();
        }
        set
        {
            _privateHasLastSeasonProperty.SetValue(value);
        }
    }

    public string LastSeasonName
    {
        get
        {
            return _privateLastSeasonNameProperty.GetValue();
        }
        set
        {
            _privateLastSeasonNameProperty.SetValue(value);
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

    public Vector3 BubblePos
    {
        get
        {
            return _privateBubblePosProperty.GetValue();
        }
        set
        {
            _privateBubblePosProperty.SetValue(value);
        }
    }

    public bool BubbleVisible
    {
        get
        {
            return _privateBubbleVisibleProperty.GetValue();
        }
        set
        {
            _privateBubbleVisibleProperty.SetValue(value);
        }
    }

    public string BubbleTitle
    {
        get
        {
            return _privateBubbleTitleProperty.GetValue();
        }
        set
        {
            _privateBubbleTitleProperty.SetValue(value);
        }
    }

    public bool HasTeam
    {
        get
        {
            return _privateHasTeamProperty.GetValue();
        }
        set
        {
            _privateHasTeamProperty.SetValue(value);
        }
    }

    public UIBinding.Collection<LastPlayersModel> LastList { get; private set; }

    public UIBinding.Collection<TopPlayerModel> TopPlayerList { get; private set; }

    /// <summary>
    /// Parsed with DateTime.Parse on every read rather than cached, so an unparsable profile string
    /// throws FormatException.
    /// </summary>
    DateTime SeasonStartTime
    {
        get
        {
            return DateTime.Parse(ProfileMgr.SeasonProfile.SeasonStartAt);
        }
    }

    /// <summary>
    /// Read by GetSeasonLeftTime, so this parse runs once a second while the page is shown.
    /// </summary>
    DateTime SeasonEndTime
    {
        get
        {
            return DateTime.Parse(ProfileMgr.SeasonProfile.SeasonEndAt);
        }
    }

    #endregion

    #region Ctor

    public Ranking_TopPlayerPage()
    {
        LastList = new UIBinding.Collection<LastPlayersModel>();
        TopPlayerList = new UIBinding.Collection<TopPlayerModel>();
    }

    #endregion

    #region Data

    private string GetLeagueName()
    {
        return LanguageManager.GetValue("LeagueChampionship");
    }

    /// <summary>
    /// Picks the title form by the start day: a season starting on the 1st uses
    /// TeamLeaderboardSeasonTitle_1, and one starting on the 16th uses
    /// TeamLeaderboardSeasonTitle_2. Year and month are wrapped in size-36 rich-text tags before
    /// being passed as format arguments, and the month is the plain number, e.g. 3 rather than 03.
    /// </summary>
    private string GetSeasonName()
    {
        DateTime startTime = SeasonStartTime;
        int day = startTime.Day;

        var year = string.Format("<size=36>{0}</size>", startTime.Year);
        var month = string.Format("<size=36>{0}</size>", startTime.Month);

        if (day == 1)
        {
            return LanguageManager.GetValue("TeamLeaderboardSeasonTitle_1", year, month);
        }
        else
        {
            return LanguageManager.GetValue("TeamLeaderboardSeasonTitle_2", year, month);
        }
    }

    /// <summary>
    /// Uses the same day-based token choice as GetSeasonName but with size-34 tags. It returns an
    /// empty string when the profile has no last-season start, so the default token only matters
    /// once a date is present.
    /// </summary>
    private string GetLastSeasonName()
    {
        string lastSeasonStartAt = ProfileMgr.SeasonProfile.LastSeasonStartAt;

        var token = "TeamLeaderboardSeasonTitle_1";

        if (!string.IsNullOrEmpty(lastSeasonStartAt))
        {
            DateTime startTime = DateTime.Parse(lastSeasonStartAt);
            int day = startTime.Day;
            if (day != 1)
            {
                token = "TeamLeaderboardSeasonTitle_2";
            }

            var year = string.Format("<size=34>{0}</size>", startTime.Year);
            var month = string.Format("<size=34>{0}</size>", startTime.Month);

            return LanguageManager.GetValue(token, year, month);
        }

        return string.Empty;
    }

    /// <summary>
    /// Example: an end of 20:00 with a server time of 18:30 gives 5400 seconds for TimeFormatter.
    /// At or past the end the text becomes empty rather than a negative time.
    /// </summary>
    private string GetSeasonLeftTime()
    {
        var timeSpan = SeasonEndTime - TimeManager.Inst.ServerDateTimeAtServerTimezone;
        if (timeSpan.TotalSeconds <= 0)
        {
            return string.Empty;
        }
        else
        {
            return TimeFormatter.FormatTime(timeSpan.TotalSeconds, TimeFormatter.TimeUnitType.t1);
        }
    }

    /// <summary>
    /// Only the texts are set here. The player lists arrive later through GetLeaderboardList.
    /// </summary>
    private void Refresh()
    {
        LeagueName = GetLeagueName();
        SeasonName = GetSeasonName();
        LeftTime = GetSeasonLeftTime();

        LeaderboardManager.Inst.GetTopPlayersLeaderboard();
    }

    /// <summary>
    /// Changes the players list in place, then writes one TopPlayerModel per entry, dividers
    /// included, and gives the same list to slc.
    /// </summary>
    private void GetPlayers(List<Leaderboard> players, List<Leaderboard> relatePlayers)
    {
        int totalCount = players.Count;
        int reltateCount = relatePlayers.Count;
        if (reltateCount > 0)
        {
            bool isFind = false;
            // The related rows are appended only if the user is not already at the tail. The tail
            // is scanned only when players holds fewer than 100 entries and more than relateCount;
            // e.g. 30 players and 5 related rows checks indices 29 down to 25. With 100 or more
            // players the block is always appended.
            if (totalCount < 100 && totalCount > reltateCount)
            {
                for (int index = totalCount - 1; index >= totalCount - reltateCount; --index)
                {
                    if (players[index].id == UserProfile.Inst.id)
                    {
                        isFind = true;
                        break;
                    }
                }
            }

            if (!isFind)
            {
                // A Leaderboard with rank -1 marks a divider row, here separating the top list
                // from the appended related rows.
                Leaderboard divideLeaderboard = new Leaderboard();
                divideLeaderboard.rank = -1;

                players.Add(divideLeaderboard);
                players.AddRange(relatePlayers);
            }
        }

        // A divider goes before the 11th row unless one is already there, e.g. when exactly ten
        // players came before the related block. The same divider instance is also appended at the
        // end of the list.
        if (players.Count > 10)
        {
            if (players[10].rank != -1)
            {
                Leaderboard divideLeaderboard = new Leaderboard();
                divideLeaderboard.rank = -1;

                players.Add(divideLeaderboard);

                players.Insert(10, divideLeaderboard);
            }
        }

        // A second divider goes in at index 51, before the 51st row. This check runs after the
        // index-10 insert, so the positions already include that divider.
        if (players.Count > 51)
        {
            if (players[51].rank != -1)
            {
                Leaderboard divideLeaderboard = new Leaderboard();
                divideLeaderboard.rank = -1;

                players.Add(divideLeaderboard);

                players.Insert(51, divideLeaderboard);
            }
        }

        totalCount = players.Count;

        // Rows are filled by position, so TopPlayerList item i matches players[i], the index
        // Slc_OnInitializeItem later looks up.
        for (int index = 0; index < totalCount; ++index)
        {
            var leaderboard = players[index];

            TopPlayerModel topPlayer = UIBinding.UIBindingHelper.GetItem<TopPlayerModel>(index, TopPlayerList);
            topPlayer.id = leaderboard.id;
            topPlayer.UserAlias = leaderboard.userAlias;
            topPlayer.Rank = leaderboard.rank;
            topPlayer.Medal = leaderboard.medal;
            topPlayer.Exp = leaderboard.exp;
            topPlayer.RankIcon = UIDataUtils.GetRankIconName(leaderboard.rank);
            topPlayer.BottomIcon = UIDataUtils.GetRankItemBottomIcon(leaderboard.rank, leaderboard.id);
            topPlayer.TeamName = leaderboard.teamName;
            topPlayer.teamId = leaderboard.teamId;

            if (leaderboard.teamId <= 0)
            {
                topPlayer.HasTeam = false;
            }
            else
            {
                topPlayer.HasTeam = true;
            }

            topPlayer.TeamAvatar = UIDataUtils.GetTeamAvatar(leaderboard.teamAvatar);

            int leagueId, levelId;
            // Medal is mapped through the league config to a league id and a level id. An id of 0
            // leaves the matching icon property as it was.
            CfgDataCollection.GetLeagueCfgData(true).GetShowLevelAndLevelIcon(topPlayer.Medal, out leagueId, out levelId);
            topPlayer.LevelIconVisible = levelId > 0;
            if (leagueId != 0)
            {
                topPlayer.LeagueIcon = UIDataUtils.GetLeagueIcon(leagueId);
            }

            if (levelId != 0)
            {
                topPlayer.LeagueLevelIcon = UIDataUtils.GetLeagueLevelIcon(levelId);
            }

            // The current user's row shows the alias from the local profile, even if the
            // leaderboard data carries a different one.
            if (topPlayer.id == UserProfile.Inst.id)
            {
                if (topPlayer.UserAlias != UserProfile.Inst.UserAlias)
                {
                    topPlayer.UserAlias = UserProfile.Inst.UserAlias;
                }
            }
        }

        // Runs after the models are filled, because item views take their context from
        // TopPlayerList by index.
        if (slc != null)
        {
            slc.initWithData(players);
        }
    }

    /// <summary>
    /// Only the first three entries get a LastPlayersModel, e.g. five entries fill LastList items 0
    /// to 2. The full list is kept in _lastPlayers for OnTapInfo. An empty list only clears
    /// HasLastSeason and leaves the earlier _lastPlayers in place.
    /// </summary>
    private void GetLastPlayers(List<Leaderboard> lastPlayers)
    {
        if (lastPlayers.Count > 0)
        {
            HasLastSeason = true;
            LastSeasonName = GetLastSeasonName();

            int showCount = Math.Min(3, lastPlayers.Count);
            for (int index = 0; index < showCount; ++index)
            {
                LastPlayersModel lastPlayer = UIBinding.UIBindingHelper.GetItem<LastPlayersModel>(index, LastList);

                var leaderboard = lastPlayers[index];

                lastPlayer.ID = leaderboard.id;
                lastPlayer.UserAlias = leaderboard.userAlias;
                lastPlayer.Rank = leaderboard.rank;
                lastPlayer.Medal = leaderboard.medal;
            }

            _lastPlayers = lastPlayers;
        }
        else
        {
            HasLastSeason = false;
        }
    }

    /// <summary>
    /// Handler registered for "UpdateLeaderboard" in OnBringIn. Its arguments are the current
    /// players, the last-season players and the related rows, in that order.
    /// </summary>
    private void GetLeaderboardList(List<Leaderboard> players, List<Leaderboard> lastPlayers, List<Leaderboard> relatePlayers)
    {
        GetPlayers(players, relatePlayers);
        GetLastPlayers(lastPlayers);
    }

    #endregion

    #region Event

    /// <summary>
    /// _selectedPlayerId is stored before the self check, but a tap on the user's own row returns
    /// before the team id, HasTeam or the bubble are touched. HasTeam is false for a player with no
    /// team or in the user's own team. BubbleVisible toggles, so tapping the same row again hides
    /// the bubble.
    /// </summary>
    void OnTopPlayerSelected(UIBinding.ItemContext context)
    {
        var theContext = context as TopPlayerModel;

        // Stored so that LateUpdate does not treat the tap that opened the bubble as an outside
        // tap.
        _lastClickItem = EventSystem.current.currentSelectedGameObject;

        _selectedPlayerId = theContext.id;
        if (_selectedPlayerId == UserProfile.Inst.id)
        {
            return;
        }

        _selectedPlayerTeamId = theContext.teamId;
        if (_selectedPlayerTeamId <= 0 || _selectedPlayerTeamId == ProfileMgr.TeamProfile.id)
        {
            HasTeam = false;
        }
        else
        {
            HasTeam = true;
        }

        var clickedGO = EventSystem.current.currentSelectedGameObject;
        if (clickedGO != null)
        {
            // The row's world position is converted into the local space of the bubble's parent,
            // so the bubble sits over the tapped row.
            BubblePos = bubble.parent.InverseTransformPoint(clickedGO.transform.position);
            BubbleVisible = !BubbleVisible;
            BubbleTitle = theContext.UserAlias;
        }

        TopPlayerList.SelectedItem = null;
    }

    /// <summary>
    /// The scroll controller reuses its views. realIndex is the data index into TopPlayerList, and
    /// wrapIndex is not used.
    /// </summary>
    void Slc_OnInitializeItem(UIBinding.ItemModelView itemDataContext, int wrapIndex, int realIndex)
    {
        UIBinding.ItemContext ctx = TopPlayerList.GetItem(realIndex);
        itemDataContext.SetContext(ctx, realIndex);
    }

    /// <summary>
    /// Closes the bubble on a press or touch outside it. The press is ignored when the selected
    /// object is the row that opened the bubble, or when the pointer lies inside the bubble's
    /// rectangle. The UI camera is taken once from the parent Canvas and cached.
    /// </summary>
    private void LateUpdate()
    {
        if (BubbleVisible)
        {
            if (Input.GetMouseButtonDown(0) || Input.touchCount > 0)
            {
                var clickedGO = EventSystem.current.currentSelectedGameObject;

                if (uiCam == null)
                {
                    uiCam = this.GetComponentInParent<Canvas>().worldCamera;

                }
                if (_lastClickItem == clickedGO
                    || RectTransformUtility.RectangleContainsScreenPoint(bubble.transform as RectTransform, Input.mousePosition, uiCam))
                {
                    return;
                }

                BubbleVisible = false;

            }
        }
    }

    /// <summary>
    /// Called by name through InvokeRepeating in OnBringIn, so renaming it stops the countdown
    /// updates.
    /// </summary>
    void RefreshPerSec()
    {
        LeftTime = GetSeasonLeftTime();
    }

    #endregion

    /// <summary>
    /// Moving the scroll view hides the bubble, because its position was taken from the row at tap
    /// time.
    /// </summary>
    public override void OnCreate()
    {
        TopPlayerList.OnItemSelect += OnTopPlayerSelected;

        if (slc != null)
        {
            slc.onInitializeItem += Slc_OnInitializeItem;
            slc.GetComponent<ScrollRect>().onValueChanged.AddListener(vec =>
                {
                    BubbleVisible = false;
                });

        }
    }

    /// <summary>
    /// The listener is added before Refresh sends the leaderboard request. The timer first fires
    /// one second after the page is shown, then every second.
    /// </summary>
    public override void OnBringIn()
    {
        Messenger<List<Leaderboard>, List<Leaderboard>, List<Leaderboard>>.AddListener("UpdateLeaderboard", GetLeaderboardList);

        if (slc != null)
        {
            slc.Init();
        }

        Refresh();

        InvokeRepeating("RefreshPerSec", 1.0f, 1.0f);
    }

    /// <summary>
    /// CancelInvoke with no arguments stops every Invoke on this component, including
    /// RefreshPerSec.
    /// </summary>
    public override void OnDismiss()
    {
        CancelInvoke();

        Messenger<List<Leaderboard>, List<Leaderboard>, List<Leaderboard>>.RemoveListener("UpdateLeaderboard", GetLeaderboardList);

        base.OnDismiss();
    }

    /// <summary>
    /// RemoveAllListeners drops every runtime listener on the ScrollRect. This includes the
    /// anonymous one from OnCreate, which has no stored reference to remove it by.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();

        TopPlayerList.OnItemSelect -= OnTopPlayerSelected;

        if(slc != null)
        {
            slc.onInitializeItem -= Slc_OnInitializeItem;
            slc.GetComponent<ScrollRect>().onValueChanged.RemoveAllListeners();
        }
    }

    /// <summary>
    /// Passes the last-season title and the full last-season list, not only the rows shown.
    /// </summary>
    public void OnTapInfo()
    {
        if (ParentPage != null)
        {
            ParentPage.ShowTabPage("Ranking_LastTopPlayer", PageParam.Hash("lastSeasonName", LastSeasonName, "lastPlayers", _lastPlayers));
        }
    }

    /// <summary>
    /// Uses the id of the most recently tapped row, which can be the user's own.
    /// </summary>
    public void OnTapPlayerInfo()
    {
        Singleton<PlayerInfoPool>.Inst.ShowInfo(_selectedPlayerId, "PopPage_PersonalData");
    }

    /// <summary>
    /// Uses the team id from the last tap on another player's row. A tap on the user's own row
    /// leaves it unchanged.
    /// </summary>
    public void OnTapPlayerTeam()
    {
        Singleton<TeamInfoPool>.Inst.ShowInfo(_selectedPlayerTeamId, "PopPage", null);
    }

    #region Private Fields

    private readonly UIBinding.Property<string> _privateLeagueNameProperty = new UIBinding.Property<string>();

    private readonly UIBinding.Property<string> _privateSeasonNameProperty = new UIBinding.Property<string>();

    private readonly UIBinding.BoolProperty _privateHasLastSeasonProperty = new UIBinding.BoolProperty();

    private readonly UIBinding.Property<string> _privateLastSeasonNameProperty = new UIBinding.Property<string>();

    private readonly UIBinding.Property<string> _privateLeftTimeProperty = new UIBinding.Property<string>();

    private readonly UIBinding.Vector3Property _privateBubblePosProperty = new UIBinding.Vector3Property();

    private readonly UIBinding.BoolProperty _privateBubbleVisibleProperty = new UIBinding.BoolProperty();

    private readonly UIBinding.Property<string> _privateBubbleTitleProperty = new UIBinding.Property<string>();

    private readonly UIBinding.BoolProperty _privateHasTeamProperty = new UIBinding.BoolProperty();

    private int _selectedPlayerId;

    private int _selectedPlayerTeamId;

    private GameObject _lastClickItem;

    /// <summary>
    /// Filled by LateUpdate on first use.
    /// </summary>
    private Camera uiCam;

    /// <summary>
    /// Starts empty, so OnTapInfo has a list even before any last-season data arrives.
    /// </summary>
    List<Leaderboard> _lastPlayers = new List<Leaderboard>();

    #endregion

    #region For Column

    /// <summary>
    /// Public so Unity can assign it from the scene. Each use checks it for null.
    /// </summary>
    public ScrollLoopController slc;

    /// <summary>
    /// BubblePos is expressed in the space of its parent, and LateUpdate hit-tests its rectangle.
    /// </summary>
    public RectTransform bubble;

    #endregion
}
