using System;

/// <summary>
/// Reward tasks for the recharge total over the whole event period; progress is not
/// cleared daily.
/// </summary>
public class SumRechargeRwdProfile : CommonRewardTaskProfile
{
    protected override RewardTaskPeriod GetCurrentActivePeriod(DateTime dateTime)
    {
        return CfgDataCollection.GetSumRechargeRwdCfgData().GetActivePeriod(dateTime);
    }

    protected override void DoReceiveRequest(int periodId, int taskIdx)
    {
        MonoSingleton<Server>.Inst.HandRequest("ReceiveSumRechargeRwd", periodId, taskIdx);
    }

    protected override bool NeedResetEveryDay()
    {
        return false;
    }
}
