/// <summary>
/// Reward task progress in order: unfinished, receivable, then received, numbered 0 to 2.
/// </summary>
public enum RewardTaskState
{
    Unfinish,
    CanReceive,
    Received
}
