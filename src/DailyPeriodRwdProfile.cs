/*
 * Tracks claims of time-of-day reward windows within one day, using a bitmask in which bit n marks
 * period n as received. GetPeriodState clears the mask when the last claim was on a different day,
 * then classifies the period by the seconds since local midnight against the configured start
 * offset and duration. ReceiveDailyPeriodRwd sets the bit and the timestamp locally and then sends
 * the server request.
 */
using System;
using System.Collections.Generic;

public class DailyPeriodRwdProfile:IDailyPeriodRwdProfile
{
    private double lastReceiveTime;
    private int    receiveMask;

    public void LoadProfile(string content)
    {
        lastReceiveTime = 0;
        receiveMask = 0;
        
        try
        {
            var dic = MiniJSON.Json.Deserialize(content) as Dictionary<string, object>;
            if (dic != null)
            {
                lastReceiveTime = DataUtil.TryGetDouble(dic, "tm");
                receiveMask = DataUtil.TryGetInt(dic, "rcv");
            }
        }
        catch (Exception exp)
        {
           
        }
    }
    
    /// <summary>
    /// Unknown period ids report TimeNotArrived. This read also mutates state, because it clears
    /// the mask on a new day.
    /// </summary>
    public DailyPeriodRwdState GetPeriodState(int periodId)
    {
        var now = MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime;
        var cfg = CfgDataCollection.GetDailyPeriodRwdCfgData().GetPeriod(periodId);
        if (cfg == null) return DailyPeriodRwdState.TimeNotArrived;
        
        var lastReceiveDateTime = TimeManager.UNIX_START.AddSeconds(lastReceiveTime + UserProfile.Inst.Zoom);
        
        if (!TimeManager.IsSameDay(lastReceiveDateTime, now))
        {
            //重置
            receiveMask = 0;
            lastReceiveTime = 0;
        }
        
        // Seconds since midnight, e.g. 13:05:30 gives 46800 + 300 + 30 = 47130.
        var sec = now.Hour * 60 * 60 + now.Minute * 60 + now.Second;

        if (sec < cfg.startOffset)
        {
            return DailyPeriodRwdState.TimeNotArrived;
        }

        // The bit comes from cfg.id, so the periodId passed to ReceiveDailyPeriodRwd must equal
        // the config id for the state to read back as Received. Example: id 2 gives mask 4.
        var periodIdMask = 1 << cfg.id;
        bool isReceived = false;
        
        if ((receiveMask & periodIdMask) > 0)
        {
            isReceived = true;
        }

        // The comparison is strict, so with startOffset 43200 and sustain 3600, sec 46800 is still
        // CanReceive and 46801 is Expire.
        if (sec > (cfg.startOffset + cfg.sustain))
        {
            return isReceived ? DailyPeriodRwdState.Received : DailyPeriodRwdState.Expire;
        }
        
        return isReceived ? DailyPeriodRwdState.Received : DailyPeriodRwdState.CanReceive;
    }

    public void ReceiveDailyPeriodRwd(int periodId)
    {
        lastReceiveTime = MonoSingleton<TimeManager>.Inst.ServerTimestamp;
        receiveMask = receiveMask | (1 << periodId);
        
        MonoSingleton<Server>.Inst.HandRequest("ReceiveDailyPeriodRwd", new object[]{periodId});
    }
}
