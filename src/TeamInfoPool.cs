/*
 * Caches team profiles by team id and opens the team info tab of a popup page for one of them.
 * ShowInfo uses a cached entry younger than 300 seconds, or else sends "GetTeamInfo". UpdateInfo
 * loads a dictionary payload into a TeamProfile, caches it, passes it to TeamSearchManager and
 * shows it. The page name and parameters from ShowInfo are kept for the later show and refresh
 * calls.
 */
using System.Collections.Generic;

public class TeamInfoPool : Singleton<TeamInfoPool>
{
    private const int UpdateInterval = 300;
    private int _lastShownTeamId;
    private string _popPageName;
    private PageParam _popPageParam;
    private readonly Dictionary<int, ITeamProfile> _pools = new Dictionary<int, ITeamProfile>();

    public void ShowInfo(int teamId, string popPageName, PageParam pageParam = null)
    {
        _popPageName = popPageName;
        _popPageParam = pageParam;
        if (_pools.ContainsKey(teamId))
        {
            var teamProfile = _pools[teamId];
            if (teamProfile.UpdateTime + UpdateInterval * 1000L > MonoSingleton<TimeManager>.Inst.ServerTimestamp_MS)
            {
                ShowPage(teamProfile);
                return;
            }
        }
        MonoSingleton<Server>.Inst.HandRequest("GetTeamInfo", teamId);
    }

    public void UpdateInfo(object obj)
    {
        var content = obj as Dictionary<string, object>;
        if (null != content)
        {
            var teamProfile = new TeamProfile();
            teamProfile.LoadProfile(content, -1);
            _pools[teamProfile.id] = teamProfile;
            Singleton<TeamSearchManager>.Inst.UpdateTeamSearchResult(teamProfile);
            ShowPage(teamProfile);
        }
    }

    public void AddMyTeam()
    {
        // The local team is cached from ProfileMgr.TeamProfile.DeepCopy(); the open tab is
        // refreshed only if that team was the last one shown.
        Add(ProfileMgr.TeamProfile.DeepCopy());
    }

    private void Add(ITeamProfile teamProfile)
    {
        _pools[teamProfile.id] = teamProfile;
        Singleton<TeamSearchManager>.Inst.UpdateTeamSearchResult(teamProfile);
        if (teamProfile.id == _lastShownTeamId)
        {
            PageMgr.RefreshPopTabPage(_popPageName, "Social_TeamInfoPage", PageParam.Hash("TeamProfile", teamProfile));
        }
    }

    private void ShowPage(ITeamProfile teamProfile)
    {
        if (!LevelManager.IsCKScene()) return;
        _lastShownTeamId = teamProfile.id;
        // A caller-supplied parameter set gets the profile added and is reused. Without one, a new
        // set holding only the profile is built.
        if (null != _popPageParam)
        {
            _popPageParam.Add("TeamProfile", teamProfile);
        }
        else
        {
            _popPageParam = PageParam.Hash("TeamProfile", teamProfile);
        }
        PageMgr.ShowPopTabPage(_popPageName, "Social_TeamInfoPage", _popPageParam);
    }
}
