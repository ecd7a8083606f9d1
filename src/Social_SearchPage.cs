/*
 * Drives the team search page by filling the model's SearchResults collection from the team lists
 * held by the TeamSearchManager singleton. While the component is enabled it listens for two
 * messenger events, one for search results and one for joinable teams. When the page is brought
 * in, a player outside a team gets the recommendation label and a request for joinable teams,
 * whose answer comes back through the second event. Both handlers keep only teams with
 * TEAM_AVAILABLE status and fill result slots in order. They then hide the leftover slots, so rows
 * from an earlier, longer list disappear.
 */
using UIBinding;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 搜索队伍页面
/// </summary>
public class Social_SearchPage : AbstractPage<Social_SearchPageModel>
{
    public BooleanBinding IncreaseArrow;//增加箭头
    public BooleanBinding DecreaseArrow;//减小箭头

    public Social_SearchPage()
    {
    }

    public void OnInputValueChanged(string input)
    {
        // Any non-empty input enables searching, including whitespace only; the model's
        // ClickSearch trims the text and may still send nothing.
        StandardModel.CanSearch = input.Length > 0;
        if (StandardModel.CanSearch)
        {
            // Typing hides the no-result notice, but clearing the text leaves the notice as it
            // was.
            StandardModel.NoResultFoundVisible = false;
        }
    }

    private void OnEnable()
    {
        // The same delegates are removed in OnDisable, so results that arrive while the page is
        // disabled are not applied.
        Messenger.AddListener("UpdateSearchTeamResult", UpdateSeachItems);
        Messenger.AddListener("UpdateCanJoinedTeamsResult", UpdateCanJoinedItems);
    }

    private void OnDisable()
    {
        Messenger.RemoveListener("UpdateSearchTeamResult", UpdateSeachItems);
        Messenger.RemoveListener("UpdateCanJoinedTeamsResult", UpdateCanJoinedItems);
    }

    public override void OnCreate()
    {
    }

    public override void OnBringIn()
    {
        (ParentPage as Main_SocialPage).ReturnVisible = false;
        StandardModel.NoResultFoundVisible = false;

        // Only players who are not in a team get recommendations; a team member sees a blank label
        // and no request is made.
        if (!UserProfile.Inst.InTeam)
        {
            StandardModel.SearchResultLabel = LanguageManager.GetValue("RecommendResultLabel");
            Singleton<TeamSearchManager>.Inst.GetCanJoinedTeams();
        }
        else
        {
            StandardModel.SearchResultLabel = string.Empty;
        }
    }

    private void UpdateSeachItems()
    {
        StandardModel.SearchResultLabel = string.Empty;
        StandardModel.SeniorSearch = false;

        var hasResult = false;
        // index counts only available teams, so it can lag behind i; for statuses [available,
        // other, available], slots 0 and 1 are filled.
        int index = 0;
        for (int i = 0; i < Singleton<TeamSearchManager>.Inst.SearchTeamList.Count; i++)
        {
            var teamProfile = Singleton<TeamSearchManager>.Inst.SearchTeamList[i];

            //取出可用的队伍信息
            if (teamProfile.Status == TeamStatusEnum.TEAM_AVAILABLE)
            {
                hasResult = true;
                var teamItemModel = UIBindingHelper.GetItem(index, StandardModel.SearchResults);
                teamItemModel.SetUp(teamProfile);
                index++;
            }
        }

        // The notice shows only when the search list held no available team.
        StandardModel.NoResultFoundVisible = !hasResult;

        // Surplus slots are hidden rather than removed; with 5 old rows and 2 new teams, slots 2
        // to 4 are hidden.
        for (; index < StandardModel.SearchResults.Count; index++)
        {
            var teamItemModel = StandardModel.SearchResults.GetItem(index);
            teamItemModel.Visible = false;
        }
    }

    private void UpdateCanJoinedItems()
    {
        StandardModel.SearchResultLabel = LanguageManager.GetValue("RecommendResultLabel");
        // An empty joinable list never shows the no-result notice; it only hides every slot.
        StandardModel.NoResultFoundVisible = false;
        StandardModel.SeniorSearch = false;

        int index = 0;
        for (int i = 0; i < Singleton<TeamSearchManager>.Inst.CanJoinedTeamList.Count; i++)
        {
            var teamProfile = Singleton<TeamSearchManager>.Inst.CanJoinedTeamList[i];

            //取出可用的队伍信息
            if (teamProfile.Status == TeamStatusEnum.TEAM_AVAILABLE)
            {
                var teamItemModel = UIBindingHelper.GetItem(index, StandardModel.SearchResults);
                teamItemModel.SetUp(teamProfile);
                index++;
            }
        }

        for (; index < StandardModel.SearchResults.Count; index++)
        {
            var teamItemModel = StandardModel.SearchResults.GetItem(index);
            teamItemModel.Visible = false;
        }
    }
}
