/*
 * Returns the gift code exchange period active at the given time.
 */
using System;

public interface IGiftCodeExchangeCfgData : ICfgData
{
    GiftCodeExchangePeriod GetActivePeriod(DateTime dateTime);
}
