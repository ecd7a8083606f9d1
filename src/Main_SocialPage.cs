/*
 * Hosts the social screen's tabs by mapping a tab index into _tabPageNames and showing that page
 * through the base page. OnBringIn opens chat when the player is in a team and search otherwise.
 * While the page is enabled, a TeamProfileUpdate message re-reads team status and moves the player
 * off tabs that no longer fit. Update mirrors whether a game room is open into InFriendlyBattle,
 * and ClickTab refuses to switch tabs while that flag is true.
 */
using System.Collections.Generic;
using UIBinding;
using UnityEngine.UI;
using XLua;

public class Main_SocialPage : AbstractPage
{
    private readonly BoolProperty _privateInTeamProperty = new BoolProperty();
    private readonly IntProperty _privateActiveIndexProperty = new IntProperty();
    private readonly BoolProperty _privateReturnVisibleProperty = new BoolProperty();
    /// <summary>
    /// Index 0 holds an empty name, so tab indices start at 1: 1 chat, 2 team info, 3 search, 4
    /// create team, 5 mail.
    /// </summary>
    private readonly List<string> _tabPageNames = new List<string>()
        { string.Empty, "Social_ChatPage", "Social_TeamInfoPage", "Social_SearchPage", "Social_CreateTeamPage", "Social_MailPage" };

    public bool InTeam
    {
        get { return this._privateInTeamProperty.GetValue(); }
        set { this._privateInTeamProperty.SetValue(value); }
    }
    
    public int ActiveIndex
    {
        get { return this._privateActiveIndexProperty.GetValue(); }
        set { this._privateActiveIndexProperty.SetValue(value); }
    }

    public bool ReturnVisible
    {
        get { return this._privateReturnVisibleProperty.GetValue(); }
        set { this._privateReturnVisibleProperty.SetValue(value); }
    }

    public void ClickReturn()
    {
        ReturnVisible = false;
        if (CurrentShownTabPage != null)
        {
            ShowTabPage(CurrentShownTabPage.ReturnPage);
        }
    }

    /// <summary>
    /// param[0] must be a boxed int that indexes _tabPageNames; a null or empty param leaves the
    /// current tab unchanged.
    /// </summary>
    public void ClickTab(params object[] param)
    {
        if (InFriendlyBattle)
        {
            MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("LeaveFriendlyBattleFirst"), UnityEngine.Color.red);
            return;
        }

        if (param != null && param.Length > 0)
        {
            ActiveIndex = (int)param[0];
            ShowTabPage(_tabPageNames[ActiveIndex]);
        }
    }

    public override void OnCreate()
    {
    }

    /// <summary>
    /// Subscribed only while enabled; OnDisable removes the same delegate, so a disabled page gets
    /// no team updates.
    /// </summary>
    private void OnEnable()
    {
        Messenger.AddListener("TeamProfileUpdate", TeamProfileUpdate);
    }

    private void OnDisable()
    {
        Messenger.RemoveListener("TeamProfileUpdate", TeamProfileUpdate);
    }

    private void TeamProfileUpdate()
    {
        InTeam = UserProfile.Inst.InTeam;
        // Joining a team moves create-team (4) to team info (2). Leaving a team moves chat, team
        // info or create-team to search, so index 2 becomes 3. Mail (5) is kept in both cases.
        if (InTeam)
        {
            if (ActiveIndex == 4)
            {
                ActiveIndex = 2;
            }
        }
        else
        {
            if (ActiveIndex == 2 || ActiveIndex == 1 || ActiveIndex == 4)
            {
                ActiveIndex = 3;
            }
        }

        ShowTabPage(_tabPageNames[ActiveIndex]);
    }

    private readonly BoolProperty _privateInFriendlyBattleProperty = new BoolProperty();

    public bool InFriendlyBattle
    {
        get { return this._privateInFriendlyBattleProperty.GetValue(); }
        set { this._privateInFriendlyBattleProperty.SetValue(value); }
    }

    public override void OnBringIn()
    {
        InTeam = UserProfile.Inst.InTeam;
        ActiveIndex = InTeam ? 1 : 3;
        ShowTabPage(_tabPageNames[ActiveIndex]);

        // Reset here; the next Update call sets it again from the game room state.
        InFriendlyBattle = false;
    }

    private void Update()
    {
        InFriendlyBattle = MonoSingleton<GameRoomMgr>.Inst.InRoom;
    }

    private void ShowTabPage(string pageName)
    {
        // Only the team info tab receives the current TeamProfile as a page parameter; every other
        // tab gets null.
        if (pageName == "Social_TeamInfoPage")
        {
            base.ShowTabPage(pageName, PageParam.Hash("TeamProfile", ProfileMgr.TeamProfile));
        }
        else
        {
            base.ShowTabPage(pageName, null);
        }
    }
}
