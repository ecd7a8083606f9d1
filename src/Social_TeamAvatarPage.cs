/*
 * Lets the player step through 24 badges and 24 flags, then hands the chosen avatar back to the
 * create-team tab. OnBringIn reads the incoming "TeamAvatar" string from Param and splits it into
 * badge and flag ids with TeamAvatarBinding.ParseAvatar. It then seeds two counters from those
 * ids. Each arrow click moves one counter with wraparound and rebuilds TeamAvatar as the two-digit
 * flag followed by the two-digit badge.
 */
using UIBinding;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 选择队徽和队旗页面
/// </summary>
public class Social_TeamAvatarPage : AbstractPage
{
    const int TEAM_AVATAR_UNM = 24;          // 队徽，队旗数量

    /// <summary>
    /// 1-based positions in the range 1 to 24, kept as ints alongside their padded string forms.
    /// </summary>
    int fIndex;
    int bIndex;

    public Social_TeamAvatarPage()
    {
    }

    public void ClickBadgeArrow(object[] param)
    {
        var index = (int)param[0];

        bIndex += index;

        // Wrapping happens only at exactly 0 or 25: 24 + 1 becomes 1, and 1 - 1 becomes 24.
        if (bIndex == 0)
            bIndex = TEAM_AVATAR_UNM;
        if (bIndex == TEAM_AVATAR_UNM + 1)
            bIndex = 1;

        // "D2" zero-pads the number, so flag 7 with badge 12 gives TeamAvatar "0712".
        BadgeIndex = bIndex.ToString("D2");
        BadgeIndexProgress = bIndex + "/" + TEAM_AVATAR_UNM;
        UpdateTeamAvatar();
    }

    public void ClickFlagArrow(object[] param)
    {
        var index = (int)param[0];

        fIndex += index;

        if (fIndex == 0)
            fIndex = TEAM_AVATAR_UNM;
        if (fIndex == TEAM_AVATAR_UNM + 1)
            fIndex = 1;

        FlagIndex = fIndex.ToString("D2");
        FlagIndexProgress = fIndex + "/" + TEAM_AVATAR_UNM;
        UpdateTeamAvatar();
    }

    #region properties

    public string FlagIndex
    {
        get { return _privateFlagIndexProperty.GetValue(); }
        set { _privateFlagIndexProperty.SetValue(value); }
    }

    private readonly Property<string> _privateFlagIndexProperty = new Property<string>();

    public string BadgeIndex
    {
        get { return _privateBadgeIndexProperty.GetValue(); }
        set { _privateBadgeIndexProperty.SetValue(value); }
    }

    private readonly Property<string> _privateBadgeIndexProperty = new Property<string>();

    public string BadgeIndexProgress
    {
        get { return _privateBadgeIndexProgressProperty.GetValue(); }
        set { _privateBadgeIndexProgressProperty.SetValue(value); }
    }

    private readonly Property<string> _privateBadgeIndexProgressProperty = new Property<string>();

    public string FlagIndexProgress
    {
        get { return _privateFlagIndexProgressProperty.GetValue(); }
        set { _privateFlagIndexProgressProperty.SetValue(value); }
    }

    private readonly Property<string> _privateFlagIndexProgressProperty = new Property<string>();

    public string TeamAvatar
    {
        get { return _privateTeamAvatarProperty.GetValue(); }
        set { _privateTeamAvatarProperty.SetValue(value); }
    }

    private readonly Property<string> _privateTeamAvatarProperty = new Property<string>();

    #endregion
    public override void OnCreate()
    {
    }

    void  UpdateTeamAvatar()
    {
        TeamAvatar = FlagIndex + BadgeIndex;
    }
    public override void OnBringIn()
    { 
        (ParentPage as  Main_SocialPage).ReturnVisible = true;
        // The counters are seeded here, so this must run before any arrow click; the parsed ids
        // are converted with Convert.ToInt32.
        TeamAvatar = (string)Param["TeamAvatar"];

        string flagId, badgeId;
        TeamAvatarBinding.ParseAvatar(TeamAvatar, out badgeId, out flagId);

        FlagIndex = flagId;
        BadgeIndex = badgeId;
        fIndex = System.Convert.ToInt32(FlagIndex);
        bIndex = System.Convert.ToInt32(BadgeIndex);
        BadgeIndexProgress = bIndex + "/" + TEAM_AVATAR_UNM;
        FlagIndexProgress = fIndex + "/" + TEAM_AVATAR_UNM;

    }

    public void ClickConfirm()
    {
        // Confirm sends the built TeamAvatar to Social_CreateTeamPage under the "TeamAvatar" key.
        ParentPage.ShowTabPage("Social_CreateTeamPage", PageParam.Hash("TeamAvatar", TeamAvatar));
    }
    public void ClickReturn()
    {
        // Return sends null in place of the avatar, so the selection made on this page is not
        // passed back.
        ParentPage.ShowTabPage("Social_CreateTeamPage", PageParam.Hash("TeamAvatar", null));
    }
}
