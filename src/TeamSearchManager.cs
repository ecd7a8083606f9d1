/*
 * Keeps two team lists filled from server responses: search results, and teams the current user
 * can join. Both update methods expect a dictionary with a "Teams" list of per-team dictionaries,
 * rebuild their list through TeamProfile.LoadProfile, and broadcast a Messenger event. The
 * joinable list keeps only teams whose CanJoin accepts the user id and medal. GetCanJoinedTeams
 * limits the server request to one per 60 seconds of real time, and UpdateTeamSearchResult swaps
 * in a newer profile by id.
 */
using System.Collections.Generic;
using UnityEngine;

public class TeamSearchManager:Singleton<TeamSearchManager>
{
    public readonly List<ITeamProfile> CanJoinedTeamList = new List<ITeamProfile>();
    private readonly float getCanJoinedTeamsInterval = 60f;

    /// <summary>
    /// Starting at -120 lets the first GetCanJoinedTeams call go out at once, since -120 + 60 is
    /// below any realtime.
    /// </summary>
    private float _lastGetCanJoinedTeamsTime = -120f;
    public readonly List<ITeamProfile> SearchTeamList = new List<ITeamProfile>();

    public void UpdateSearchTeamResult(object obj)
    {
        var dictionary = obj as Dictionary<string, object>;
        if (dictionary != null && dictionary.ContainsKey("Teams"))
        {
            var list = dictionary["Teams"] as List<object>;
            if (list != null)
            {
                // The list is cleared only when a "Teams" list is present; entries that are not
                // dictionaries are skipped.
                SearchTeamList.Clear();
                foreach (var obj2 in list)
                {
                    var dictionary2 = obj2 as Dictionary<string, object>;
                    if (dictionary2 != null)
                    {
                        var teamProfile = new TeamProfile();
                        teamProfile.LoadProfile(dictionary2);
                        SearchTeamList.Add(teamProfile);
                    }
                }
                Messenger.Broadcast("UpdateSearchTeamResult");
            }
        }
    }

    public void UpdateCanJoinedTeamsResult(object obj)
    {
        var dictionary = obj as Dictionary<string, object>;
        if (dictionary != null && dictionary.ContainsKey("Teams"))
        {
            var list = dictionary["Teams"] as List<object>;
            if (list != null)
            {
                CanJoinedTeamList.Clear();
                foreach (var obj2 in list)
                {
                    var dictionary2 = obj2 as Dictionary<string, object>;
                    if (dictionary2 != null)
                    {
                        var teamProfile = new TeamProfile();
                        teamProfile.LoadProfile(dictionary2);
                        int num;
                        var canJoin = teamProfile.CanJoin(UserProfile.Inst.id, ProfileMgr.TankMedalProfile.GetMedal(), out num);
                        if (canJoin)
                        {
                            CanJoinedTeamList.Add(teamProfile);
                        }
                    }
                }
                // An empty result leaves the list cleared but broadcasts nothing.
                if (CanJoinedTeamList.Count > 0)
                {
                    Messenger.Broadcast("UpdateCanJoinedTeamsResult");
                }
            }
        }
    }

    public void ResetLastTime()
    {
        // Puts the last time one interval back, so -60 + 60 = 0 and the next request goes out once
        // realtime is above zero.
        _lastGetCanJoinedTeamsTime = -getCanJoinedTeamsInterval;
    }

    public void GetCanJoinedTeams()
    {
        // For example, after a request at 100 s the next one is allowed only after 160 s.
        if (_lastGetCanJoinedTeamsTime + getCanJoinedTeamsInterval < Time.realtimeSinceStartup)
        {
            _lastGetCanJoinedTeamsTime = Time.realtimeSinceStartup;
            MonoSingleton<Server>.Inst.HandRequest("GetCanJoinedTeams");
        }
    }

    public void UpdateTeamSearchResult(ITeamProfile profile)
    {
        // The joinable list is searched first, so a profile found in both lists replaces only the
        // joinable entry. An id found in neither list changes nothing.
        for (var i = 0; i < CanJoinedTeamList.Count; i++)
        {
            if (CanJoinedTeamList[i].id == profile.id)
            {
                CanJoinedTeamList[i] = profile;
                Messenger.Broadcast("UpdateCanJoinedTeamsResult");
                return;
            }
        }
        for (var j = 0; j < SearchTeamList.Count; j++)
        {
            if (SearchTeamList[j].id == profile.id)
            {
                SearchTeamList[j] = profile;
                Messenger.Broadcast("UpdateSearchTeamResult");
                return;
            }
        }
    }
}
