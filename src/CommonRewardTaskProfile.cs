/*
 * Holds a player's progress on the tasks of the current reward period. LoadProfile restores the
 * period id, a timestamp, a claimed-task bitmask and per-target completed amounts from JSON, and
 * GetActivePeriodTaskState compares those amounts with the active period's targets. Subclasses
 * supply the active period, the daily-reset choice and the claim request. A state query itself
 * wipes stored progress when the period id changed or, with daily reset on, the day rolled over.
 * ReceiveActivePeriodReward therefore queries first and then claims under the current id.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;
using XLua;

public abstract class CommonRewardTaskProfile : ICommonRewardTaskProfile
{
    /// <summary>
    /// Seconds since TimeManager.UNIX_START of the last reset, read back for the daily rollover
    /// check.
    /// </summary>
    private double lastConsumeTime;

    private int id;

    /// <summary>
    /// Bit n set means task n of the stored period was already claimed.
    /// </summary>
    private int receiveMask;

    private Dictionary<string, int> amountDic;

    public void LoadProfile(string content)
    {
        // Defaults are set first; if parsing throws partway, fields read before the failure keep
        // their values and the rest stay at these defaults.
        lastConsumeTime = 0.0;
        id = 0;
        receiveMask = 0;
        amountDic.Clear();
        try
        {
            Dictionary<string, object> dictionary = Json.Deserialize(content) as Dictionary<string, object>;
            if (dictionary != null)
            {
                lastConsumeTime = DataUtil.TryGetDouble(dictionary, "tm", 0.0);
                id = DataUtil.TryGetInt(dictionary, "id", 0);
                receiveMask = DataUtil.TryGetInt(dictionary, "rcv", 0);
                Dictionary<string, object> dictionary2 = DataUtil.TryGetDictionary(dictionary, "amt");
                if (dictionary2 != null)
                {
                    foreach (KeyValuePair<string, object> item in dictionary2)
                    {
                        amountDic[item.Key] = Convert.ToInt32(item.Value);
                    }
                }
            }
        }
        catch (Exception)
        {
        }
    }

    public RewardTaskState GetActivePeriodTaskState(int taskIdx)
    {
        // Negative indices are treated as task 0.
        if (taskIdx < 0)
        {
            taskIdx = 0;
        }
        DateTime clientTrustyNowTime = MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime;
        RewardTaskPeriod currentActivePeriod = GetCurrentActivePeriod(clientTrustyNowTime);
        if (currentActivePeriod == null)
        {
            return RewardTaskState.Unfinish;
        }
        bool flag = false;
        if (id != currentActivePeriod.id)
        {
            flag = true;
        }
        if (NeedResetEveryDay())
        {
            DateTime unixStart = TimeManager.UNIX_START;
            DateTime dateTime = unixStart.AddSeconds(lastConsumeTime + UserProfile.Inst.Zoom);
            if (!TimeManager.IsSameDay(dateTime, clientTrustyNowTime))
            {
                flag = true;
            }
        }
        // A new period or a new day clears claims and amounts and restamps with server time, so
        // later queries in the same period and day keep the data.
        if (flag)
        {
            id = currentActivePeriod.id;
            lastConsumeTime = MonoSingleton<TimeManager>.Inst.ServerTimestamp;
            receiveMask = 0;
            amountDic.Clear();
        }
        if (taskIdx >= currentActivePeriod.taskList.Count)
        {
            return RewardTaskState.Unfinish;
        }
        int targetAmount = currentActivePeriod.taskList[taskIdx].targetAmount;
        int activePeriodTaskCompletedAmount = GetActivePeriodTaskCompletedAmount(currentActivePeriod.taskList[taskIdx].targetType);
        if (activePeriodTaskCompletedAmount >= targetAmount)
        {
            // For example, task 2 checks bit value 4.
            int num = 1 << taskIdx;
            if ((receiveMask & num) > 0)
            {
                return RewardTaskState.Received;
            }
            return RewardTaskState.CanReceive;
        }
        return RewardTaskState.Unfinish;
    }

    public void ReceiveActivePeriodReward(int taskIdx)
    {
        RewardTaskState activePeriodTaskState = GetActivePeriodTaskState(taskIdx);
        if (activePeriodTaskState == RewardTaskState.CanReceive)
        {
            // Setting the bit before the request makes repeat calls report Received.
            receiveMask |= 1 << taskIdx;
            DoReceiveRequest(id, taskIdx);
        }
    }

    protected abstract RewardTaskPeriod GetCurrentActivePeriod(DateTime dateTime);

    protected abstract void DoReceiveRequest(int periodId, int taskIdx);

    protected abstract bool NeedResetEveryDay();

    public int GetActivePeriodTaskCompletedAmount(string target)
    {
        int value = 0;
        // A target with no recorded amount counts as 0.
        if (!amountDic.TryGetValue(target, out value))
        {
            value = 0;
        }
        return value;
    }

    protected CommonRewardTaskProfile()
    {
        // Created once here; LoadProfile and resets only clear it, never replace it.
        amountDic = new Dictionary<string, int>();
    }
}
