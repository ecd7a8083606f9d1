/*
 * Festival exchange period active at a time, or one by id.
 */
using System;

public interface IFestivalExchangeCfgData : ICfgData
{
    FestivalExchangePeriod GetActivePeriod(DateTime dateTime);

    FestivalExchangePeriod GetPeriod(int id);
}
