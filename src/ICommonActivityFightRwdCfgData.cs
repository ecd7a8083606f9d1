/*
 * Returns the fight reward task period active at the given time.
 */
using System;

public interface ICommonActivityFightRwdCfgData : ICfgData
{
    RewardTaskPeriod GetActivePeriod(DateTime dateTime);
}
