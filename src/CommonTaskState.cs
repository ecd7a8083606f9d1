/// <summary>
/// Implicit values 0 to 3, the same numbers as the mission item's state ids.
/// </summary>
public enum CommonTaskState
{
    None,
    Timing,
    ToBeDone,
    WaitReceive
}
