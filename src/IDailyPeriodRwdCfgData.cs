/*
 * Daily period reward config: the period active at a time, one by id, or all.
 */
using System;
using System.Collections.Generic;

public interface IDailyPeriodRwdCfgData : ICfgData
{
    DailyPeriodRwdCfgItem GetActivePeriod(DateTime dateTime);

    DailyPeriodRwdCfgItem GetPeriod(int id);

    List<DailyPeriodRwdCfgItem> GetAllPeriod();
}
