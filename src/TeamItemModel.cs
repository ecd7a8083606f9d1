/*
 * Holds one team's list-entry display fields as bound properties, filled from a team profile by
 * SetUp. SetUp also records the team id, and Click later reads that id to choose which details
 * view to open, so SetUp should run before the item is clicked.
 */
using UnityEngine;
using UIBinding;

/// <summary>
/// List entry for one team; click opens own-team details as a tab or another team's details as a
/// popup.
/// </summary>
public class TeamItemModel : ItemContext
{
    /// <summary>
    /// Not bound to any display; it is read only by Click.
    /// </summary>
    private int _teamId;
    private readonly Property<string> _privateTeamNameProperty = new Property<string>();

    public string TeamName
    {
        get { return _privateTeamNameProperty.GetValue(); }
        set { _privateTeamNameProperty.SetValue(value); }
    }

    private readonly IntProperty _privateTeamMedalProperty = new IntProperty();

    public int TeamMedal
    {
        get { return _privateTeamMedalProperty.GetValue(); }
        set { _privateTeamMedalProperty.SetValue(value); }
    }

    private readonly Property<string> _privateTeamTypeProperty = new Property<string>();

    public string TeamType
    {
        get { return _privateTeamTypeProperty.GetValue(); }
        set { _privateTeamTypeProperty.SetValue(value); }
    }

    private readonly Property<string> _privateTeamAvatarProperty = new Property<string>();

    public string TeamAvatar
    {
        get { return _privateTeamAvatarProperty.GetValue(); }
        set { _privateTeamAvatarProperty.SetValue(value); }
    }

    private readonly Property<string> _privateTeamMemberProperty = new Property<string>();

    public string TeamMember
    {
        get { return _privateTeamMemberProperty.GetValue(); }
        set { _privateTeamMemberProperty.SetValue(value); }
    }


    /// <summary>
    /// SetUp sets this true, and nothing in this class sets it false, so hiding the entry is up to
    /// its owner.
    /// </summary>
    private readonly BoolProperty _privateVisibleProperty = new BoolProperty();

    public bool Visible
    {
        get { return _privateVisibleProperty.GetValue(); }
        set { _privateVisibleProperty.SetValue(value); }
    }

    public void SetUp(ITeamProfile profile)
    {
        _teamId = profile.id;
        TeamName = profile.TeamName;
        // Shown as "members/capacity", e.g. 12/30.
        TeamMember = profile.TeamMemberCount + "/" + profile.TeamCount;
        TeamAvatar = profile.TeamAvatar;
        // The bound value is localized display text rather than the team type itself.
        TeamType = LocalizeUtils.GetTeamType(profile.TeamType);
        TeamMedal = profile.TeamMedal;
        Visible = true;
    }

    public override void Click()
    {
        // Own team opens from the local profile without a fetch; any other id goes through the
        // info pool.
        if (UserProfile.Inst.InTeam && UserProfile.Inst.TeamId == _teamId)
        {
            // If the lookup does not return a Main_SocialPage, the as cast yields null and the
            // click does nothing.
            var page = PageMgr.GetPage("Main_SocialPage") as Main_SocialPage;
            if (page != null)
            {
                page.ShowTabPage("Social_TeamInfoPage", PageParam.Hash("TeamProfile", ProfileMgr.TeamProfile));
            }
        }
        else
        {
            Singleton<TeamInfoPool>.Inst.ShowInfo(_teamId, "PopPage");
        }
    }
}
