/*
 * Declares a module upgrade chain: the ids unlocked after a given id, and the highest id.
 */
using System.Collections.Generic;

public interface ITKModuleUpgradeCfgData : ICfgData
{
    List<int> GetUnlockIds(int curId);

    int MaxId { get; }
}
