/// <summary>
/// Login reward scheme, active day with wait time, claiming, a received-today check and refresh
/// when stale.
/// </summary>
public interface IDailyLoginRwdProfile
{
    void LoadProfile(string content);

    int RewardScheme { get; }

    int GetActiveRewardDayIdx(out double timeToWait);

    void ReceiveDailyLoginRwd(int idx);

    void TryRequestRefreshIfStale();

    bool HasReceivedToday();
}
