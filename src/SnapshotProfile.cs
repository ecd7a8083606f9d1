using System.Collections.Generic;

/// <summary>
/// The wallet and blueprints as they were just before the last server reply changed them, so
/// reward pages can count up from the old amounts.
/// </summary>
public class SnapshotProfile : ISnapshotProfile
{
    private readonly Dictionary<int, int> _blueprints = new Dictionary<int, int>();

    public int Gold { get; private set; }

    public int Metal { get; private set; }

    public int Diamond { get; private set; }

    public void TakeSnapshot()
    {
        Gold = ProfileMgr.PlayerWallet.Gold;
        Metal = ProfileMgr.PlayerWallet.Metal;
        Diamond = ProfileMgr.PlayerWallet.Diamond;
        _blueprints.Clear();
        ProfileMgr.BlueprintProfile.BackupBlueprint(_blueprints);
    }

    public int GetBlueprint(int tankId)
    {
        int amount;
        _blueprints.TryGetValue(tankId, out amount);
        return amount;
    }
}
