/*
 * Loads four JSON configs for activity modes into dictionaries keyed by ActMode and answers
 * lookups from them: time periods, entry tickets, stage rewards and win-count rewards. LoadConfig
 * runs the four loaders, and each one clears its own dictionaries first, so calling it again
 * replaces the data. Top-level JSON keys must be ActMode member names, because Enum.Parse throws
 * on any other key. Stage rewards are stored twice: once as the stage numbers for each mode, and
 * once as the reward for each stage under a mode_stage string key.
 */
using System.Collections.Generic;
using System;
using UnityEngine;


public class ActModeCfgData : IActModeCfgData, ICfgData
{
	private Dictionary<ActMode, List<ActModePeriodItem>> periodDataDic = new Dictionary<ActMode, List<ActModePeriodItem>>();

	private Dictionary<ActMode, ActModeTicketItem> ticketDataDic = new Dictionary<ActMode, ActModeTicketItem>();
	
	private Dictionary<ActMode, List<int>> rewardStageDic = new Dictionary<ActMode, List<int>>();
	
	/// <summary>
	/// The key is the mode name, an underscore and the stage number; GetStageRewardDetail rebuilds
	/// it the same way.
	/// </summary>
	private Dictionary<string, RewardContentItem> stageRewardDetail = new Dictionary<string, RewardContentItem>();

	/// <summary>
	/// Maps each mode's victory count (the JSON suc field) to the rewards granted for it.
	/// </summary>
	private Dictionary<ActMode, Dictionary<int, List<RewardContentItem>>> rewardDic = 
		new Dictionary<ActMode, Dictionary<int, List<RewardContentItem>>>();

	public void LoadConfig()
	{
		LoadPeriodData();
		LoadTicketData();
		LoadStageReward();
		LoadReward();
	}

	private void LoadTicketData()
	{
		ticketDataDic.Clear();
		
		var jsonString = ConfigDataHelper.ReadFileContent("actModeTicket");
		var retDic = MiniJSON.Json.Deserialize(jsonString) as Dictionary<string, object>;
		
		foreach (var item in retDic)
		{
			var newItem = new ActModeTicketItem();
			var actMode = (ActMode)Enum.Parse(typeof(ActMode), item.Key);
			newItem.oriParam = item.Value as Dictionary<string, object>;
			
			// Only an ff value of 1 sets firstFree; a missing or different value leaves it false.
			newItem.firstFree = DataUtil.TryGetInt(newItem.oriParam, "ff", 0) == 1 ? true : false;
			
			// pri holds a type and an amount separated by a colon; a malformed value is logged by
			// ParseCost and becomes Cost.None.
			newItem.price = DataUtil.ParseCost((string) newItem.oriParam["pri"], ':');
			ticketDataDic[actMode] = newItem;
		}
	}
	
	public ActModeTicketItem GetActModeTicketItem(ActMode actMode)
	{
		ActModeTicketItem val = null;
		ticketDataDic.TryGetValue(actMode, out val);
		
		return val;
	}

   private void LoadPeriodData()
   {
	   periodDataDic.Clear();
	   
	   var jsonString = ConfigDataHelper.ReadFileContent("actModePeriod");
	   var retDic = MiniJSON.Json.Deserialize(jsonString) as Dictionary<string, object>;
	   
	   foreach (var item in retDic)
	   {
		   var actMode = (ActMode)Enum.Parse(typeof(ActMode), item.Key);
		   var dataList = item.Value as List<object>;
		   var timeItemList = new List<ActModePeriodItem>();
		   
		   foreach (var dataItem in dataList)
		   {
			   var periodItemDic = dataItem as Dictionary<string, object>;
			   var newItem = new ActModePeriodItem();
			   newItem.id = Convert.ToInt32(periodItemDic["id"]);
			   // s is parsed with DateTime.Parse and h is a duration in hours, so h = 1.5 puts the
			   // end 90 minutes after the start.
			   newItem.startTime = System.DateTime.Parse((string)periodItemDic["s"]);
			   float h = Convert.ToSingle(periodItemDic["h"]);
			   newItem.endTime = newItem.startTime.AddHours(h);
			   timeItemList.Add(newItem);
		   }
		   periodDataDic[actMode] = timeItemList;
	   }
   }
   
   /// <summary>
   /// Scans the mode's periods from last to first. A period that contains dateTime supplies its id
   /// and the seconds left until its end, and the scan stops there. Otherwise timeTo keeps the
   /// smallest positive number of seconds until a later start. Example: with periods 10:00-12:00
   /// and 14:00-16:00, a time of 11:00 gives the first id and 3600, while 13:00 gives id -1 and
   /// 3600. With nothing active or ahead, both stay -1.
   /// </summary>
   public void CalcActModePeriodStatus(DateTime dateTime, ActMode actMode, out int periodId, out double timeTo)
   {
	   periodId = -1;
	   timeTo = -1;
	   
	   List<ActModePeriodItem> list;
	   periodDataDic.TryGetValue(actMode, out list);
	   if (list != null)
	   {
		   for (int i = list.Count - 1; i >= 0; --i)
		   {
			   var timeData = list[i];
			   // The start is inclusive and the end exclusive, so at exactly endTime the period no
			   // longer counts.
			   if ((dateTime >= timeData.startTime) && (dateTime < timeData.endTime))
			   {
				   periodId = timeData.id;
				   var timeRange = timeData.endTime - dateTime;
				   timeTo = timeRange.TotalSeconds;
				   break;
			   }
			   else
			   {
				   var timeRange = timeData.startTime - dateTime;
				   var timeSpan = timeRange.TotalSeconds;
				   if (timeSpan > 0)
				   {
					   if (timeTo < 0)
					   {
						   timeTo = timeSpan;
					   }
					   else
					   {
						   timeTo = (timeSpan < timeTo) ? timeSpan : timeTo;
					   }
				   }
			   }
		   }
	   }
   }

   public ActModePeriodItem GetPeriod(ActMode actMode, int periodId)
   {
	   ActModePeriodItem result = null;
	   List<ActModePeriodItem> periodList;
	   periodDataDic.TryGetValue(actMode, out periodList);
	   if (periodList != null)
	   {
		   for (int i = 0; i < periodList.Count; ++i)
		   {
			   var period = periodList[i];
			   if (period.id == periodId)
			   {
				   result = period;
				   break;
			   }
		   }
	   }
	   
	   return result;
   }
   
   private void LoadStageReward()
   {
	   rewardStageDic.Clear();
	   stageRewardDetail.Clear();
	   
	   var jsonString = ConfigDataHelper.ReadFileContent("actModeStageReward");
	   var resultDic = MiniJSON.Json.Deserialize(jsonString) as Dictionary<string, object>;
	   
	   foreach (var item in resultDic)
	   {
		   var actMode = (ActMode)Enum.Parse(typeof(ActMode), item.Key);
		  
		   var stageRewardDic = item.Value as Dictionary<string, object>;
		   
		   var stageList = new List<int>();
		   
		   foreach (var stageRewardItem in stageRewardDic)
		   {
			   int stage = int.Parse(stageRewardItem.Key);
			   
			   stageList.Add(stage);
			   
			   var rewardDic = stageRewardItem.Value as Dictionary<string, object>;
			   
			   var newRewardItem = new RewardContentItem();
			   
			   // The break after the switch ends this loop after the first key, so only the first
			   // entry of a stage's object is read. JB, LJ and ZS take an integer amount, LT takes
			   // a k2:amount string, and any other key leaves the item empty.
			   foreach (var detailItem in rewardDic)
			   {
				   switch (detailItem.Key)
				   {
						case "JB":
						case "LJ":
						case "ZS":
						{
							newRewardItem.k1 = detailItem.Key;
							newRewardItem.amount = Convert.ToInt32(detailItem.Value);
						}
							break;
						case "LT":
						{
							newRewardItem.k1 = detailItem.Key;
							string[] convertTmpStrArr = detailItem.Value.ToString().Split(':');
							newRewardItem.k2 = convertTmpStrArr[0];
							newRewardItem.amount = Convert.ToInt32(convertTmpStrArr[1]);
						}
							break;
						default:
							break;
				   }
				   break;
			   }
			   
			   stageRewardDetail[actMode + "_" + stage] = newRewardItem;
		   }
		   
		   rewardStageDic[actMode] = stageList;
	   }
   }
   
   /// <summary>
   /// A mode with no stages gets an empty list stored for it, so later calls return that same list.
   /// </summary>
   public List<int> GetRewardStageList(ActMode actMode)
   {
	   List<int> list = null;
	   rewardStageDic.TryGetValue(actMode, out list);
	   if (list == null)
	   {
		   list = new List<int>();
		   rewardStageDic[actMode] = list;
	   }
	   
	   return list;
   }

	public RewardContentItem GetStageRewardDetail(ActMode actMode, int stage)
	{
		RewardContentItem val = null;
		
		string key = actMode.ToString() + "_" + stage;
		
		stageRewardDetail.TryGetValue(key, out val);
		
		return val;
	}
	
	/// <summary>
	/// Uses Add, so a repeated suc value within a mode, or a repeated mode key, throws instead of
	/// overwriting.
	/// </summary>
	private void LoadReward()
	{
		rewardDic.Clear();
		
		var jsonString = ConfigDataHelper.ReadFileContent("actModeReward");
		var retDic = MiniJSON.Json.Deserialize(jsonString) as Dictionary<string, object>;
		
		foreach (var item in retDic)
		{
			var newRewardContent = new Dictionary<int, List<RewardContentItem>>();
			var actMode = (ActMode)Enum.Parse(typeof(ActMode), item.Key);
			var actModeContent = item.Value as Dictionary<string, object>;
			var rewardContent = actModeContent["rwd"] as List<object>;
			foreach (var reward in rewardContent)
			{
				var rewardMap = reward as Dictionary<string, object>;
				
				int suc = int.Parse(rewardMap["suc"].ToString());
				
				var rewardList = new List<RewardContentItem>();
				foreach (var item1 in rewardMap)
				{
					if (item1.Key != "suc")
					{
						var tmpRewardItem = new RewardContentItem();
						tmpRewardItem.k1 = item1.Key;
						tmpRewardItem.amount = int.Parse(item1.Value.ToString());
						rewardList.Add(tmpRewardItem);
					}
				}
				
				newRewardContent.Add(suc, rewardList);
			}
			
			rewardDic.Add(actMode, newRewardContent);
		}
	}

	public List<RewardContentItem> GetReward(ActMode actMode, int victoryCnt)
	{
		Dictionary<int, List<RewardContentItem>> retDic = null;
		rewardDic.TryGetValue(actMode, out retDic);
		if (retDic != null)
		{
			// An over-large count falls back to the highest entry: with three entries, a count of
			// 5 reads key 2. The read is a key lookup, so it only succeeds when the suc values
			// cover 0 to Count-1.
			victoryCnt = Mathf.Clamp(victoryCnt, 0, retDic.Count - 1);
			return retDic[victoryCnt];
		}
		return null;
	}
}
