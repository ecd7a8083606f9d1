using System;

/// <summary>
/// Reward tasks for the spending total over the whole event period; progress is not
/// cleared daily.
/// </summary>
public class SumConsumeRwdProfile : CommonRewardTaskProfile
{
    protected override RewardTaskPeriod GetCurrentActivePeriod(DateTime dateTime)
    {
        return CfgDataCollection.GetSumConsumeRwdCfgData().GetActivePeriod(dateTime);
    }

    protected override void DoReceiveRequest(int periodId, int taskIdx)
    {
        MonoSingleton<Server>.Inst.HandRequest("ReceiveSumConsumeRwd", periodId, taskIdx);
    }

    protected override bool NeedResetEveryDay()
    {
        return false;
    }
}
