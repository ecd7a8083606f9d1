using System;

/// <summary>
/// Reward tasks for the festival-battle total over the whole event period; progress is not
/// cleared daily.
/// </summary>
public class SumFestivalFightRwdProfile : CommonRewardTaskProfile
{
    protected override RewardTaskPeriod GetCurrentActivePeriod(DateTime dateTime)
    {
        return CfgDataCollection.GetSumFestivalFightRwdCfgData().GetActivePeriod(dateTime);
    }

    protected override void DoReceiveRequest(int periodId, int taskIdx)
    {
        MonoSingleton<Server>.Inst.HandRequest("ReceiveSumFFRwd", periodId, taskIdx);
    }

    protected override bool NeedResetEveryDay()
    {
        return false;
    }
}
