/*
 * Turns server leaderboard payloads into sorted, cached lists of players and teams, and announces
 * them through Messenger. UpdatePlayerLeaderboard and UpdateTeamsLeaderboard parse each row with
 * the two Parse helpers, sort the rows by rank, and replace whole cached lists.
 * GetTopPlayersLeaderboard and GetTopTeamsLeaderboard send a server request at most once per
 * interval of real time, and otherwise rebroadcast the cached lists. UpdateCachedLeaderboards
 * copies team fields from player profiles onto the cached player rows in place.
 * ResetLeaderboardTime makes the next Get call go to the server.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// One player row. The team fields keep their defaults (null or 0) when the server row omits them.
/// </summary>
public class Leaderboard
{
	public int id;
	public string userAlias;
	public int rank;
    public string teamName;
    public int medal;
	public int exp;
    public int teamId;
    public string teamAvatar;
}

public class LeaderboardManager : Singleton<LeaderboardManager>
{
	/// <summary>
	/// Starting at minus the interval lets the first request go through: at t=5, -60+60=0 is less
	/// than 5. The timestamp then becomes 5, so a call at t=40 uses the cache (65 is not less than
	/// 40) and a call at t=66 sends a request.
	/// </summary>
	private float _lastGetTopPlayersLeaderboardTime = -60f;
	private float _lastGetTopTeamsLeaderboardTime = -60f;
	private readonly float getTopPlayersLeaderboardInterval = 60f; 
	private readonly float getTopTeamsLeaderboardInterval = 60f; 

	/// <summary>
	/// The capacities are only starting sizes. The Update methods assign new lists, so a listener
	/// that kept an earlier broadcast list keeps the old rows.
	/// </summary>
	private List<Leaderboard> _cachedLastTopPlayers = new List<Leaderboard>(100);
	private List<Leaderboard> _cachedRelatePlayers = new List<Leaderboard>(5);
	private List<Leaderboard> _cachedTopPlayers = new List<Leaderboard>(100);
    private List<TeamLeaderboard> _cachedTopTeams = new List<TeamLeaderboard>(100);

	/// <summary>
	/// For every profile, scans all three player caches and patches team id, name and avatar on
	/// rows whose id matches, so one player listed in several caches is updated in each. The rows
	/// are changed in place, so lists that were already broadcast see the change. The method
	/// broadcasts even when no row matched, and the team cache is not touched.
	/// </summary>
	public void UpdateCachedLeaderboards(Dictionary<int, PlayerProfile> pools)
	{
		foreach(PlayerProfile stat in pools.Values)
		{
			foreach(Leaderboard item in _cachedLastTopPlayers)
			{
				if (stat.id == item.id)
				{
                    item.teamId = stat.TeamId;
                    item.teamName = stat.TeamName;
                    item.teamAvatar = stat.TeamAvatar;
				}
			}

			foreach (Leaderboard item in _cachedTopPlayers)
			{
                if (stat.id == item.id)
                {
                    item.teamId = stat.TeamId;
                    item.teamName = stat.TeamName;
                    item.teamAvatar = stat.TeamAvatar;
                }
			}

			foreach (Leaderboard item in _cachedRelatePlayers)
			{
                if (stat.id == item.id)
                {
                    item.teamId = stat.TeamId;
                    item.teamName = stat.TeamName;
                    item.teamAvatar = stat.TeamAvatar;
                }
			}
		}

		Messenger<List<Leaderboard>, List<Leaderboard>, List<Leaderboard>>.Broadcast("UpdateLeaderboard", _cachedTopPlayers, _cachedLastTopPlayers, _cachedRelatePlayers);
	}

	/// <summary>
	/// id, UserAlias, Medal, Exp and Rank are required: a missing key throws KeyNotFoundException
	/// and non-integer text throws FormatException. Text fields are filtered and then stripped of
	/// newlines.
	/// </summary>
	void ParseLeaderboardItemData(ref Leaderboard item, Dictionary<string, object> tempDict)
	{
		item.id = int.Parse(tempDict["id"].ToString());

		item.userAlias = InputFilter.RemoveNewline(InputFilter.Filter(tempDict["UserAlias"].ToString()));
		item.medal = int.Parse(tempDict["Medal"].ToString());
        item.exp = int.Parse(tempDict["Exp"].ToString());
		item.rank = int.Parse(tempDict["Rank"].ToString());

		if(tempDict.ContainsKey("TeamName"))
		{
            item.teamName = InputFilter.RemoveNewline(InputFilter.Filter(tempDict["TeamName"].ToString()));
		}

        if (tempDict.ContainsKey("TeamId"))
        {
            item.teamId = int.Parse(tempDict["TeamId"].ToString());
        }

        if (tempDict.ContainsKey("TeamAvatar"))
        {
            item.teamAvatar = tempDict["TeamAvatar"].ToString();
        }
	}

    /// <summary>
    /// Every key is required here, including TeamAvatar, unlike in the player parser.
    /// </summary>
    void ParseTeamLeaderboardItemData(ref TeamLeaderboard item, Dictionary<string, object> tempDict)
    {
        item.id = int.Parse(tempDict["id"].ToString());
        item.teamName = InputFilter.RemoveNewline(InputFilter.Filter(tempDict["TeamName"].ToString()));
        item.teamAvatar = tempDict["TeamAvatar"].ToString();
        item.teamCount = int.Parse(tempDict["TeamCount"].ToString());
        item.teamMemberCount = int.Parse(tempDict["TeamMemberCount"].ToString());
        item.teamMedal = int.Parse(tempDict["TeamMedal"].ToString());
        item.rank = int.Parse(tempDict["Rank"].ToString());

    }

	/// <summary>
	/// Each section is optional. A missing key or a value that is not a List&lt;object&gt; leaves
	/// that cache unchanged, and entries that are not dictionaries are skipped. Each list is built
	/// fully before it replaces the cache, so an exception while parsing leaves the previous cache
	/// in place.
	/// </summary>
	public void UpdatePlayerLeaderboard(Dictionary<string, object> dict)
	{
		if(dict.ContainsKey("TopPlayers"))
		{
			List<object> list = dict["TopPlayers"] as List<object>;
			if (list != null)
			{
				List<Leaderboard> localTopList = new List<Leaderboard>(100);
				foreach (object obj in list)
				{
					Dictionary<string, object> tempDict = obj as Dictionary<string, object>;
					if (tempDict != null)
					{
						Leaderboard item = new Leaderboard();
						ParseLeaderboardItemData(ref item, tempDict);

						localTopList.Add(item);
					}
				}

				// Ascending rank: ranks 3, 1, 2 sort to 1, 2, 3. List.Sort is not stable, so rows
				// with equal ranks may change order.
				localTopList.Sort((x, y) => { return x.rank - y.rank; });
				_cachedTopPlayers = localTopList;
			}
		}

		if (dict.ContainsKey("LastTopPlayers"))
		{
			List<object> list = dict["LastTopPlayers"] as List<object>;
			if (list != null)
			{
				List<Leaderboard> localLastTopList = new List<Leaderboard>(100);
				foreach (object obj in list)
				{
					Dictionary<string, object> tempDict = obj as Dictionary<string, object>;
					if (tempDict != null)
					{
						Leaderboard item = new Leaderboard();
						ParseLeaderboardItemData(ref item, tempDict);

						localLastTopList.Add(item);
					}
				}

				localLastTopList.Sort((x, y) => { return x.rank - y.rank; });
				_cachedLastTopPlayers = localLastTopList;
			}
		}

		if (dict.ContainsKey("RelatePlayers"))
		{
			List<object> list = dict["RelatePlayers"] as List<object>;
			if (list != null)
			{
				List<Leaderboard> localRelateList = new List<Leaderboard>(5);
				foreach (object obj in list)
				{
					Dictionary<string, object> tempDict = obj as Dictionary<string, object>;
					if (tempDict != null)
					{
						Leaderboard item = new Leaderboard();
						ParseLeaderboardItemData(ref item, tempDict);
                        // Keeps only ranks 101 to 1000: rank 100 and rank 1001 are dropped, while
                        // 101 and 1000 are kept.
                        if(item.rank > 100 && item.rank < 1001)
						    localRelateList.Add(item);
					}
				}

				localRelateList.Sort((x, y) => { return x.rank - y.rank; });
				_cachedRelatePlayers = localRelateList;
			}
		}

		// Sends all three lists even when the payload updated none of them.
		Messenger<List<Leaderboard>, List<Leaderboard>, List<Leaderboard>>.Broadcast("UpdateLeaderboard", _cachedTopPlayers, _cachedLastTopPlayers, _cachedRelatePlayers);
	}

    public void UpdateTeamsLeaderboard(Dictionary<string, object> dict)
    {
        if (dict.ContainsKey("TopTeams"))
        {
            List<object> list = dict["TopTeams"] as List<object>;
            if (list != null)
            {
                List<TeamLeaderboard> localTopTeamList = new List<TeamLeaderboard>(100);
                foreach (object obj in list)
                {
                    Dictionary<string, object> tempDict = obj as Dictionary<string, object>;
                    if (tempDict != null)
                    {
                        TeamLeaderboard item = new TeamLeaderboard();
                        ParseTeamLeaderboardItemData(ref item, tempDict);

                        localTopTeamList.Add(item);
                    }
                }

                localTopTeamList.Sort((x, y) => { return x.rank - y.rank; });
                _cachedTopTeams = localTopTeamList;
            }
        }

        Messenger<List<TeamLeaderboard>>.Broadcast("UpdateTeamLeaderboard", _cachedTopTeams);
    }

    /// <summary>
    /// Restores the starting values, so the next Get call sends a request as soon as the real-time
    /// clock is above zero.
    /// </summary>
    public void ResetLeaderboardTime()
    {
        _lastGetTopPlayersLeaderboardTime = -getTopPlayersLeaderboardInterval;
        _lastGetTopTeamsLeaderboardTime = -getTopTeamsLeaderboardInterval;
    }

    public void GetTopPlayersLeaderboard()
    {
        // The timestamp is set when the request is sent, so calls within the next 60 seconds get
        // the cache whatever the request's outcome. This branch does not broadcast anything
        // itself.
        if (_lastGetTopPlayersLeaderboardTime + getTopPlayersLeaderboardInterval < Time.realtimeSinceStartup)
        {
            _lastGetTopPlayersLeaderboardTime = Time.realtimeSinceStartup;
            Server.Inst.HandRequest("GetTopPlayersLeaderboard");

        }
        else
        {
            Messenger<List<Leaderboard>, List<Leaderboard>, List<Leaderboard>>.Broadcast("UpdateLeaderboard", _cachedTopPlayers, _cachedLastTopPlayers, _cachedRelatePlayers);
        }
    }

    public void GetTopTeamsLeaderboard()
    {
        if (_lastGetTopTeamsLeaderboardTime + getTopTeamsLeaderboardInterval < Time.realtimeSinceStartup)
        {
            _lastGetTopTeamsLeaderboardTime = Time.realtimeSinceStartup;

            Server.Inst.HandRequest("GetTopTeamsLeaderboard");
        }
        else
        {
            Messenger<List<TeamLeaderboard>>.Broadcast("UpdateTeamLeaderboard", _cachedTopTeams);
        }
    }
}
