/*
 * Represents one task slot: its task id, progress, cooldown and parsed rewards. Its state is
 * derived from progress and the receive time.
 */
using System.Collections.Generic;
using UnityEngine;

public class CommonTaskRecordDetail
{
	public int taskId;

	public int current;

	public int interval;

	public double receiveTime;

	/// <summary>
	/// Set by CommonTaskProfile when a refresh request is sent, so that duplicates are blocked.
	/// </summary>
	public bool requesting;

	public Dictionary<string, int> rewardContent = new Dictionary<string, int>();

	public int target
	{
		get;
		private set;
	}

	public float Progress
	{
		get
		{
			// Example: current 3 of target 5 gives 0.6; progress past the target is capped at 1.
			float value = (float)current / (float)target;
			return Mathf.Clamp(value, 0f, 1f);
		}
	}

	public CommonTaskRecordDetail(int taskId, int current, double receiveTime, int interval, string reward)
	{
		this.taskId = taskId;
		this.current = current;
		this.receiveTime = receiveTime;
		this.interval = interval;
		bool result = false;
		CommonTaskCfgDetail commonTaskCfgDetail = CfgDataCollection.GetCommonTaskCfgData().GetCommonTaskCfgDetail(taskId, out result);
		if (!result)
		{
			// An unknown task id gets a target of 999999 and no parsed rewards.
			target = 999999;
		}
		else
		{
			target = commonTaskCfgDetail.tgtNum;
			rewardContent.Clear();
			// Reward text is comma-separated type:amount pairs. Pairs without a colon are skipped,
			// bad amounts count as 0, and repeated types are summed, e.g. "a:10,a:5" gives a 15.
			string[] array = reward.Split(',');
			string[] array2 = array;
			for (int i = 0; i < array2.Length; i++)
			{
				string[] array3 = array2[i].Split(':');
				if (array3.Length > 1)
				{
					string key = array3[0];
					int num = 0;
					if (!int.TryParse(array3[1], out num))
					{
						num = 0;
					}
					int value = 0;
					if (rewardContent.TryGetValue(key, out value))
					{
						rewardContent[key] = num + value;
					}
					else
					{
						rewardContent[key] = num;
					}
				}
			}
			requesting = false;
		}
	}

	public CommonTaskState GetCommonTaskState()
	{
		CommonTaskState result = CommonTaskState.ToBeDone;
		// A positive receive time puts the slot in Timing whatever its progress.
		if (receiveTime > 0.0)
		{
			result = CommonTaskState.Timing;
		}
		else if (current >= target)
		{
			result = CommonTaskState.WaitReceive;
		}
		else
		{
			result = CommonTaskState.ToBeDone;
		}
		return result;
	}

	public double GetTimeToNext()
	{
		double serverTimestamp = MonoSingleton<TimeManager>.Inst.ServerTimestamp;
		double num = serverTimestamp - receiveTime;
		// Example: interval 3600, receive time 1000 and server time 2000 give 2600 seconds; the
		// result never goes below 0.
		double num2 = (double)interval - num;
		if (num2 < 0.0)
		{
			num2 = 0.0;
		}
		return num2;
	}

	public string GetFirstRewardType()
	{
		using (Dictionary<string, int>.Enumerator enumerator = rewardContent.GetEnumerator())
		{
			// Returns whichever entry the dictionary enumerates first, or an empty string when
			// there are no rewards.
			if (enumerator.MoveNext())
			{
				KeyValuePair<string, int> current = enumerator.Current;
				return current.Key;
			}
		}
		return string.Empty;
	}

	public int GetFirstRewardAmount()
	{
		using (Dictionary<string, int>.Enumerator enumerator = rewardContent.GetEnumerator())
		{
			if (enumerator.MoveNext())
			{
				KeyValuePair<string, int> current = enumerator.Current;
				return current.Value;
			}
		}
		return 0;
	}
}
