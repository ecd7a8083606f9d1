/// <summary>
/// Builds one league row per level, from leagueCfg.MaxLevel down to 1, into the page model when the
/// page is created, and on each showing scrolls to the player's current league. OnBringIn hides the
/// tip and starts ScrollToMyLeagueLevel, which waits a frame, runs CheckLeagueChange to set the up
/// or down tip and place tipText among the rows, scrolls, then runs DotweenPlay and refreshes
/// IsThisLevel. The "leagueChange" and "BKGFade" Param entries are each consumed once and removed.
/// Rows are found by counting back from the end, which relies on their descending level order.
/// </summary>
public class Ranking_MyLeaguePage : AbstractPage<Ranking_MyLeaguePageModel>
{
	public float smoothTime = 0.3f;
	ILeagueCfgData leagueCfg;
	public override void OnCreate()
	{
		leagueCfg = CfgDataCollection.GetLeagueCfgData();
		// Counting down puts the top level first, so with MaxLevel 20, level 20 is row 0 and level
		// 1 is row 19.
		for (int i = leagueCfg.MaxLevel; i > 0; i--)
		{
			var leaguesItem = new LeaguesItem();
			int totalMedal = ProfileMgr.TankMedalProfile.GetMedal();
			var level = leagueCfg.GetLevel(totalMedal);

			leaguesItem.MedalNum = leagueCfg.GetMinMedal(i);
			// Levels 1 to 12 get the first inner background, and levels 13 and up get the second.
			leaguesItem.BKG = i <= 12 ? "League_Title_Inner_1" : "League_Title_Inner_2";

			int showLevel, showLevelIcon;
			leagueCfg.GetShowLevelAndLevelIcon(leaguesItem.MedalNum, out showLevel, out showLevelIcon);
			if (showLevel != 0)
				leaguesItem.Icon = UIDataUtils.GetLeagueIcon(showLevel);
			if (showLevelIcon != 0)
				leaguesItem.LevelIcon = UIDataUtils.GetLeagueLevelIcon(showLevelIcon);

			leaguesItem.IsThisLevel = level == i;
			leaguesItem.RankLevel = i;
			leaguesItem.RankTitle = LocalizeUtils.GetLeagueTitle(i);
			leaguesItem.RankName = LocalizeUtils.GetLeagueName(i);

			// Levels 13, 16, 19 and 1 start a segment, and of these only 13, 16 and 19 also show a
			// medal reset amount from the misc config.
			if (i == 13 || i == 16 || i == 19 || i == 1)
				leaguesItem.Segmenting = true;

			if (i == 13 || i == 16 || i == 19)
			{
				leaguesItem.ResetMedel = true;
				switch (i)
				{
					case 13:
						leaguesItem.ResetMedelNum = CfgDataCollection.GetMiscCfgData().LeagueResetMedel_13;
						break;
					case 16:
						leaguesItem.ResetMedelNum = CfgDataCollection.GetMiscCfgData().LeagueResetMedel_16;
						break;
					case 19:
						leaguesItem.ResetMedelNum = CfgDataCollection.GetMiscCfgData().LeagueResetMedel_19;
						break;
					default:
						break;
				}
			}

			StandardModel.LeaguesItem.Add(leaguesItem);
		}
	}

	public UnityEngine.UI.ScrollRect scrollRect;
	public UnityEngine.RectTransform ItemList;
	public UnityEngine.RectTransform tipText;

	void CheckLeagueChange()
	{
		if (Param.ContainsKey("leagueChange"))
		{
			int diff = (int)Param["leagueChange"];
			// A negative value means the player dropped a league, and zero or more counts as a
			// rise.
			if (diff < 0)
			{
				StandardModel.LeagueUp = false;
				StandardModel.Tip = LanguageManager.GetValue("LeagueDownTip");
			}
			else
			{
				StandardModel.LeagueUp = true;
				StandardModel.Tip = LanguageManager.GetValue("LeagueUpTip");
			}
			if (tipText != null)
			{
				var level = leagueCfg.GetLevel(ProfileMgr.TankMedalProfile.GetMedal());
				if (ItemList != null)
				{
					tipText.SetParent(ItemList);
					// The index is taken after reparenting, so childCount includes the tip. With
					// 20 rows, childCount is 21 and level 5 gives index 15, directly above the
					// level-5 row.
					tipText.SetSiblingIndex(ItemList.childCount - level - 1);
					tipText.localScale = UnityEngine.Vector3.one;
					tipText.localRotation = UnityEngine.Quaternion.identity;
					tipText.gameObject.SetActive(true);
				}
			}
			Param.Remove("leagueChange");
		}
		else
			StandardModel.Tip = string.Empty;
	}

	public override void OnBringIn()
	{
		if (tipText != null)
			tipText.gameObject.SetActive(false);

		StartCoroutine(ScrollToMyLeagueLevel());
	}

	System.Collections.IEnumerator ScrollToMyLeagueLevel()
	{
		StandardModel.MedalNum = ProfileMgr.TankMedalProfile.GetMedal();
		int totalMedal = ProfileMgr.TankMedalProfile.GetMedal();
		// The level is read before the wait and reused for the scroll and the IsThisLevel refresh.
		int level = leagueCfg.GetLevel(totalMedal);

		yield return Yielders.EndOfFrame;
		CheckLeagueChange();
		// With 20 rows and level 5, index 15 is the level-5 row. If the tip was inserted above it,
		// childCount is 21 and index 16 is still that row.
		yield return ScrollEx.ScrollRow(scrollRect, ItemList.GetChild(ItemList.childCount - level).transform as UnityEngine.RectTransform, smoothTime);

		DotweenPlay();

		//为了滚动的时候金字塔的等级是一致的
		foreach (var item in StandardModel.LeaguesItem.Items)
		{
			item.IsThisLevel = level == item.RankLevel;
		}
	}

	void DotweenPlay()
	{
		if (Param.ContainsKey("BKGFade"))
		{
			int totalMedal = ProfileMgr.TankMedalProfile.GetMedal();
			int level = leagueCfg.GetLevel(totalMedal);

			// With 20 items and level 5, index 15 is the level-5 item, given the descending order
			// from OnCreate.
			LeaguesItem leaguesItem = StandardModel.LeaguesItem.GetItem(StandardModel.LeaguesItem.Count - level);
			leaguesItem.PlayDotween = true;
			Param.Remove("BKGFade");
		}
	}

    public override void OnDismiss()
    {
        // This clears the fade flag on every row, so the fade plays again only if BKGFade is
        // passed on a later showing.
        foreach (var item in StandardModel.LeaguesItem.Items)
        {
            item.PlayDotween = false;
        }
    }
}
