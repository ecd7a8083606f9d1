/*
 * Blueprint counts per tank id; SubBlueprint reports success, BackupBlueprint writes into a given
 * dictionary.
 */
using System.Collections.Generic;

public interface IBlueprintProfile
{
    void LoadProfile(string content);

    int GetOwnBlueprint(int tankId);

    bool SubBlueprint(int tankId, int subAmount);

    void BackupBlueprint(Dictionary<int, int> backupToDic);
}
