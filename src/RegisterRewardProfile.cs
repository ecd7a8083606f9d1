/*
 * Tracks registration-reward progress: the registration time and last claim time as Unix seconds,
 * plus the number of days claimed. GetNextRewardDayIdx decides the next claimable day from the
 * configured reward days and the appearance window. HasReceivedToday and IsOpenDailyLoginReward
 * build on that same state. Times are converted from TimeManager.UNIX_START plus
 * UserProfile.Inst.Zoom seconds before calendar dates are compared.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;
using XLua;

[Hotfix]
public class RegisterRewardProfile : IRegisterRewardProfile
{
    private double registerTime;

    private double lastReceiveTime;

    public RegisterRewardProfile()
    {
    }

    public int ReceivedDay { get; private set; }

    public void LoadProfile(string content)
    {
        try
        {
            Dictionary<string, object> jsonObj = Json.Deserialize(content) as Dictionary<string, object>;
            if (jsonObj != null)
            {
                // Missing keys default to 0, and any exception is swallowed, leaving the earlier
                // values.
                registerTime = DataUtil.TryGetDouble(jsonObj, "reg", 0);
                lastReceiveTime = DataUtil.TryGetDouble(jsonObj, "rcv", 0);
                ReceivedDay = DataUtil.TryGetInt(jsonObj, "day", 0);
            }
        }
        catch (Exception)
        {

        }
    }

    public int GetNextRewardDayIdx(out double timeToWait)
    {
        timeToWait = 0;
        var config = CfgDataCollection.GetRegisterRewardCfgData();
        int totalDay = config.RewardDays;
        int maxAppearDays = config.MaxAppearDays;
        // Returns -1 once every reward day is claimed and -2 when today is past the date
        // maxAppearDays after registration. Otherwise it returns ReceivedDay + 1, with timeToWait
        // set to 0 if the last claim fell on an earlier calendar day and to the seconds until
        // tomorrow if not. Example: RewardDays 7, ReceivedDay 3 and a claim yesterday give 4 with
        // no wait.
        if (ReceivedDay >= totalDay)
        {
            return -1;
        }
        var nowTime = MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime;
        DateTime regTime = TimeManager.UNIX_START.AddSeconds(registerTime + UserProfile.Inst.Zoom);
        DateTime expiredTime = regTime.AddDays(maxAppearDays);
        if (nowTime.Date > expiredTime.Date)
        {
            return -2;
        }
        DateTime lastReceiveTimeDate = TimeManager.UNIX_START.AddSeconds(lastReceiveTime + UserProfile.Inst.Zoom);
        if (lastReceiveTimeDate.Date < nowTime.Date)
        {
            timeToWait = 0;
        }
        else
        {
            timeToWait = MonoSingleton<TimeManager>.Inst.SecondsToTomorrow;
        }
        return ReceivedDay + 1;
    }

    public void ReceiveRegisterReward(int dayIdx)
    {
        ReceivedDay = dayIdx;
        // The claim time is recorded locally before the server request is sent.
        lastReceiveTime = MonoSingleton<TimeManager>.Inst.ServerTimestamp;
        MonoSingleton<Server>.Inst.HandRequest("ReceiveRegisterReward", new object[] { dayIdx });
    }

    public double GetRegisterTime()
    {
        return registerTime;
    }

    public bool HasReceivedToday()
    {
        double timeToWait;
        int day = GetNextRewardDayIdx(out timeToWait);
        // Negative results (everything claimed or the window expired) count as received, so
        // callers see nothing left to claim.
        if(day < 0 || timeToWait > 0)
        {
            return true;
        }
        return false;
    }

    // 判断是在一周每日登录领奖的时间范围内
    public bool IsOpenDailyLoginReward
    {
        get
        {
            var config = CfgDataCollection.GetRegisterRewardCfgData();
            DateTime realRegisterTime;
            // 完成一周之后
            int totalDay = config.RewardDays;
            double deadLineTime;

            // 604800 seconds is seven days. The deadline is one week after the final claim once
            // all days are taken, or else one week after the appearance window ends. Example: with
            // maxAppearDays 10 it is registerTime + 864000 + 604800.
            if (ReceivedDay >= totalDay)
            {
                deadLineTime = lastReceiveTime + 604800;
            }
            else
            {
                //失效时间
                int maxAppearDays = config.MaxAppearDays;
                deadLineTime = registerTime + maxAppearDays * 24 * 60 * 60 + 604800;
            }

            var nowTime = MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime;
            realRegisterTime = TimeManager.UNIX_START.AddSeconds(deadLineTime + UserProfile.Inst.Zoom);

            DateTime nowWeekFirstTime = TimeManager.GetWeekFirstDay(nowTime);
            DateTime deadLineWeekFirstTime = TimeManager.GetWeekFirstDay(realRegisterTime);

            // True from the week containing the deadline onward, comparing the first days of the
            // two weeks.
            if (nowWeekFirstTime >= deadLineWeekFirstTime)
            {
                return true;
            }
            return false;
        }
    }
}
