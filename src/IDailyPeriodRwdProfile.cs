/// <summary>
/// Per-period reward state and claiming, loaded from content.
/// </summary>
public interface IDailyPeriodRwdProfile
{
    void LoadProfile(string content);

    DailyPeriodRwdState GetPeriodState(int periodId);

    void ReceiveDailyPeriodRwd(int periodId);
}
