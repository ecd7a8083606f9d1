/*
 * Act mode config: ticket, periods, reward stages and rewards by victory count;
 * CalcActModePeriodStatus maps a DateTime to a period id and a time value through out parameters.
 */
using System;
using System.Collections.Generic;

public interface IActModeCfgData : ICfgData
{
    ActModeTicketItem GetActModeTicketItem(ActMode actMode);

    void CalcActModePeriodStatus(DateTime dateTime, ActMode actMode, out int periodId, out double timeTo);

    ActModePeriodItem GetPeriod(ActMode actMode, int periodId);

    List<int> GetRewardStageList(ActMode actMode);

    RewardContentItem GetStageRewardDetail(ActMode actMode, int stage);

    List<RewardContentItem> GetReward(ActMode actMode, int victoryCnt);
}
