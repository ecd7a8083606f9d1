/*
 * Returns the festival login item active at the given time.
 */
using System;

public interface IFestivalLoginRwdCfgData : ICfgData
{
    FestivalLoginCfgItem GetActiveFestival(DateTime dateTime);
}
