/*
 * Holds the bindable data behind a team-info screen: one item context per member row, plus a page
 * model for team-level fields and actions. TeamMemberItemModel.SetUp fills a row from a
 * TeamProfile.TeamMember, its list index and the owning Social_TeamInfoModel. Click then calls the
 * model's ShowBubble, which forwards to the shared TeamMemberBubble. When the viewer belongs to
 * this team, the full member record is passed so role actions can be worked out; otherwise only
 * the alias is passed. The model's tap handlers check its CanExtend and CanJoin flags before
 * opening the upgrade dialog or sending a join request.
 */
using UIBinding;
using UnityEngine;
using UnityEngine.EventSystems;

public class TeamMemberItemModel : ItemContext {
    
    /// <summary>
    /// User id of the member shown in this row; it is compared with UserProfile.Inst.id to spot the
    /// viewer's own row.
    /// </summary>
    private int _id;

    private Social_TeamInfoModel _model;

    /// <summary>
    /// Team the listed members belong to; Click compares it with the viewer's team to choose which
    /// bubble overload to use.
    /// </summary>
    private int _teamId;
    
    private TeamProfile.TeamMember _teamMember;

    private readonly Property<string> _privateUserAliasProperty = new Property<string>();

    private readonly Property<string> _privateTeamTitleProperty = new Property<string>();

    private readonly IntProperty _privateMedalProperty = new IntProperty();

    private readonly IntProperty _privateLevelProperty = new IntProperty();

    private readonly Property<string> _privateLeagueIconProperty = new Property<string>();

    private readonly BoolProperty _privateLevelIconVisibleProperty = new BoolProperty();

    private readonly Property<string> _privateLeagueLevelProperty = new Property<string>();

    private readonly BoolProperty _privateVisibleProperty = new BoolProperty();

    private readonly IntProperty _privateDonationCountProperty = new IntProperty();

    private readonly BoolProperty _privateIsMeProperty = new BoolProperty();

    private readonly IntProperty _privateRankProperty = new IntProperty();

    private readonly Property<string> _privateRankIconProperty = new Property<string>();

    public override void Click() {
        // A viewer in the shown team gets the record-based bubble, which can offer kick, promote
        // and demote. Anyone else gets the alias-only bubble, which clears those options.
        if (UserProfile.Inst.InTeam && UserProfile.Inst.TeamId == _teamId) {
            // Clicking your own row in your own team opens no bubble.
            if (_id != UserProfile.Inst.id) {
                _model.ShowBubble(
                    UIDataUtils.GetBubblePosition(UIDataUtils.BubbleCorner.Center),
                    _id, _teamMember);
            }
        } else {
            _model.ShowBubble(
                UIDataUtils.GetBubblePosition(UIDataUtils.BubbleCorner.Center),
                _id, UserAlias);
        }
        // Set after both branches, so it is updated even when no bubble opened for the viewer's
        // own row.
        _model.lastClickItem = EventSystem.current.currentSelectedGameObject;
    }
    
    /// <summary>
    /// Must run before Click, which reads _model, _teamId and _id. index is the zero-based list
    /// position and becomes the displayed rank.
    /// </summary>
    public void SetUp(int index, int id, int teamId, TeamProfile.TeamMember teamMember, Social_TeamInfoModel model) {
        _teamMember = teamMember;
        _id = id;
        _model = model;
        UserAlias = teamMember.UserAlias;
        // For the viewer's own row, the local profile alias replaces the team record's alias when
        // they differ, so a newer local name is shown.
        if (id == UserProfile.Inst.id && UserAlias != UserProfile.Inst.UserAlias) {
            UserAlias = UserProfile.Inst.UserAlias;
        }
        _teamId = teamId;
        Level = teamMember.Level;
        Medal = teamMember.Medal;
        // The title enum is cast to int for the localized lookup.
        TeamTitle = LocalizeUtils.GetTeamTitle((int) teamMember.TeamTitle);
        // The member's medal count is mapped through league config to an icon index and a
        // sub-level. The sub-level icon is shown only when that sub-level is above 0.
        CfgDataCollection.GetLeagueCfgData(true).GetShowLevelAndLevelIcon(teamMember.Medal, out int leagueIcon, out int leagueLevel);
        LeagueIcon = UIDataUtils.GetLeagueIcon(leagueIcon);
        LeagueLevel = UIDataUtils.GetLeagueLevelIcon(leagueLevel);
        LevelIconVisible = leagueLevel > 0;
        Visible = true;
        DonationCount = teamMember.DonationProfile.TeamDonationNum;
        IsMe = id == UserProfile.Inst.id;
        // Rank is one-based: index 0 gives rank 1, and that rank also selects the rank icon.
        Rank = index + 1;
        RankIcon = UIDataUtils.GetRankIconName(Rank);
    }
    
    public string UserAlias {
        get { return _privateUserAliasProperty.GetValue(); }
        set { _privateUserAliasProperty.SetValue(value); }
    }

    public string TeamTitle {
        get { return _privateTeamTitleProperty.GetValue(); }
        set { _privateTeamTitleProperty.SetValue(value); }
    }

    public int Medal {
        get { return _privateMedalProperty.GetValue(); }
        set { _privateMedalProperty.SetValue(value); }
    }

    public int Level {
        get { return _privateLevelProperty.GetValue(); }
        set { _privateLevelProperty.SetValue(value); }
    }

    public string LeagueIcon {
        get { return _privateLeagueIconProperty.GetValue(); }
        set { _privateLeagueIconProperty.SetValue(value); }
    }

    public bool LevelIconVisible {
        get { return _privateLevelIconVisibleProperty.GetValue(); }
        set { _privateLevelIconVisibleProperty.SetValue(value); }
    }

    public string LeagueLevel {
        get { return _privateLeagueLevelProperty.GetValue(); }
        set { _privateLeagueLevelProperty.SetValue(value); }
    }

    public bool Visible {
        get { return _privateVisibleProperty.GetValue(); }
        set { _privateVisibleProperty.SetValue(value); }
    }

    public int DonationCount {
        get { return _privateDonationCountProperty.GetValue(); }
        set { _privateDonationCountProperty.SetValue(value); }
    }

    public bool IsMe {
        get { return _privateIsMeProperty.GetValue(); }
        set { _privateIsMeProperty.SetValue(value); }
    }

    public int Rank {
        get { return _privateRankProperty.GetValue(); }
        set { _privateRankProperty.SetValue(value); }
    }

    public string RankIcon {
        get { return _privateRankIconProperty.GetValue(); }
        set { _privateRankIconProperty.SetValue(value); }
    }
}

/// <summary>
/// Page model for a team-info page; it owns the member row collection and team fields, and forwards
/// row clicks to its Bubble.
/// </summary>
public class Social_TeamInfoModel : AbstractMode {
    /// <summary>
    /// Current member capacity; OnTapExtend handles only the values 10 and 20.
    /// </summary>
    public int TeamCount;
    /// <summary>
    /// Team sent with the join request in OnTapJoin.
    /// </summary>
    public int TeamId;
    private TeamMemberBubble _bubble;
    
    private readonly Collection<TeamMemberItemModel> _privateTeamMembers = new Collection<TeamMemberItemModel>();

    private readonly Property<string> _privateTeamTagProperty = new Property<string>();

    private readonly Property<string> _privateTeamNameProperty = new Property<string>();

    private readonly Property<string> _privateTeamDescProperty = new Property<string>();

    private readonly Property<string> _privateTeamAvatarProperty = new Property<string>();

    private readonly IntProperty _privateTeamMedalProperty = new IntProperty();

    private readonly IntProperty _privateTeamRequireProperty = new IntProperty();

    private readonly Property<string> _privateTeamTypeProperty = new Property<string>();

    private readonly BoolProperty _privateCanEditProperty = new BoolProperty();

    private readonly BoolProperty _privateCanExtendProperty = new BoolProperty();

    private readonly BoolProperty _privateCanJoinProperty = new BoolProperty();

    /// <summary>
    /// Appended to the "JoinTeamFailed_" text key when joining is refused; for example, reason 2
    /// looks up "JoinTeamFailed_2".
    /// </summary>
    public int CanNotJoinReason;

    private readonly BoolProperty _privateJoinVisibleProperty = new BoolProperty();

    private readonly BoolProperty _privateIsMyTeamProperty = new BoolProperty();

    private readonly BoolProperty _privateAlreadySendRequestVisibleProperty = new BoolProperty();

    private readonly Property<string> _privateMemberInfoProperty = new Property<string>();

    /// <summary>
    /// Set by each row's Click to the UI object selected at that moment.
    /// </summary>
    public GameObject lastClickItem;

    /// <summary>
    /// Both ShowBubble overloads call into this, so it must be assigned before any member row is
    /// clicked.
    /// </summary>
    public TeamMemberBubble Bubble
    {
        get { return _bubble; }
        set { _bubble = value; }
    }

    public Social_TeamInfoModel(AbstractPage basePage) : base(basePage) {
    }

    /// <summary>
    /// Blocked with a red tip when CanExtend is false; otherwise the cost is chosen from the
    /// current capacity and a confirmation dialog opens.
    /// </summary>
    public void OnTapExtend() {
        if (!CanExtend) {
            MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("MaxNumberReached"), Color.red);
            return;
        }
        var cost = 0;
        var costType = CostType.ZS;
        // Capacity 10 costs UpgradeTeamScale20Cost paid as JB. Capacity 20 costs
        // UpgradeTeamScale30Cost, keeping the initial ZS type. Any other capacity returns silently
        // with no dialog, even when CanExtend is true.
        switch (TeamCount) {
            case 10:
                cost = CfgDataCollection.GetMiscCfgData(true).UpgradeTeamScale20Cost;
                costType = CostType.JB;
                break;
            case 20:
                cost = CfgDataCollection.GetMiscCfgData(true).UpgradeTeamScale30Cost;
                break;
            default:
                return;
        }
        var priceCost = new Cost(costType, cost);
        // Target capacity is the current one plus 10, for example 20 becomes 30. It is used both
        // in the dialog text and in the upgrade request.
        var toNum = TeamCount + 10;
        TeamExtendDialogPage.Show("UpgradeTeamTitle", LanguageManager.GetValue("UpgradeTeamMsg", toNum), priceCost, () => {
            // Funds are checked only when the player confirms, so the balance at that moment
            // decides. A shortfall shows a warning for the chosen cost type instead of sending the
            // upgrade.
            if (ProfileMgr.PlayerWallet.IsMoneyEnough(priceCost)) {
                TeamProcessor.UpgradeTeamScale(toNum);
            } else {
                PageHepler.WarnLackRes(costType);
            }
        });
    }

    /// <summary>
    /// Opens the create-team tab for editing and passes this page's name as ReturnPage.
    /// </summary>
    public void OnTapEdit() {
        Page.ParentPage.ShowTabPage("Social_CreateTeamPage",
            PageParam.Hash("ReturnPage", Page.PageName));
    }

    public void OnTapLeave() {
        PageMgr.ShowPopPage("PopPage_ExitTeam", null);
    }

    /// <summary>
    /// Blocked with a reason-specific red tip when CanJoin is false; otherwise a join request for
    /// TeamId is sent.
    /// </summary>
    public void OnTapJoin() {
        if (!CanJoin) {
            MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("JoinTeamFailed_" + CanNotJoinReason),
                Color.red);
            return;
        }
        MonoSingleton<Server>.Inst.HandRequest("RequestJoinTeam", TeamId, string.Empty);
    }

    /// <summary>
    /// Record overload, used when the viewer is in the shown team; lets the bubble compute role
    /// actions.
    /// </summary>
    public void ShowBubble(UnityEngine.Vector3 position, int id, TeamProfile.TeamMember teamMember) {
        Bubble.SetUp(position, id, teamMember);
    }

    /// <summary>
    /// Alias-only overload, used for viewers outside the team; the bubble turns off every member
    /// action.
    /// </summary>
    public void ShowBubble(UnityEngine.Vector3 position, int id, string alias) {
        Bubble.SetUp(position, id, alias);
    }

    public Collection<TeamMemberItemModel> TeamMembers {
        get { return _privateTeamMembers; }
    }
    
    public string TeamTag {
        get { return _privateTeamTagProperty.GetValue(); }
        set { _privateTeamTagProperty.SetValue(value); }
    }
    
    public string TeamName {
        get { return _privateTeamNameProperty.GetValue(); }
        set { _privateTeamNameProperty.SetValue(value); }
    }
    
    public string TeamDesc {
        get { return _privateTeamDescProperty.GetValue(); }
        set { _privateTeamDescProperty.SetValue(value); }
    }
    
    public string TeamAvatar {
        get { return _privateTeamAvatarProperty.GetValue(); }
        set { _privateTeamAvatarProperty.SetValue(value); }
    }
    
    public int TeamMedal {
        get { return _privateTeamMedalProperty.GetValue(); }
        set { _privateTeamMedalProperty.SetValue(value); }
    }
    
    public int TeamRequire {
        get { return _privateTeamRequireProperty.GetValue(); }
        set { _privateTeamRequireProperty.SetValue(value); }
    }
    
    public string TeamType {
        get { return _privateTeamTypeProperty.GetValue(); }
        set { _privateTeamTypeProperty.SetValue(value); }
    }
    
    public bool CanEdit {
        get { return _privateCanEditProperty.GetValue(); }
        set { _privateCanEditProperty.SetValue(value); }
    }
    
    public bool CanExtend {
        get { return _privateCanExtendProperty.GetValue(); }
        set { _privateCanExtendProperty.SetValue(value); }
    }

    public bool CanJoin {
        get { return _privateCanJoinProperty.GetValue(); }
        set { _privateCanJoinProperty.SetValue(value); }
    }

    public bool JoinVisible {
        get { return _privateJoinVisibleProperty.GetValue(); }
        set { _privateJoinVisibleProperty.SetValue(value); }
    }

    public bool IsMyTeam {
        get { return _privateIsMyTeamProperty.GetValue(); }
        set { _privateIsMyTeamProperty.SetValue(value); }
    }

    public bool AlreadySendRequestVisible {
        get { return _privateAlreadySendRequestVisibleProperty.GetValue(); }
        set { _privateAlreadySendRequestVisibleProperty.SetValue(value); }
    }

    public string MemberInfo {
        get { return _privateMemberInfoProperty.GetValue(); }
        set { _privateMemberInfoProperty.SetValue(value); }
    }
}
