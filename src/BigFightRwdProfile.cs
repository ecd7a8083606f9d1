/*
 * Specializes the shared reward-task profile for big-fight rewards: periods come from the
 * big-fight config, claims go to the server as "ReceiveBigFightRwd", and it reports no daily
 * reset.
 */
using System;

public class BigFightRwdProfile : CommonRewardTaskProfile
{
    protected override RewardTaskPeriod GetCurrentActivePeriod(DateTime dateTime)
    {
        return CfgDataCollection.GetBigFightRwdCfgData(true).GetActivePeriod(dateTime);
    }

    protected override void DoReceiveRequest(int periodId, int taskIdx)
    {
        MonoSingleton<Server>.Inst.HandRequest("ReceiveBigFightRwd", new object[] { periodId, taskIdx });
    }

    protected override bool NeedResetEveryDay()
    {
        return false;
    }
}
