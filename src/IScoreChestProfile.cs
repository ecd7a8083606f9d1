/// <summary>
/// Declares a score chest: current and target score, whether it can be received, claiming it, and
/// the chest id.
/// </summary>
public interface IScoreChestProfile
{
    void LoadProfile(string content);

    int CurrentScore { get; }

    int TargetScore { get; }

    bool CanReceive { get; }

    void ReceiveScoreChest();

    int ChestId { get; }
}
