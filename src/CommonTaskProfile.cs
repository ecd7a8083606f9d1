/*
 * Holds the player's common task slots, keyed by slot key, and the date of the last manual task
 * replacement. LoadProfile builds a CommonTaskRecordDetail for each slot and works out whether a
 * replacement is still allowed today. The action methods check a slot's state locally and then
 * send the matching server request.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CommonTaskProfile : ICommonTaskProfile
{
	public string lastReplaceDay = string.Empty;

	private Dictionary<string, CommonTaskRecordDetail> taskDic = new Dictionary<string, CommonTaskRecordDetail>();

	private bool canReplcaceToday;

	public void LoadProfile(string content)
	{
		// Cleared outside the try, so a throw partway through parsing leaves a partial set of
		// slots and keeps the previous canReplcaceToday.
		taskDic.Clear();
		try
		{
			Dictionary<string, object> dictionary = MiniJSON.Json.Deserialize(content) as Dictionary<string, object>;
			if (dictionary == null)
			{
				return;
			}
			if (dictionary.ContainsKey("slot"))
			{
				Dictionary<string, object> dictionary2 = dictionary["slot"] as Dictionary<string, object>;
				using (Dictionary<string, object>.Enumerator enumerator = dictionary2.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						KeyValuePair<string, object> current = enumerator.Current;
						string key = current.Key;
						Dictionary<string, object> dictionary3 = current.Value as Dictionary<string, object>;
						int tryGetInt = DataUtil.TryGetInt(dictionary3, "id");
						int tryGetInt2 = DataUtil.TryGetInt(dictionary3, "cur");
						int tryGetInt3 = DataUtil.TryGetInt(dictionary3, "itv");
						// rcv is read as an int and widened to double for the record's receive
						// time.
						double tryGetInt4 = DataUtil.TryGetInt(dictionary3, "rcv");
						string tryGetString = DataUtil.TryGetString(dictionary3, "rwd");
						CommonTaskRecordDetail value = new CommonTaskRecordDetail(tryGetInt, tryGetInt2, tryGetInt4, tryGetInt3, tryGetString);
						taskDic[key] = value;
					}
				}
			}
			lastReplaceDay = DataUtil.TryGetString(dictionary, "replace");
			string b = MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime.ToString("yyyy-MM-dd");
			// Uses the same yyyy-MM-dd format that ManualReplaceCommonTask writes, so the two stay
			// comparable.
			canReplcaceToday = (lastReplaceDay != b);
		}
		catch (Exception ex)
		{
			Debug.LogError(ex);
			Debug.LogError(ex.StackTrace);
		}
	}

	public CommonTaskRecordDetail GetCommonTaskRecordDetail(string slotKey)
	{
		CommonTaskRecordDetail value = null;
		taskDic.TryGetValue(slotKey, out value);
		return value;
	}

	public bool CanReplaceToday()
	{
		return canReplcaceToday;
	}

	public void ReceiveCommonTaskReward(string slotKey)
	{
		CommonTaskRecordDetail commonTaskRecordDetail = GetCommonTaskRecordDetail(slotKey);
		if (commonTaskRecordDetail == null)
		{
			return;
		}
		// Only a completed, unclaimed task is sent. The local record is not changed here, and
		// analytics reports only the first reward entry.
		if (commonTaskRecordDetail.GetCommonTaskState() == CommonTaskState.WaitReceive)
		{
			MonoSingleton<Server>.Inst.HandRequest("ReceiveCommonTaskReward", slotKey);
			AnalyseHelper.ReceiveCommonTaskReward(commonTaskRecordDetail.taskId);
			GameAnalysis.RewardData(new RewardContentItem
			{
				k1 = commonTaskRecordDetail.GetFirstRewardType(),
				amount = commonTaskRecordDetail.GetFirstRewardAmount()
			}, GameAnalysis.RewardSource.每日任务);
		}
	}

	public void RequestRefreshCommonTask(string slotKey)
	{
		CommonTaskRecordDetail commonTaskRecordDetail = GetCommonTaskRecordDetail(slotKey);
		if (commonTaskRecordDetail == null)
		{
			return;
		}
		// Sent only once the slot's cooldown has run out. The requesting flag blocks repeat
		// requests until a later load rebuilds the record.
		if (commonTaskRecordDetail.GetCommonTaskState() == CommonTaskState.Timing && commonTaskRecordDetail.GetTimeToNext() <= 0.0 && !commonTaskRecordDetail.requesting)
		{
			commonTaskRecordDetail.requesting = true;
			MonoSingleton<Server>.Inst.HandRequest("RequestRefreshCommonTask", slotKey);
		}
	}

	public void ManualReplaceCommonTask(string slotKey)
	{
		// Allowed once per day: the flag is cleared locally right after the request, and
		// LoadProfile derives it again from the stored date.
		if (canReplcaceToday)
		{
			MonoSingleton<Server>.Inst.HandRequest("ManualReplaceCommonTask", slotKey);
			lastReplaceDay = MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime.ToString("yyyy-MM-dd");
			canReplcaceToday = false;
		}
	}

	public int GetCanReceiveTaskCount()
	{
		int num = 0;
		using (Dictionary<string, CommonTaskRecordDetail>.Enumerator enumerator = taskDic.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				KeyValuePair<string, CommonTaskRecordDetail> current = enumerator.Current;
				if (current.Value.GetCommonTaskState() == CommonTaskState.WaitReceive)
				{
					num++;
				}
			}
		}
		return num;
	}
}
