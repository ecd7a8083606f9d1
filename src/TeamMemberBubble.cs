/*
 * Drives a popup of actions for a tapped team member. SetUp places and shows it, stores the
 * target's id, and sets the kick, promote and demote flags by comparing the viewer's team title
 * with the target's. Each click handler hides the bubble first. Promote, demote and kick then open
 * a confirmation dialog whose OK callback sends the change for the stored id through
 * TeamProcessor.
 */
using UIBinding;

public class TeamMemberBubble : Context {
    /// <summary>
    /// User id of the bubble's target, used to show player info and in every team action.
    /// </summary>
    private int _id;

    /// <summary>
    /// Assigned only by the record overload of SetUp; promote and demote read its title.
    /// </summary>
    private TeamProfile.TeamMember _teamMember;
    
    private readonly Property<string> _privateAliasProperty = new Property<string>();
    
    private readonly BoolProperty _privateVisibleProperty = new BoolProperty();

    private readonly BoolProperty _privateCanPromoteProperty = new BoolProperty();

    private readonly BoolProperty _privateCanDemoteProperty = new BoolProperty();

    private readonly BoolProperty _privateCanKickoutProperty = new BoolProperty();

    private readonly Vector3Property _privatePositionProperty = new Vector3Property();

    /// <summary>
    /// Hides the bubble and opens the personal-data popup for the stored id.
    /// </summary>
    public void ClickInfo() {
        Visible = false;
        Singleton<PlayerInfoPool>.Inst.ShowInfo(_id, "PopPage_PersonalData");
    }

    public void ClickBlank() {
        Visible = false;
    }

    /// <summary>
    /// The target title's integer is lowered by one; a result below 1 returns after hiding the
    /// bubble, with no dialog. For example, 2 becomes 1 and proceeds, while 1 becomes 0 and stops.
    /// The lambda captures the new value, so the title named in the dialog is the one sent.
    /// </summary>
    public void ClickDemote() {
        Visible = false;
        var currTitle = (int) _teamMember.TeamTitle;
        currTitle--;
        if (currTitle < 1) {
            return;
        }
        DialogPage.Show("Demote", LanguageManager.GetValue("DemoteConfirm", Alias, LocalizeUtils.GetTeamTitle(currTitle)),
            "Cancel", null, "OK", () => TeamProcessor.ChangeTitle(_id, currTitle));
    }

    /// <summary>
    /// Same pattern upward with a ceiling of 4: title 3 becomes 4 and proceeds, while 4 becomes 5
    /// and stops.
    /// </summary>
    public void ClickPromote() {
        Visible = false;
        var currTitle = (int) _teamMember.TeamTitle;
        currTitle++;
        if (currTitle > 4) {
            return;
        }
        DialogPage.Show("Promote", LanguageManager.GetValue("PromoteConfirm", Alias, LocalizeUtils.GetTeamTitle(currTitle)),
            "Cancel", null, "OK", () => TeamProcessor.ChangeTitle(_id, currTitle));
    }

    /// <summary>
    /// Unlike promote and demote, kicking applies no title check here; the dialog always opens.
    /// </summary>
    public void ClickKickout() {
        Visible = false;
        DialogPage.Show("Kickout", LanguageManager.GetValue("KickoutConfirm", Alias), "Cancel", null, "OK", () => TeamProcessor.KickoutPlayer(_id));
    }

    public void SetUp(UnityEngine.Vector3 position, int id, TeamProfile.TeamMember teamMember) {
        _id = id;
        _teamMember = teamMember;
        Visible = true;
        Position = position;
        Alias = teamMember.UserAlias;
        // The viewer's own title is read from the team profile by the local user id.
        TeamTitleEnum myTitle = ProfileMgr.TeamProfile.GetTeamTitle(UserProfile.Inst.id);
        TeamTitleEnum otherTitle = teamMember.TeamTitle;
        // A commander can kick anyone in the listed cases. Deputies and officers can be moved
        // either way; teammates can only be promoted.
        if (myTitle == TeamTitleEnum.TITLE_COMMANDER) {
            CanKickout = true;
            if (otherTitle == TeamTitleEnum.TITLE_DEPUTYCOMMANDER || otherTitle == TeamTitleEnum.TITLE_OFFICER) {
                CanDemote = true;
                CanPromote = true;
            } else if (otherTitle == TeamTitleEnum.TITLE_TEAMMATE) {
                CanDemote = false;
                CanPromote = true;
            }
        } else if (myTitle == TeamTitleEnum.TITLE_DEPUTYCOMMANDER) {
            if (otherTitle == TeamTitleEnum.TITLE_COMMANDER || otherTitle == TeamTitleEnum.TITLE_DEPUTYCOMMANDER) {
                CanKickout = false;
                CanDemote = false;
                CanPromote = false;
            } else if (otherTitle == TeamTitleEnum.TITLE_OFFICER) {
                CanKickout = true;
                CanDemote = true;
                CanPromote = false;
            } else if (otherTitle == TeamTitleEnum.TITLE_TEAMMATE) {
                CanKickout = true;
                CanDemote = false;
                CanPromote = true;
            }
        } else if (myTitle == TeamTitleEnum.TITLE_OFFICER) {
            if (otherTitle == TeamTitleEnum.TITLE_COMMANDER
                || otherTitle == TeamTitleEnum.TITLE_DEPUTYCOMMANDER
                || otherTitle == TeamTitleEnum.TITLE_OFFICER) {
                CanKickout = false;
                CanDemote = false;
                CanPromote = false;
            } else if (otherTitle == TeamTitleEnum.TITLE_TEAMMATE) {
                CanKickout = true;
                CanDemote = false;
                CanPromote = false;
            }
        } else if (myTitle == TeamTitleEnum.TITLE_TEAMMATE) {
            CanKickout = false;
            CanDemote = false;
            CanPromote = false;
        }
    }
    
    /// <summary>
    /// Used for viewers outside the team; all action flags are cleared and _teamMember keeps
    /// whatever an earlier call stored.
    /// </summary>
    public void SetUp(UnityEngine.Vector3 position, int id, string alias) {
        _id = id;
        Visible = true;
        Position = position;
        Alias = alias;
        CanKickout = false;
        CanDemote = false;
        CanPromote = false;
    }

    public string Alias {
        get { return _privateAliasProperty.GetValue(); }
        set { _privateAliasProperty.SetValue(value); }
    }

    public bool Visible {
        get { return _privateVisibleProperty.GetValue(); }
        set { _privateVisibleProperty.SetValue(value); }
    }

    public bool CanPromote {
        get { return _privateCanPromoteProperty.GetValue(); }
        set { _privateCanPromoteProperty.SetValue(value); }
    }

    public bool CanDemote {
        get { return _privateCanDemoteProperty.GetValue(); }
        set { _privateCanDemoteProperty.SetValue(value); }
    }

    public bool CanKickout {
        get { return _privateCanKickoutProperty.GetValue(); }
        set { _privateCanKickoutProperty.SetValue(value); }
    }

    public UnityEngine.Vector3 Position
    {
        get { return _privatePositionProperty.GetValue(); }
        set { _privatePositionProperty.SetValue(value); }
    }
}
