/*
 * Shows a player's profile in a popup page. When the page opens, the PlayerProfile passed in the
 * page parameters is stored in pro, and FillData copies its values into UI binding properties
 * through the public wrapper properties. FillData also decides whether a team-invite button is
 * shown, enabled or marked as already invited. OnBringIn fills the data, opens the tank tab and
 * subscribes FillData to "UserProfileUpdate"; OnDismiss removes that subscription and the
 * parameter. Tab taps and invite taps read pro, so they rely on OnBringIn or OnRefresh having set
 * it first.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopPage_PersonalData : AbstractPage
{
    /// <summary>
    /// Each public property below only reads or writes its own binding field, with no checks or
    /// conversion, so setting a property is how FillData and the tap handlers change what the bound
    /// UI holds.
    /// </summary>
    private readonly UIBinding.Property<string> _privateTitleProperty = new UIBinding.Property<string>();
    private readonly UIBinding.Property<string> _privateAvatarProperty = new UIBinding.Property<string>();

    private UIBinding.Property<string> _privateAvatarBottomProperty = new UIBinding.Property<string>();
    private UIBinding.IntProperty _privateLevelProperty = new UIBinding.IntProperty();
    private UIBinding.FloatProperty _privateExpProgressProperty = new UIBinding.FloatProperty();
    private UIBinding.Property<string> _privateProgressLabelProperty = new UIBinding.Property<string>();
    private UIBinding.IntProperty _privateMedalProperty = new UIBinding.IntProperty();
    private UIBinding.Property<string> _privateUserTagProperty = new UIBinding.Property<string>();
    private UIBinding.Property<string> _privateUserAliasProperty = new UIBinding.Property<string>();
    private UIBinding.BoolProperty _privateHasTeamProperty = new UIBinding.BoolProperty();
    private UIBinding.Property<string> _privateTeamNameProperty = new UIBinding.Property<string>();
    private UIBinding.Property<string> _privateTeamAvatarProperty = new UIBinding.Property<string>();
    private UIBinding.IntProperty _privateMaxMedalProperty = new UIBinding.IntProperty();
    private UIBinding.IntProperty _privateVictoryTProperty = new UIBinding.IntProperty();

    private UIBinding.IntProperty _privateJoinActCountProperty = new UIBinding.IntProperty();

    private UIBinding.IntProperty _privateActBpProperty = new UIBinding.IntProperty();

    private UIBinding.IntProperty _privateDonateBpProperty = new UIBinding.IntProperty();

    /// <summary>
    /// ActiveIndex is the selected tab and is also used directly as an index into _tabPageNames.
    /// </summary>
    private UIBinding.IntProperty _privateActiveIndexProperty = new UIBinding.IntProperty();

    private UIBinding.BoolProperty _privateIsVipProperty = new UIBinding.BoolProperty();
    private UIBinding.BoolProperty _privateIsMeProperty = new UIBinding.BoolProperty();

    /// <summary>
    /// CanInvite decides what OnTapInvite does when tapped, while InviteVisible decides whether the
    /// invite button is shown at all; the two are set separately.
    /// </summary>
    private UIBinding.BoolProperty _privateCanInviteProperty = new UIBinding.BoolProperty();
    private readonly UIBinding.BoolProperty _privateInviteVisibleProperty = new UIBinding.BoolProperty();

    private UIBinding.BoolProperty _privateHasLegendProperty = new UIBinding.BoolProperty();

    private UIBinding.BoolProperty _privateInvitedProperty = new UIBinding.BoolProperty();

    private UIBinding.Property<string> _privateLeagueNameProperty = new UIBinding.Property<string>();

    private UIBinding.Property<string> _privateLeagueIconProperty = new UIBinding.Property<string>();

    private UIBinding.Property<string> _privateLeagueLevelIconProperty = new UIBinding.Property<string>();

    /// <summary>
    /// OnTapBtn indexes this list with ActiveIndex, so only 0 to 3 are valid; index 0 maps to an
    /// empty page name and any other index throws ArgumentOutOfRangeException.
    /// </summary>
    readonly List<string> _tabPageNames = new List<string> {string.Empty, "Personal_MedalPage", "Personal_TankPage", "Personal_ReputationPage" };//顺序必须与相应的UI层级保持一致

    /// <summary>
    /// The profile on display; it stays null until "PlayerProfile" is found in Param, and FillData,
    /// GetExpProgressLabel, OnTapBtn and OnTapInvite all dereference it.
    /// </summary>
    private PlayerProfile pro;

    public string Title
    {
        get
        {
            return _privateTitleProperty.GetValue();
        }set
        {
            _privateTitleProperty.SetValue(value);
        }
    }

    public string Avatar
    {
        get
        {
            return _privateAvatarProperty.GetValue();
        }set
        {
            _privateAvatarProperty.SetValue(value);
        }
    }
	
    public string AvatarBottom
    {
        get
        {
            return _privateAvatarBottomProperty.GetValue();
        }set
        {
            _privateAvatarBottomProperty.SetValue(value);
        }
    }

    public int Level
    {
        get
        {
            return _privateLevelProperty.GetValue();
        }set
        {
            _privateLevelProperty.SetValue(value);
        }
    }

    public float ExpProgress
    {
        get
        {
            return _privateExpProgressProperty.GetValue();
        }set
        {
            _privateExpProgressProperty.SetValue(value);
        }
    }

    public string ProgressLabel
    {
        get
        {
            return _privateProgressLabelProperty.GetValue();
        }set
        {
            _privateProgressLabelProperty.SetValue(value);
        }
    }

    public int Medal
    {
        get
        {
            return _privateMedalProperty.GetValue();
        }set
        {
            _privateMedalProperty.SetValue(value);
        }
    }

    public string UserTag
    {
        get
        {
            return _privateUserTagProperty.GetValue();
        }set
        {
            _privateUserTagProperty.SetValue(value);
        }
    }

    public string UserAlias
    {
        get
        {
            return _privateUserAliasProperty.GetValue();
        }set
        {
            _privateUserAliasProperty.SetValue(value);
        }
    }

    public bool HasTeam
    {
        get
        {
            return _privateHasTeamProperty.GetValue();
        }set
        {
            _privateHasTeamProperty.SetValue(value);
        }
    }

    public string TeamName
    {
        get
        {
            return _privateTeamNameProperty.GetValue();
        }set
        {
            _privateTeamNameProperty.SetValue(value);
        }
    }

    public string TeamAvatar
    {
        get
        {
            return _privateTeamAvatarProperty.GetValue();
        }set
        {
            _privateTeamAvatarProperty.SetValue(value);
        }
    }

    public int MaxMedal
    {
        get
        {
            return _privateMaxMedalProperty.GetValue();
        }set
        {
            _privateMaxMedalProperty.SetValue(value);
        }
    }

    public int VictoryT
    {
        get
        {
            return _privateVictoryTProperty.GetValue();
        }set
        {
            _privateVictoryTProperty.SetValue(value);
        }
    }

    public int JoinActCount
    {
        get
        {
            return _privateJoinActCountProperty.GetValue();
        }set
        {
            _privateJoinActCountProperty.SetValue(value);
        }
    }

    public int ActBp
    {
        get
        {
            return _privateActBpProperty.GetValue();
        }set
        {
            _privateActBpProperty.SetValue(value);
        }
    }

    public int DonateBp
    {
        get
        {
            return _privateDonateBpProperty.GetValue();
        }set
        {
            _privateDonateBpProperty.SetValue(value);
        }
    }

    public int ActiveIndex
    {
        get
        {
            return _privateActiveIndexProperty.GetValue();
        }set
        {
            _privateActiveIndexProperty.SetValue(value);
        }
    }

    public bool IsVip
    {
        get
        {
            return _privateIsVipProperty.GetValue();
        }set
        {
            _privateIsVipProperty.SetValue(value);
        }
    }

    public bool IsMe
    {
        get
        {
            return _privateIsMeProperty.GetValue();
        }
        set
        {
            _privateIsMeProperty.SetValue(value);
        }
    }

    public bool CanInvite
    {
        get
        {
            return _privateCanInviteProperty.GetValue();
        }
        set
        {
            _privateCanInviteProperty.SetValue(value);
        }
    }

    public bool InviteVisible
    {
        get
        {
            return _privateInviteVisibleProperty.GetValue();
        }
        set
        {
            _privateInviteVisibleProperty.SetValue(value);
        }
    }

    public bool HasLegend
    {
        get { return _privateHasLegendProperty.GetValue(); }
        set { _privateHasLegendProperty.SetValue(value); }
    }

    public bool Invited
    {
        get { return _privateInvitedProperty.GetValue(); }
        set { _privateInvitedProperty.SetValue(value); }
    }

    public string LeagueName
    {
        set { _privateLeagueNameProperty.SetValue(value); }
        get { return _privateLeagueNameProperty.GetValue(); }
    }

    public string LeagueIcon
    {
        set { _privateLeagueIconProperty.SetValue(value); }
        get { return _privateLeagueIconProperty.GetValue(); }
    }

    public string LeagueLevelIcon
    {
        set { _privateLeagueLevelIconProperty.SetValue(value); }
        get { return _privateLeagueLevelIconProperty.GetValue(); }
    }

    private void FillData()
    {
        // IsMe is set first because the title text and the invite branch below both depend on it.
        IsMe = pro.id == UserProfile.Inst.id;
        Title = IsMe ? LanguageManager.GetValue("PersonalData") : LanguageManager.GetValue("PlayerProfile");
        Avatar = UIDataUtils.GetAvatarIcon(pro.UserAvatar);
        AvatarInfo avatarInfo = CfgDataCollection.GetAvatarCfgData().GetAvatarInfo(pro.UserAvatar);
        AvatarBottom = UIDataUtils.GetAvatarBottomIcon(avatarInfo.type);
        UserAlias = pro.UserAlias;
        UserTag = pro.PlayerTag;
        Level = pro.Level;
        // Medal is read back from its property on the next lines, so the league name, league icon
        // and star icon are all derived from this one medal count.
        Medal = pro.TankMedalProfile.GetMedal();
        LeagueName = LocalizeUtils.GetLeagueName(CfgDataCollection.GetLeagueCfgData().GetLevel(Medal));
        int level;
        int star;
        // The league config fills level and star through out parameters; level picks the league
        // icon and star picks the level icon.
        CfgDataCollection.GetLeagueCfgData().GetShowLevelAndLevelIcon(Medal, out level, out star);
        LeagueIcon = UIDataUtils.GetLeagueIcon(level);
        LeagueLevelIcon = UIDataUtils.GetLeagueLevelIcon(star);
        ExpProgress = pro.ExpProgress;
        MaxMedal = pro.BattleRecordProfile.MaxMedal;
        VictoryT = pro.BattleRecordProfile.WinCnt3v3;
        ProgressLabel = GetExpProgressLabel();
        JoinActCount = pro.BattleRecordProfile.JoinActCnt;
        ActBp = pro.BattleRecordProfile.ActWinBps;
        DonateBp = pro.BattleRecordProfile.DonateBps;
        TeamName = pro.TeamName;
        // A TeamId of 0 is read as having no team, and HasTeam then gates the invite logic below.
        HasTeam = pro.TeamId != 0;
        TeamAvatar = pro.TeamAvatar;
        IsVip = pro.VipProfile.IsVip();
        //邀请按钮
        if (HasTeam || IsMe)//有团队的名字 or 數自己
        {
            InviteVisible = false;
            Invited = false;
        }
        else if (UserProfile.Inst.InTeam)//本身有團隊
        {
            // InviterDatas is keyed by team id, so a match with the viewer's team means this
            // player has already been invited; the null check covers profiles that carry no
            // inviter data.
            if (pro.InviterDatas != null && pro.InviterDatas.ContainsKey(ProfileMgr.TeamProfile.id))
            {
                Invited = true;
                InviteVisible = false;
            }
            else
            {
                InviteVisible = true;
                Invited = false;
                // Below the social unlock level the button stays visible but disabled, so a tap
                // reaches the "SocialFunctionLocked" tip in OnTapInvite.
                if (Level < CfgDataCollection.GetMiscCfgData().UnlockSocialLimit)
                {
                    CanInvite = false;
                }
                else
                {
                    // Both flags follow TeamProcessor.CanInvite(), so a viewer without permission
                    // sees no button at all rather than a disabled one.
                    InviteVisible = TeamProcessor.CanInvite();
                    CanInvite = TeamProcessor.CanInvite();
                }
            }
        }
        else
        {
            InviteVisible = false;
            Invited = false;
        }

        // A legendary medal count above zero turns on the legend display.
        HasLegend = pro.SeasonProfile.LegendaryMedal > 0;
    }

    /// <summary>
    /// Returns true only when the viewer holds the commander or deputy commander title in their own
    /// team profile.
    /// </summary>
    private bool CanEditTeam()
    {
        TeamTitleEnum myTitle = ProfileMgr.TeamProfile.GetTeamTitle(UserProfile.Inst.id);
        return myTitle == TeamTitleEnum.TITLE_COMMANDER || myTitle == TeamTitleEnum.TITLE_DEPUTYCOMMANDER;
    }

    /// <summary>
    /// Builds the "current/needed" experience text for the level bar. Below max level, with
    /// GetMinExp(5)=100, GetMinExp(6)=250 and Exp=180, the result is "80/150". At max level M, the
    /// span of level M-1 is used: with GetMinExp(M-1)=900 and GetMinExp(M)=1000, Exp=1200 is capped
    /// to "100/100", while Exp=950 gives "50/100".
    /// </summary>
    private string GetExpProgressLabel()
    {
        var expCfgData = CfgDataCollection.GetExpCfgData();
        int level = pro.Level;
        int minExp = expCfgData.GetMinExp(level);
        int exp = level != expCfgData.MaxLevel ? pro.Exp - minExp : (pro.Exp >= expCfgData.GetMinExp(expCfgData.MaxLevel)
            ? expCfgData.GetMinExp(expCfgData.MaxLevel) - expCfgData.GetMinExp(expCfgData.MaxLevel - 1)
            : pro.Exp - expCfgData.GetMinExp(expCfgData.MaxLevel - 1));

        // At max level there is no GetMinExp(level + 1), so the width of the previous level stands
        // in as the denominator.
        int maxExp = level != (expCfgData.MaxLevel) ? expCfgData.GetMinExp(level + 1) - expCfgData.GetMinExp(level) : expCfgData.GetMinExp(level) - expCfgData.GetMinExp(level - 1);
        return string.Format("{0}/{1}", exp, maxExp);
    }

    public override void OnCreate ()
	{
		
	}

	public override void OnBringIn()
	{
		// Without the "PlayerProfile" key nothing is filled, no tab opens and no listener is
		// added.
		if (Param.ContainsKey("PlayerProfile"))
		{
		    pro = (PlayerProfile)Param["PlayerProfile"];
		    FillData();
            // Tab 2, the tank page, opens by default; this call has to come after pro is set
            // because OnTapBtn reads pro's tank data.
            OnTapBtn(new object[]{ 2 });
		   // Profile update messages refill the page while it is open; OnDismiss removes this same
		   // handler, which keeps each bring-in paired with one removal.
		   Messenger.AddListener("UserProfileUpdate", FillData);
		}
	}

	/// <summary>
	/// Refills from a possibly new profile but neither re-selects a tab nor adds the listener
	/// again.
	/// </summary>
	public override void OnRefresh()
	{
		if (Param.ContainsKey ("PlayerProfile"))
		{
		    pro = (PlayerProfile)Param["PlayerProfile"];
            FillData();
        }
	}

	public override void OnDismiss()
	{
	    Messenger.RemoveListener("UserProfileUpdate", FillData);
		if(Param.ContainsKey("PlayerProfile"))
		{
			// Removing the key means a later bring-in without a fresh profile shows nothing
			// instead of the old player.
			Param.Remove("PlayerProfile");
		}
		base.OnDismiss ();
	}

	public void OnTapClose()
	{
		Hide ();
	}

	public void OnTapAvatar()
	{
		// This page is hidden before the avatar chooser opens, so the two popups are not shown
		// together.
		Hide();
		PageMgr.ShowPopPage("PopPage_ChooseAvatar");
	}

    /// <summary>
    /// param[0] must be a boxed int, because the cast throws otherwise. Each tab gets only the
    /// sub-profiles it needs; for example, index 2 passes the tank profile, the tank level profile
    /// and the user id to "Personal_TankPage".
    /// </summary>
    public void OnTapBtn(object[] param)
    {
        if (param != null && param.Length > 0)
        {
            ActiveIndex = (int) param[0];
            var pm = new PageParam();
            if (ActiveIndex == 1)
            {
                pm.Add("seasonProfile", pro.SeasonProfile);
            }
            else if (ActiveIndex == 2)
            {
                pm.Add("tankProfile", pro.TankProfile);
                pm.Add("tankLevelProfile", pro.TankLevelProfile);
                pm.Add("userId", pro.id);
            }
            else if (ActiveIndex == 3)
            {
                pm.Add("reputationProfile", pro.ReputationProfile);
            }
            // The tab page is opened under this page's own name, so it appears as a tab of this
            // popup.
            PageMgr.ShowPopTabPage("PopPage_PersonalData", _tabPageNames[ActiveIndex], pm);
        }
    }
    /// <summary>
    /// On a permitted invite the flags change at once to the invited state, so the button hides and
    /// a second tap cannot send it again.
    /// </summary>
    public void OnTapInvite()
    {
        if (CanInvite)
        {
            TeamProcessor.Invite(pro.id);
            CanInvite = false;
            InviteVisible = false;
            Invited = true;
        }
        else
        {
            // When the invite is not permitted, the same level check as in FillData picks which
            // red tip explains the refusal: locked social features or missing permission.
            if (Level < CfgDataCollection.GetMiscCfgData().UnlockSocialLimit)
            {
                MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("SocialFunctionLocked"), Color.red);
            }
            else
            {
                MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("NoPermissToInvite"), Color.red);
            }
        }
    }
}
