/*
 * Shows last season's top-player leaderboard, plus a floating bubble for whichever player the user
 * taps. When the page is brought in, Refresh reads the season name and a Leaderboard list from
 * Param. GetPlayers pads that list with rank -1 rows and copies each entry into TopPlayerList, and
 * the scroll controller binds rows by index through Slc_OnInitializeItem. Selecting a row records
 * the player and team ids and toggles the bubble; LateUpdate and scrolling close it, and the tap
 * handlers open pages for the recorded ids. Each member forwards to its static DelegateBridge when
 * one is set instead of running its own body.
 */
using System.Collections.Generic;
using System.Diagnostics;
using XLua;
using UnityEngine;
using UIBinding;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Ranking_LastTopPlayer : AbstractPage
{
	
	/// <summary>
	/// Backing stores for the bindable properties below; each public getter and setter goes through
	/// GetValue and SetValue on these objects.
	/// </summary>
	private readonly Property<string> _privateSeasonNameProperty = new Property<string>();
	private readonly Vector3Property _privateBubblePosProperty = new Vector3Property();
	private readonly BoolProperty _privateBubbleVisibleProperty = new BoolProperty();
	private readonly Property<string> _privateBubbleTitleProperty = new Property<string>();
	private readonly BoolProperty _privateHasTeamProperty = new BoolProperty();
	/// <summary>
	/// One row per entry of the padded list, placeholder rows included, addressed by the same index
	/// the scroll controller passes as realIndex.
	/// </summary>
	private Collection<TopPlayerModel> _privateTopPlayerList = new Collection<TopPlayerModel>();
	public ScrollLoopController slc;
	/// <summary>
	/// BubblePos is expressed in this transform's parent space, and its child named "Content" is
	/// the area that keeps the bubble open when pressed.
	/// </summary>
	public RectTransform bubble;
	/// <summary>
	/// Resolved on first need in LateUpdate from the parent Canvas's worldCamera, then reused.
	/// </summary>
	private Camera uiCam;
	/// <summary>
	/// Set on every row selection, including the user's own row.
	/// </summary>
	private int _selectedPlayerId;
	/// <summary>
	/// Only updated after the own-row check, so after tapping one's own row it still holds the
	/// previously selected player's team.
	/// </summary>
	private int _selectedPlayerTeamId;
	private ILeagueCfgData cfg;
	/// <summary>
	/// The object selected when a row was chosen; LateUpdate leaves the bubble open while the
	/// current selection is still this object, so the opening tap does not close it again.
	/// </summary>
	private GameObject _lastClickItem;
	/// <summary>
	/// Each field is checked by the member of matching name; when non-null, that member calls it
	/// and skips its own body, including any base call.
	/// </summary>
	private static DelegateBridge _c__Hotfix0_ctor;
	private static DelegateBridge __Hotfix0_get_SeasonName;
	private static DelegateBridge __Hotfix0_set_SeasonName;
	private static DelegateBridge __Hotfix0_get_BubblePos;
	private static DelegateBridge __Hotfix0_set_BubblePos;
	private static DelegateBridge __Hotfix0_get_BubbleVisible;
	private static DelegateBridge __Hotfix0_set_BubbleVisible;
	private static DelegateBridge __Hotfix0_get_BubbleTitle;
	private static DelegateBridge __Hotfix0_set_BubbleTitle;
	private static DelegateBridge __Hotfix0_get_HasTeam;
	private static DelegateBridge __Hotfix0_set_HasTeam;
	private static DelegateBridge __Hotfix0_get_TopPlayerList;
	private static DelegateBridge __Hotfix0_Refresh;
	private static DelegateBridge __Hotfix0_GetPlayers;
	private static DelegateBridge __Hotfix0_OnTopPlayerSelected;
	private static DelegateBridge __Hotfix0_Slc_OnInitializeItem;
	private static DelegateBridge __Hotfix0_LateUpdate;
	private static DelegateBridge __Hotfix0_OnCreate;
	private static DelegateBridge __Hotfix0_OnBringIn;
	private static DelegateBridge __Hotfix0_OnDismiss;
	private static DelegateBridge __Hotfix0_OnDestroy;
	private static DelegateBridge __Hotfix0_OnTapInfo;
	private static DelegateBridge __Hotfix0_OnTapPlayerInfo;
	private static DelegateBridge __Hotfix0_OnTapPlayerTeam;
	private static DelegateBridge __Hotfix0_OnTapReturn;

	/// <summary>
	/// With no replacement registered, construction only runs the field initializers.
	/// </summary>
	[DoNotGen]
	public Ranking_LastTopPlayer()
	{
		if (null != _c__Hotfix0_ctor)
		{
			 _c__Hotfix0_ctor.__Gen_Delegate_Imp21(this);
		}
	}

	public string SeasonName
	{
		[DebuggerHidden]
		get
		{
			if (null != __Hotfix0_get_SeasonName)
			{
				return __Hotfix0_get_SeasonName.__Gen_Delegate_Imp36(this);
			}
			return _privateSeasonNameProperty.GetValue();
		}
		[DebuggerHidden]
		set
		{
			if (null != __Hotfix0_set_SeasonName)
			{
				 __Hotfix0_set_SeasonName.__Gen_Delegate_Imp17(this, value);
			}
			else
			{
				_privateSeasonNameProperty.SetValue(value);
			}
		}
	}

	public Vector3 BubblePos
	{
		[DebuggerHidden]
		get
		{
			if (null != __Hotfix0_get_BubblePos)
			{
				return __Hotfix0_get_BubblePos.__Gen_Delegate_Imp99(this);
			}
			return _privateBubblePosProperty.GetValue();
		}
		[DebuggerHidden]
		set
		{
			if (null != __Hotfix0_set_BubblePos)
			{
				 __Hotfix0_set_BubblePos.__Gen_Delegate_Imp100(this, value);
			}
			else
			{
				_privateBubblePosProperty.SetValue(value);
			}
		}
	}

	public bool BubbleVisible
	{
		[DebuggerHidden]
		get
		{
			if (null != __Hotfix0_get_BubbleVisible)
			{
				return __Hotfix0_get_BubbleVisible.__Gen_Delegate_Imp22(this);
			}
			return _privateBubbleVisibleProperty.GetValue();
		}
		[DebuggerHidden]
		set
		{
			if (null != __Hotfix0_set_BubbleVisible)
			{
				 __Hotfix0_set_BubbleVisible.__Gen_Delegate_Imp73(this, value);
			}
			else
			{
				_privateBubbleVisibleProperty.SetValue(value);
			}
		}
	}

	public string BubbleTitle
	{
		[DebuggerHidden]
		get
		{
			if (null != __Hotfix0_get_BubbleTitle)
			{
				return __Hotfix0_get_BubbleTitle.__Gen_Delegate_Imp36(this);
			}
			return _privateBubbleTitleProperty.GetValue();
		}
		[DebuggerHidden]
		set
		{
			if (null != __Hotfix0_set_BubbleTitle)
			{
				 __Hotfix0_set_BubbleTitle.__Gen_Delegate_Imp17(this, value);
			}
			else
			{
				_privateBubbleTitleProperty.SetValue(value);
			}
		}
	}

	public bool HasTeam
	{
		[DebuggerHidden]
		get
		{
			if (null != __Hotfix0_get_HasTeam)
			{
				return __Hotfix0_get_HasTeam.__Gen_Delegate_Imp22(this);
			}
			return _privateHasTeamProperty.GetValue();
		}
		[DebuggerHidden]
		set
		{
			if (null != __Hotfix0_set_HasTeam)
			{
				 __Hotfix0_set_HasTeam.__Gen_Delegate_Imp73(this, value);
			}
			else
			{
				_privateHasTeamProperty.SetValue(value);
			}
		}
	}

	public Collection<TopPlayerModel> TopPlayerList
	{
		[DebuggerHidden]
		get
		{
			if (null != __Hotfix0_get_TopPlayerList)
			{
				return __Hotfix0_get_TopPlayerList.__Gen_Delegate_Imp330(this);
			}
			return this._privateTopPlayerList;
		}
	}
	/// <summary>
	/// Wrappers that let a replacement body reach the base implementations, which base.OnDismiss
	/// and base.OnDestroy can only call from inside this class.
	/// </summary>
	[DoNotGen]
	[DebuggerHidden]
	void BaseOnDismiss()
	{
		base.OnDismiss();
	}

	[DoNotGen]
	[DebuggerHidden]
	void BaseOnDestroy()
	{
		base.OnDestroy();
	}

    /// <summary>
    /// A missing season name becomes an empty string; a missing player list leaves TopPlayerList
    /// and the scroll view as they were. The cast expects the stored value to be a
    /// List&lt;Leaderboard&gt;.
    /// </summary>
    [DebuggerHidden]
    private void Refresh()
    {
        if (null != __Hotfix0_Refresh)
        {
             __Hotfix0_Refresh.__Gen_Delegate_Imp21(this);
        }
        else
        {
            SeasonName = Param.ContainsKey("lastSeasonName") ? Param["lastSeasonName"].ToString() : string.Empty;
            if (Param.ContainsKey("lastPlayers"))
            {
                GetPlayers((List<Leaderboard>)Param["lastPlayers"]);
            }
        }
    }

    /// <summary>
    /// Modifies the caller's list in place, so the list stored in Param grows by the inserted rows.
    /// </summary>
    [DebuggerHidden]
    private void GetPlayers(List<Leaderboard> players)
    {
        if (null != __Hotfix0_GetPlayers)
        {
             __Hotfix0_GetPlayers.__Gen_Delegate_Imp17(this,players);
        }
        else
        {
            // A count above 10 means index 10, the 11th player, exists; ten or fewer entries get
            // no separator. With 60 entries, one rank -1 placeholder is inserted at index 10 and
            // the same instance is also appended at the end, giving 62 entries with the 11th
            // player now at index 11.
            if (players.Count > 10)
            {
                // If this same list is processed again, index 10 already holds the placeholder, so
                // nothing is inserted twice.
                if (players[10].rank != -1)
                {
                    var tmpPlayer = new Leaderboard
                    {
                        rank = -1,
                    };
                    players.Add(tmpPlayer);
                    players.Insert(10, tmpPlayer);
                }
            }

            // Runs after the first insertion, so the 51st player is at index 51 of the shifted list.
            // A placeholder is added here only when more than 51 entries exist at that point.
            if (players.Count > 51)
            {
                // Continuing the 60-entry example: at 62 entries, index 51 holds the former index
                // 50, so another placeholder goes in at 51 and at the end, for 64 rows. A repeat
                // pass finds rank -1 at 51 and adds nothing.
                if (players[51].rank != -1)
                {
                    var tmpPlayer = new Leaderboard
                    {
                        rank = -1,
                    };
                    players.Add(tmpPlayer);
                    players.Insert(51, tmpPlayer);
                }
            }

            for (var i = 0; i < players.Count; i++)
            {
                var player = players[i];

                // Row i of TopPlayerList receives entry i, so row order matches list order;
                // placeholder rows get rank -1 and whatever the other fields hold.
                var item = UIBindingHelper.GetItem(i, TopPlayerList);
                item.id = player.id;
                item.UserAlias = player.userAlias;
                item.Rank = player.rank;
                item.Medal = player.medal;
                item.Exp = player.exp;
                item.RankIcon = UIDataUtils.GetRankIconName(player.rank);
                // The bottom icon depends on both rank and player id, not rank alone.
                item.BottomIcon = UIDataUtils.GetRankItemBottomIcon(player.rank, player.id);

                item.TeamName = player.teamName;
                item.teamId = player.teamId;

                // A team id of zero or below counts as no team.
                if (player.teamId <= 0)
                {
                    item.HasTeam = false;
                }
                else
                {
                    item.HasTeam = true;
                }

                item.TeamAvatar = UIDataUtils.GetTeamAvatar(player.teamAvatar);

                int level;
                int levelIN;
                // The league config maps the medal count to a display level and a sub-level; a
                // sub-level above zero makes the level icon visible.
                CfgDataCollection.GetLeagueCfgData(true).GetShowLevelAndLevelIcon(item.Medal, out level, out levelIN);

                item.LevelIconVisible = levelIN > 0;

                // A zero level or sub-level leaves the row's existing icon name unchanged rather
                // than clearing it.
                if (level != 0)
                {
                    item.LeagueIcon = UIDataUtils.GetLeagueIcon(level);
                }

                if (levelIN != 0)
                {
                    item.LeagueLevelIcon = UIDataUtils.GetLeagueLevelIcon(levelIN);
                }
            }

            if (slc != null)
            {
                // The controller gets the padded list, so its row count matches the rows just
                // filled in TopPlayerList.
                slc.initWithData(players);
            }
        }
    }

    [DebuggerHidden]
    private void OnTopPlayerSelected(ItemContext context)
    {
        if (null != __Hotfix0_OnTopPlayerSelected)
        {
             __Hotfix0_OnTopPlayerSelected.__Gen_Delegate_Imp17(this,context);
        }
        else
        {
            var item = context as TopPlayerModel;
            // Recorded before the own-row check, so it also changes when the user taps their own
            // row.
            _lastClickItem = EventSystem.current.currentSelectedGameObject;
            _selectedPlayerId = item.id;

            // Tapping one's own row ends here: no bubble change, and the selection is not reset.
            if (_selectedPlayerId == UserProfile.Inst.id)
            {
                return;
            }

            _selectedPlayerTeamId = item.teamId;

            if (_selectedPlayerTeamId <= 0)
            {
                HasTeam = false;
            }
            else
            {
                HasTeam = true;
            }

            var go = EventSystem.current.currentSelectedGameObject;

            if (go != null)
            {
                // Converts the tapped row's world position into the bubble parent's local space,
                // placing the bubble at that row.
                BubblePos = bubble.parent.InverseTransformPoint(go.transform.position);


                // Toggled rather than set, so tapping the row that opened the bubble closes it
                // again.
                BubbleVisible = !BubbleVisible;

                BubbleTitle = item.UserAlias;
            }

            // Resets the collection's selection once the tap has been handled.
            TopPlayerList.SelectedItem = null;
        }
    }

    /// <summary>
    /// realIndex indexes TopPlayerList; wrapIndex, the recycled view slot, is not used by this
    /// body, which rebinds the reused view to the row at realIndex.
    /// </summary>
    [DebuggerHidden]
    private void Slc_OnInitializeItem(ItemModelView itemDataContext, int wrapIndex, int realIndex)
    {
        if (null != __Hotfix0_Slc_OnInitializeItem)
        {
             __Hotfix0_Slc_OnInitializeItem.__Gen_Delegate_Imp331(this,itemDataContext,wrapIndex,realIndex);
        }
        else
        {
            var itemContext = TopPlayerList.GetItem(realIndex);
            itemDataContext.SetContext(itemContext, realIndex);
        }
    }

    [DebuggerHidden]
    private void LateUpdate()
    {
        if (null != __Hotfix0_LateUpdate)
        {
             __Hotfix0_LateUpdate.__Gen_Delegate_Imp21(this);
        }
        else
        {
            // Acts only while the bubble is open and a mouse press starts or any touch is present;
            // touchCount stays above zero for every frame a finger is down.
            if (BubbleVisible)
            {
                if (Input.GetMouseButtonDown(0) || Input.touchCount > 0)
                {
                    var clickItem = EventSystem.current.currentSelectedGameObject;

                    if (uiCam == null)
                    {
                        uiCam = GetComponentInParent<Canvas>().worldCamera;
                    }


                    // The hit area is the bubble's Content child when found, otherwise the whole
                    // bubble.
                    var content = TransformHelper.FindChild(bubble, "Content");
                    RectTransform contentRect;

                    if (content != null)
                    {
                        contentRect = content.GetComponent<RectTransform>();
                    }
                    else
                    {
                        contentRect = bubble;
                    }

                    // The bubble stays open when the current selection is the row that opened it,
                    // or the pointer is inside the hit area as seen by the canvas camera; any
                    // other press closes it.
                    if (_lastClickItem == clickItem || RectTransformUtility.RectangleContainsScreenPoint(contentRect, Input.mousePosition, uiCam))
                        return;

                    BubbleVisible = false;
                }
            }
        }
    }

    [DebuggerHidden]
    public override void OnCreate()
    {
        if (null != __Hotfix0_OnCreate)
        {
             __Hotfix0_OnCreate.__Gen_Delegate_Imp21(this);
        }
        else
        {
            // Hooks attached here are removed in OnDestroy. Any scroll change hides the bubble,
            // whose position was computed once from the row at tap time.
            TopPlayerList.OnItemSelect += OnTopPlayerSelected;

            if (slc != null)
            {
                slc.onInitializeItem += this.Slc_OnInitializeItem;
                slc.GetComponent<ScrollRect>().onValueChanged.AddListener(
                    (vec) =>
                    {
                        BubbleVisible = false;
                    }
                );
            }
        }
    }

    [DebuggerHidden]
    public override void OnBringIn()
    {
        if (null != __Hotfix0_OnBringIn)
        {
             __Hotfix0_OnBringIn.__Gen_Delegate_Imp21(this);
        }
        else
        {
            // The scroll controller is reset before Refresh supplies new data through
            // initWithData.
            if (slc != null)
            {
                slc.Init();
            }

            Refresh();
        }
    }

    [DebuggerHidden]
    public override void OnDismiss()
    {
        if (null != __Hotfix0_OnDismiss)
        {
             __Hotfix0_OnDismiss.__Gen_Delegate_Imp21(this);
        }
        else
        {
            // Removing both keys keeps a later Refresh from reusing this season name or the list
            // GetPlayers already padded.
            if (Param.ContainsKey("lastSeasonName"))
            {
                Param.Remove("lastSeasonName");
            }

            if (Param.ContainsKey("lastPlayers"))
            {
                Param.Remove("lastPlayers");
            }

            base.OnDismiss();
        }
    }

    [DebuggerHidden]
    public override void OnDestroy()
    {
        if (null != __Hotfix0_OnDestroy)
        {
             __Hotfix0_OnDestroy.__Gen_Delegate_Imp21(this);
        }
        else
        {
            // The base runs first, then the handlers are detached; RemoveAllListeners clears every
            // onValueChanged listener on that ScrollRect, not only the one added in OnCreate.
            base.OnDestroy();

            TopPlayerList.OnItemSelect -= OnTopPlayerSelected;

            if (slc != null)
            {
                slc.onInitializeItem -= this.Slc_OnInitializeItem;
                slc.GetComponent<ScrollRect>().onValueChanged.RemoveAllListeners();
            }
        }
    }

    [DebuggerHidden]
    public void OnTapInfo()
    {
        if (null != __Hotfix0_OnTapInfo)
        {
             __Hotfix0_OnTapInfo.__Gen_Delegate_Imp21(this);
        }
        else
        {
            // Both strings are looked up by key and passed to the popup as its title and content.
            var title = LanguageManager.GetValue("LeagueDesTitle");
            var contenStr = LanguageManager.GetValue("LeagueDes");
            PageMgr.ShowPopPage("PopPage_Info", PageParam.Hash("title", title, "content", contenStr));
        }
    }

    [DebuggerHidden]
    public void OnTapPlayerInfo()
    {
        if (null != __Hotfix0_OnTapPlayerInfo)
        {
             __Hotfix0_OnTapPlayerInfo.__Gen_Delegate_Imp21(this);
        }
        else
        {
            // Uses the last selected player id, which is 0 before any selection.
            Singleton<PlayerInfoPool>.Inst.ShowInfo(_selectedPlayerId, "PopPage_PersonalData");
        }
    }

    [DebuggerHidden]
    public void OnTapPlayerTeam()
    {
        if (null != __Hotfix0_OnTapPlayerTeam)
        {
             __Hotfix0_OnTapPlayerTeam.__Gen_Delegate_Imp21(this);
        }
        else
        {
            // Uses the team id kept from the last selection that passed the own-row check.
            Singleton<TeamInfoPool>.Inst.ShowInfo(_selectedPlayerTeamId, "PopPage", null);
        }
    }

    [DebuggerHidden]
    public void OnTapReturn()
    {
        if (null != __Hotfix0_OnTapReturn)
        {
             __Hotfix0_OnTapReturn.__Gen_Delegate_Imp21(this);
        }
        else
        {
            // Hides this page, then switches the parent's tab to the top-player page when a parent
            // is set.
            Hide();

            if (ParentPage != null)
            {
                ParentPage.ShowTabPage("Ranking_TopPlayerPage", null);
            }
        }
    }

}
