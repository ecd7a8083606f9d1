/// <summary>
/// Active festival login day with wait time, and claiming by day index.
/// </summary>
public interface IFestivalLoginRwdProfile
{
    void LoadProfile(string content);

    int GetActiveRewardDayIdx(out double timeToWait);

    void ReceiveFestivalLoginRwd(int dayIdx);
}
