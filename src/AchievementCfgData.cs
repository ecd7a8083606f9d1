/*
 * Loads achievements grouped by tag, then builds an id index and a tag list from them. LoadConfig
 * fills both and must precede the getters. IsLastAchievementWithSameTag combines the id and tag
 * lookups to tell whether an achievement ends its tag's list.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class Achievement{
	public int		id;
	public string	tag;
	public int		condition;
	public CostType	costType;
	public int		rewardCout;
	public string   socialId;

	public override string ToString ()
	{
		return string.Format ("[Achievement: id={0}, tag={1}, condition={2}, reward={3}]", id, tag, condition, costType+":"+rewardCout);
	}
}

public class AchievementCfgData :IAchievementCfgData, ICfgData
{
	private AchievementData achievementList;
	
	/// <summary>
	/// Maps each id to its achievement across all tags; when an id repeats, the last one read is
	/// kept.
	/// </summary>
	private Dictionary<int, Achievement> achievemens = new Dictionary<int, Achievement>();
	
	private List<string> allTags;
	
	public void LoadConfig()
	{
		achievementList = Loader.ScriptableConfigLoader<AchievementData>("AchievementData");
		achievemens.Clear ();
		foreach(var data in achievementList.Data)
		{
			var ls = data.Value;
			foreach(var ach in ls)
			{
				achievemens[ach.id] = ach;
			}
		}
		
		allTags = new List<string>(achievementList.Data.Count);
		
		foreach (var achs in achievementList.Data)
		{
			allTags.Add(achs.Key);
		}
	}
	
	/// <summary>
	/// An unknown tag yields a new empty list, never null.
	/// </summary>
	public 	List<Achievement> 	GetAchievementList(string tag)
	{
		List<Achievement> archive = null;
		achievementList.Data.TryGetValue(tag, out archive);
		
		if (archive == null)
		{
			archive = new List<Achievement>(0);
		}
		
		return archive;
	}
	
	public 	Achievement 	GetAchievement(int id)
	{
		Achievement achieve;
		
		achievemens.TryGetValue(id, out achieve);
		
		return achieve;
	}
	
	public	List<string>		GetAllAchievementTag()
	{
		return allTags;
	}
	
	/// <summary>
	/// Returns true for an unknown id as well as for the final entry of its tag's list.
	/// </summary>
	public		bool		IsLastAchievementWithSameTag(int id)
	{
		var ac = GetAchievement(id);

		if (ac == null)
		{
			return true;
		}

		var ls = GetAchievementList(ac.tag);

		if (ls.Count > 0 && ls[ls.Count - 1].id == id)
		{
			return true;
		}

		return false;
	}
}
