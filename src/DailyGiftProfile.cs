/*
 * Tracks the day's gift list, keyed by gift id, and the time of the last claim. Gifts are claimed
 * in ascending id order: only the lowest unclaimed id is the target, and it becomes claimable once
 * the configured interval has passed since the last claim. LoadProfile rebuilds everything and
 * recomputes the target, while claiming marks a gift locally and sends the request. The stored
 * date string drives IsStale and the refresh request.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DailyGiftProfile : IDailyGiftProfile
{
	private double lastReceiveTime;

	private string day = string.Empty;

	private Dictionary<int, DailyGift> giftDic = new Dictionary<int, DailyGift>();

	/// <summary>
	/// -1 when no gift is unclaimed or nothing is loaded.
	/// </summary>
	private int curTargetGiftId = -1;

	public int MaxGiftId
	{
		get;
		private set;
	}

	public void LoadProfile(string content)
	{
		giftDic.Clear();
		lastReceiveTime = 0.0;
		day = string.Empty;
		// Everything is reset before parsing, so content that does not parse leaves an empty list
		// and no target.
		MaxGiftId = 0;
		Dictionary<string, object> dictionary = MiniJSON.Json.Deserialize(content) as Dictionary<string, object>;
		if (dictionary != null)
		{
			day = DataUtil.TryGetString(dictionary, "day");
			lastReceiveTime = DataUtil.TryGetDouble(dictionary, "time");
			if (dictionary.ContainsKey("gift"))
			{
				Dictionary<string, object> dictionary2 = dictionary["gift"] as Dictionary<string, object>;
				if (dictionary2 != null)
				{
					Dictionary<string, object>.Enumerator enumerator = dictionary2.GetEnumerator();
					while (enumerator.MoveNext())
					{
						KeyValuePair<string, object> current = enumerator.Current;
						Dictionary<string, object> dictionary3 = current.Value as Dictionary<string, object>;
						if (dictionary3 == null)
						{
							continue;
						}
						int result = 0;
						// Entries whose value is not an object, or whose key is not an integer,
						// are skipped; the second case also logs an error.
						if (!int.TryParse(current.Key, out result))
						{
							Debug.LogError("宝箱id 解析错误!");
							continue;
						}
						string tryGetString = DataUtil.TryGetString(dictionary3, "rwd");
						DailyGift dailyGift = new DailyGift(tryGetString);
						dailyGift.state = DataUtil.TryGetInt(dictionary3, "st");
						dailyGift.score = DataUtil.TryGetInt(dictionary3, "jf");
						giftDic[result] = dailyGift;
						MaxGiftId = ((result > MaxGiftId) ? result : MaxGiftId);
					}
				}
			}
		}
		RefresTargetGiftId();
	}

	private void RefresTargetGiftId()
	{
		curTargetGiftId = -1;
		using (Dictionary<int, DailyGift>.Enumerator enumerator = giftDic.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				KeyValuePair<int, DailyGift> current = enumerator.Current;
				int key = current.Key;
				// Picks the smallest id with state 0, whatever order the dictionary enumerates in.
				if (current.Value.state == 0)
				{
					if (curTargetGiftId == -1)
					{
						curTargetGiftId = key;
					}
					else if (key < curTargetGiftId)
					{
						curTargetGiftId = key;
					}
				}
			}
		}
	}

	public bool IsInGiftDay()
	{
		bool result = false;
		List<TimePeriod> allPeriod = CfgDataCollection.GetDailyGiftCfgData().GetAllPeriod();
		DateTime a = MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime;
		TimeSpan timeSpan = a - MonoSingleton<TimeManager>.Inst.ClientWeekFirstDay;
		double totalSeconds = timeSpan.TotalSeconds;
		for (int i = 0; i < allPeriod.Count; i++)
		{
			TimePeriod timePeriod = allPeriod[i];
			// Offsets are seconds from the start of the client week, and both bounds are
			// exclusive.
			if (totalSeconds > timePeriod.openOffset && totalSeconds < timePeriod.closeOffset)
			{
				result = true;
				break;
			}
		}
		return result;
	}

	public int CurTargetGiftId => curTargetGiftId;

	public DailyGift GetDailyGift(int giftId)
	{
		DailyGift value = null;
		giftDic.TryGetValue(giftId, out value);
		return value;
	}

	public DailyGiftState GetDailyGiftState(int giftId, out double timing)
	{
		int interval = CfgDataCollection.GetDailyGiftCfgData().Interval;
		DailyGiftState dailyGiftState = DailyGiftState.Idle;
		DailyGift value = null;
		timing = 0.0;
		giftDic.TryGetValue(giftId, out value);
		if (value == null)
		{
			return dailyGiftState;
		}
		int curTargetGiftId = CurTargetGiftId;
		if (value.state == 0)
		{
			if (giftId == curTargetGiftId)
			{
				double serverTimestamp = MonoSingleton<TimeManager>.Inst.ServerTimestamp;
				// Example: interval 600, last claim at 1000 and server time 1500 give 100 seconds
				// left, so Waiting; at 1700 it gives -100, so WaitReceive. Exactly 0 still counts
				// as Waiting.
				timing = (double)interval - (serverTimestamp - lastReceiveTime);
				if (timing < 0.0)
				{
					dailyGiftState = DailyGiftState.WaitReceive;
				}
				else
				{
					dailyGiftState = DailyGiftState.Waiting;
				}
			}
			else
			{
				dailyGiftState = DailyGiftState.Idle;
			}
		}
		else
		{
			// Any nonzero state counts as Received, and this is checked before the target test.
			dailyGiftState = DailyGiftState.Received;
		}
		return dailyGiftState;
	}

	public DailyGiftState GetDailyGiftStateBrief(int giftId)
	{
		double timing = 0.0;
		return GetDailyGiftState(giftId, out timing);
	}

	public void ReceiveDailyGift(int giftId)
	{
		double timing = 0.0;
		DailyGiftState dailyGiftState = GetDailyGiftState(giftId, out timing);
		if (dailyGiftState == DailyGiftState.WaitReceive)
		{
			DailyGift value = null;
			giftDic.TryGetValue(giftId, out value);
			if (value != null)
			{
				// Marked locally before the request so the gift reads as Received at once.
				// lastReceiveTime and the target id are not updated here; they change at the next
				// LoadProfile.
				value.state = 1;
			}
			MonoSingleton<Server>.Inst.HandRequest("ReceiveDailyGift", giftId);
		}
		else
		{
			Debug.LogError("不可领取!");
		}
	}

	public bool AnyGiftCanReceive()
	{
		using (Dictionary<int, DailyGift>.Enumerator enumerator = giftDic.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				KeyValuePair<int, DailyGift> current = enumerator.Current;
				if (GetDailyGiftStateBrief(current.Key) == DailyGiftState.WaitReceive)
				{
					return true;
				}
			}
		}
		return false;
	}

	public bool IsStale
	{
		get
		{
			// An empty day never counts as stale; otherwise any date other than today's does.
			if (!string.IsNullOrEmpty(day))
			{
				DateTime clientTrustyNowTime = MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime;
				string b = clientTrustyNowTime.ToString("yyyy-MM-dd");
				if (b != day)
				{
					return true;
				}
			}
			return false;
		}
	}

	public void RequestRefreshDailyGift()
	{
		DateTime clientTrustyNowTime = MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime;
		// Storing today's date before the request keeps IsStale false until the date changes
		// again.
		day = clientTrustyNowTime.ToString("yyyy-MM-dd");
		MonoSingleton<Server>.Inst.HandRequest("RequestRefreshDailyGift");
	}
}
