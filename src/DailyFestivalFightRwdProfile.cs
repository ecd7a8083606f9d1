/*
 * Same pattern for daily festival fight rewards, with its own config, its own claim request name
 * and a daily reset.
 */
using System;

public class DailyFestivalFightRwdProfile : CommonRewardTaskProfile
{
	protected override RewardTaskPeriod GetCurrentActivePeriod(DateTime dateTime)
	{
		return CfgDataCollection.GetDailyFestivalFightRwdCfgData().GetActivePeriod(dateTime);
	}

	protected override void DoReceiveRequest(int periodId, int taskIdx)
	{
		MonoSingleton<Server>.Inst.HandRequest("ReceiveDailyFFRwd", periodId, taskIdx);
	}

	protected override bool NeedResetEveryDay()
	{
		return true;
	}
}
