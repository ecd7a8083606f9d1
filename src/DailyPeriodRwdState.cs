/// <summary>
/// Implicit values 0 to 3; the period item shows the number as its state id.
/// </summary>
public enum DailyPeriodRwdState
{
    TimeNotArrived,
    CanReceive,
    Received,
    Expire
}
