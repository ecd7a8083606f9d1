/*
 * Specialises CommonRewardTaskProfile for daily recharge rewards by supplying the active period
 * from its config, the claim request and a daily reset.
 */
using System;

public class DailyRechargeRwdProfile: CommonRewardTaskProfile
{
   protected override RewardTaskPeriod GetCurrentActivePeriod(DateTime dateTime)
   {
       return CfgDataCollection.GetDailyRechargeRwdCfgData().GetActivePeriod(dateTime);
   }

   protected override void DoReceiveRequest(int periodId, int taskIdx)
   {
       MonoSingleton<Server>.Inst.HandRequest("ReceiveDailyRechargeRwd", new object[]{periodId, taskIdx});
   }

   protected override bool NeedResetEveryDay()
   {
       return true;
   }
}
