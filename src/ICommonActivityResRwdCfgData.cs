/*
 * Returns the RewardTaskPeriod active at the given time, like the fight variant.
 */
using System;

public interface ICommonActivityResRwdCfgData : ICfgData
{
    RewardTaskPeriod GetActivePeriod(DateTime dateTime);
}
