/*
 * Turns server reward JSON, parsed with MiniJSON, into RewardContentItem lists and reports them to
 * GameAnalysis under a source picked from a tag. The chest purchase and open methods clear the
 * shared tempChestContent and send a Server request. LoadTempChestContent later refills that list,
 * and GetTempChestContent hands out the same list instance. LoadOperationActivity parses into its
 * own list and may open a reward popup. IsTankCanUpgradeAnySubassemblyOrTech checks the wallet
 * against the next-level prices of one tank's subassemblies and tech slots.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using MiniJSON;

using DG.Tweening;


public static class ProfileUtils
{
	/// <summary>
	/// One shared instance. A list obtained from GetTempChestContent is emptied by the next request
	/// or parse.
	/// </summary>
	static List<RewardContentItem> tempChestContent = new List<RewardContentItem>();

	/// <summary>
	/// Passed as the "handle" entry to the chest popup in LoadOperationActivity; it is null unless
	/// assigned elsewhere.
	/// </summary>
	public static Action lastShowRewardHandle = null;

	public static void ParseChestContent(string content, List<RewardContentItem> chestContent)
	{
		Dictionary<string, object> dict = Json.Deserialize ( content ) as Dictionary<string, object>;
		ParseChestContentWithDic (dict, chestContent);
	}

	/// <summary>
	/// Items are added in a fixed order: ZS, JB and LJ (each only if positive), then one item per
	/// LT entry in dictionary order, whatever its amount. The list is cleared even when dict is
	/// null. Example: {"ZS":5,"JB":0,"LT":{"a":2}} gives [ZS 5, LT/a 2].
	/// </summary>
	public static void ParseChestContentWithDic(Dictionary<string, object> dict, List<RewardContentItem> chestContent)
	{

		chestContent.Clear();

		if (dict == null)
			return;

		string[] tags = {"ZS", "JB", "LJ"};

		foreach(string tag in tags)
		{
			int num = DataUtil.TryGetInt (dict, tag);
			if (num > 0) 
			{
				RewardContentItem item = new RewardContentItem ();
				item.k1 = tag;
				item.amount = num;
				chestContent.Add (item);
			}
		}

		if (dict.ContainsKey("LT"))
		{
			// LT must map keys to numbers. Convert.ToInt32 turns the long or double that MiniJSON
			// produces into the item amount.
			Dictionary<string, object> lt = dict["LT"] as Dictionary<string, object>;

			foreach (KeyValuePair<string, object> lt_element in lt)
			{						
				RewardContentItem item = new RewardContentItem ();
				item.k1 = "LT";
				item.k2 = lt_element.Key;
				item.amount = Convert.ToInt32 (lt_element.Value);
				chestContent.Add (item);
			}
		}

		// The "tag" key picks the analytics source, and "score" reports under the same source as
		// "task". A missing or unknown tag reports nothing.
		string tag2 = DataUtil.TryGetString (dict, "tag");
		switch (tag2)
		{
			case "fight": GameAnalysis.RewardData (chestContent, GameAnalysis.RewardSource.战斗宝箱); break;
			case "iap": GameAnalysis.RewardData (chestContent, GameAnalysis.RewardSource.IAP购买); break;
			case "task": GameAnalysis.RewardData (chestContent, GameAnalysis.RewardSource.任务宝箱); break;
			case "act": GameAnalysis.RewardData (chestContent, GameAnalysis.RewardSource.活动模式奖励); break;
			case "team": GameAnalysis.RewardData (chestContent, GameAnalysis.RewardSource.战队宝箱); break;
			case "season": GameAnalysis.RewardData (chestContent, GameAnalysis.RewardSource.赛季宝箱); break;
			case "score": GameAnalysis.RewardData (chestContent, GameAnalysis.RewardSource.任务宝箱); break;
			case "DG": GameAnalysis.RewardData (chestContent, GameAnalysis.RewardSource.每日任务); break;
			case "lucky": GameAnalysis.RewardData (chestContent, GameAnalysis.RewardSource.购买幸运礼包); break;
			case "ds": GameAnalysis.RewardData (chestContent, GameAnalysis.RewardSource.每日精选); break;
		}
	}
	
	public static void PurchaseLuckyGift(int chestId)
	{
		tempChestContent.Clear ();
		MonoSingleton<Server>.Inst.HandRequest("PurchaseLuckyGift", new object[]{chestId});
	}
			
	public static void LoadTempChestContent(string jsonContent)
	{
		ParseChestContent (jsonContent, tempChestContent);
	}	
		
	public static List<RewardContentItem> GetTempChestContent()
	{
		return tempChestContent;
	}
	
	public static void OpenIAPChest(int ChestId)
	{
		tempChestContent.Clear ();
		MonoSingleton<Server>.Inst.HandRequest("OpenIAPChest", new object[]{ChestId});
	}	

	public static void OpenSeasonChest(string lastSeasonStartAt)
	{
		tempChestContent.Clear ();
		MonoSingleton<Server>.Inst.HandRequest("ReceiveSeasonSupplyBox", new object[]{lastSeasonStartAt});
	}	

	
	/// <summary>
	/// Returns true as soon as one upgrade is affordable. That can be a subassembly below its max
	/// level whose next-level price the wallet covers. It can also be a tech slot from 1 to
	/// bigestPos that is below its max level, whose required subassembly level is met and whose
	/// next-level price is covered. Unowned tanks return false.
	/// </summary>
	public static bool IsTankCanUpgradeAnySubassemblyOrTech(int tankId)
	{
		if (!ProfileMgr.TankProfile.IsOwned (tankId))
			return false;
		
		bool canupgrade = false;
		
		TankType tankType = CfgDataCollection.GetTankEtcInfoCfgData (true).GetTankType (tankId);
		
		foreach (TankSubassemblyType subassemblyType in Enum.GetValues(typeof(TankSubassemblyType)))
		{
			int oldSubassemblyLevel = ProfileMgr.TankSubassemblyProfile.GetSubassemblyLevel (tankId, subassemblyType);
			int maxLevel = CfgDataCollection.GetTankSubassemblyCfgData (true).GetMaxLevel (subassemblyType);
			
			if (oldSubassemblyLevel < maxLevel)
			{
				Cost cost = CfgDataCollection.GetTankSubassemblyCfgData (true).GetPrice (tankId, subassemblyType, oldSubassemblyLevel + 1);
				
				bool enough = ProfileMgr.PlayerWallet.IsMoneyEnough(cost);
				if (enough)
				{
					canupgrade = true;

					// Skips this subassembly's tech slots; the result is already known.
					break;
				}
			}
			
			int bigestPos = CfgDataCollection.GetTankTechnologyCfgData (true).GetBigestTechPos (tankType, subassemblyType);
			for (int i=1; i<=bigestPos; i++)
			{
				int oldTechLevel = ProfileMgr.TankTechnologyProfile.GetTechnologyLevel (tankId, subassemblyType, i);
				
				int maxTechLevel = CfgDataCollection.GetTankTechnologyCfgData(true).GetTankModuleMaxLevel(tankType, subassemblyType, i);
				
				if (oldTechLevel < maxTechLevel)
				{
					TankModuleType moduleType = CfgDataCollection.GetTankTechnologyCfgData (true).GetTankModuleTypeAtTechPos (tankType, subassemblyType, i);
					
					int requireLevel = CfgDataCollection.GetTankModuleCfgData (true).GetRequireSubassemblyLevel (moduleType, oldTechLevel + 1);
					// The requirement is checked against the current subassembly level, not a
					// level reached by upgrading first.
					if (requireLevel <= oldSubassemblyLevel)
					{
						Cost cost2 = CfgDataCollection.GetTankModuleCfgData (true).GetPrice (tankId, moduleType, oldTechLevel + 1);
						
						if (ProfileMgr.PlayerWallet.IsMoneyEnough(cost2))
						{
							canupgrade = true;
							// Leaves only the slot loop; the check after it exits the outer loop.
							break;
						}
					}
					
					
				}
			}
			
			if (canupgrade)
				break;
		}
		
		return canupgrade;

	}



	/// <summary>
	/// Only responses whose "_tag" is "DG" are handled; any other response is logged and dropped.
	/// These refill tempChestContent and are reported as 每日礼物. That report is in addition to any
	/// report ParseChestContentWithDic makes from the separate "tag" key.
	/// </summary>
	public static void LoadRewardResponse(string rewardResponse)
	{
		Debugger.Log ("奖励内容: " + rewardResponse);
		Dictionary<string, object> dict = Json.Deserialize(rewardResponse) as Dictionary<string, object>;
		if (dict == null)
			return;

		string tag = DataUtil.TryGetString (dict, "_tag");
		
		if (tag == "DG") 
		{
			ParseChestContentWithDic (dict, tempChestContent);
			GameAnalysis.RewardData (tempChestContent, GameAnalysis.RewardSource.每日礼物);

			// The value stored under this key in scene scope is invoked only if it is an Action.
			Action handle = SGData.Pop ("DailyGiftReceiveBpCallback", SGData.DataScope.Scene) as Action;

			if (handle != null)
				handle ();
		}
	}
	
	public static void LoadOperationActivity(string rewardResponse)
	{
		Dictionary<string, object> dict = Json.Deserialize(rewardResponse) as Dictionary<string, object>;
		if (dict == null)
			return;
		
		// A fresh list, so tempChestContent is left untouched.
		List<RewardContentItem> tempRewardList = new List<RewardContentItem> ();
		ParseChestContentWithDic (dict, tempRewardList);
		
		int box = DataUtil.TryGetInt (dict, "_box");
		
		if (box > 0)
		{

		}
		else if (TankGarage.IsInGarage () && dict.ContainsKey("LT"))
		{
			bool rnd = false;
			if (dict.ContainsKey("_tag") && dict["_tag"].ToString () == "RND")
				rnd = true;
			
			PageMgr.ShowPopPage ("PopPage_Chest_Include", PageParam.Hash ("rewardContent", tempRewardList, "balance", false, "rnd", rnd, "handle", lastShowRewardHandle, "hideLeft", true));

		}
		
		// Reported for every parsed response, whether or not a popup was shown.
		GameAnalysis.RewardData (tempRewardList, GameAnalysis.RewardSource.运营活动);
	}

}
