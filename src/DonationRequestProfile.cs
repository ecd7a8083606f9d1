/*
 * Holds the player's current donation request, loaded from a JSON profile, and decides whether a
 * new request may be made. Two timers, both taken from the misc config and compared with
 * ServerTimestamp, gate requests: a limit after joining the team and a cooldown after the last
 * request. RequestCoolingTime reports the longer of the two remaining waits.
 */
using System;
using System.Collections.Generic;

public class DonationRequestProfile:IDonationRequestProfile
{
    public long RequestTime { get; private set; }
    public int  TankId { get; private set; }
    public int  ReceiveNum { get; private set; }
    public int  LimitNum { get; private set; }
    public int  TeamId { get; private set; }
    
    public void LoadProfile(string content)
    {
        // There is no try/catch, so a parse exception reaches the caller; a non-object payload
        // leaves the previous values.
        var dic = MiniJSON.Json.Deserialize(content) as Dictionary<string, object>;
        if (dic != null)
        {
            RequestTime = DataUtil.TryGetLong(dic, "rt");
            TankId = DataUtil.TryGetInt(dic, "tid");
            ReceiveNum = DataUtil.TryGetInt(dic, "rn");
            LimitNum = DataUtil.TryGetInt(dic, "lt");
            TeamId = DataUtil.TryGetInt(dic, "tmid");
        }

    }

    /// <summary>
    /// reason is 0 when allowed, 1 for the new-team limit and 2 for the cooldown. The team limit is
    /// checked first.
    /// </summary>
    public bool CanRequest(out int reason)
    {
        reason = 0;
        
        // 协作功能开始限制时间
        if (MonoSingleton<TimeManager>.Inst.ServerTimestamp < ProfileMgr.TeamProfile.JoinTeamTime + CfgDataCollection.GetMiscCfgData().NewTeamRequestLimit)
        {
            reason = 1;
            return false;
        }
        
        // 请求冷却中
        if (MonoSingleton<TimeManager>.Inst.ServerTimestamp < RequestTime + CfgDataCollection.GetMiscCfgData().DonationRequestDuration)
        {
            reason = 2;
            return false;
        }

        return true;
    }

    public long RequestCoolingTime
    {
        get
        {
            // Example: RequestTime 1000, duration 600, team limit ending at 1200, now 1100 gives
            // max(500, 100) = 500.
            var v = Math.Max(RequestTime + CfgDataCollection.GetMiscCfgData().DonationRequestDuration - (long)MonoSingleton<TimeManager>.Inst.ServerTimestamp, ProfileMgr.TeamProfile.JoinTeamTime + CfgDataCollection.GetMiscCfgData().NewTeamRequestLimit - (long)MonoSingleton<TimeManager>.Inst.ServerTimestamp);
            if (v < 0)
            {
                v = 0;
            }

            return v;
        }
    }

    public bool IsValid()
    {
        // Valid only while the received count is below the limit.
        return ReceiveNum < LimitNum;
    }
}
