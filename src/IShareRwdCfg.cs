/*
 * Declares share-reward periods: the one active at a given time, one period by id, or all periods.
 */
using System;
using System.Collections.Generic;

public interface IShareRwdCfg : ICfgData
{
    RewardSharePeriod GetActivePeriod(DateTime dateTime);

    RewardSharePeriod GetPeriod(int periodId);

    List<RewardSharePeriod> GetAllPeriod();
}
