/*
 * Returns the festival overview item active at the given time.
 */
using System;

public interface IFestivalOverviewCfgData : ICfgData
{
    FestivalOverviewCfgItem GetActiveFestival(DateTime dateTime);
}
