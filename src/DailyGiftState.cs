/// <summary>
/// Daily gift progress states; Idle is the zero default.
/// </summary>
public enum DailyGiftState
{
    Idle,
    Waiting,
    WaitReceive,
    Received
}
