/*
 * Reward-task profile for daily consumption rewards: its periods come from its own config, claims
 * use its own server request, and it resets every day.
 */
using System;

public class DailyConsumeRwdProfile : CommonRewardTaskProfile
{
	protected override RewardTaskPeriod GetCurrentActivePeriod(DateTime dateTime)
	{
		return CfgDataCollection.GetDailyConsumeRwdCfgData().GetActivePeriod(dateTime);
	}

	protected override void DoReceiveRequest(int periodId, int taskIdx)
	{
		MonoSingleton<Server>.Inst.HandRequest("ReceiveDailyConsumeRwd", periodId, taskIdx);
	}

	protected override bool NeedResetEveryDay()
	{
		return true;
	}
}
