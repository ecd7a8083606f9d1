/// <summary>
/// Declares a stored copy of gold, metal, diamond and per-tank blueprint counts, refreshed when
/// TakeSnapshot is called.
/// </summary>
public interface ISnapshotProfile
{
    int Gold { get; }

    int Metal { get; }

    int Diamond { get; }

    void TakeSnapshot();

    int GetBlueprint(int tankId);
}
