/*
 * Returns the weekly reward list for a scheme index.
 */
using System.Collections.Generic;

public interface IDailyLoginRwdCfgData : ICfgData
{
    List<string> GetWeeklyRewardScheme(int schemeIdx);
}
