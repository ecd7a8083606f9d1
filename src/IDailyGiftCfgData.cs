/*
 * Daily gift time periods plus an integer Interval setting.
 */
using System.Collections.Generic;

public interface IDailyGiftCfgData : ICfgData
{
    List<TimePeriod> GetAllPeriod();

    int Interval { get; }
}
