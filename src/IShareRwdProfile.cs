/// <summary>
/// Declares share-reward progress: the active period's task state, claiming its reward, and today's
/// and total share counts.
/// </summary>
public interface IShareRwdProfile
{
    void LoadProfile(string content);

    RewardTaskState GetActivePeriodTaskState();

    void ReceiveActivePeriodReward();

    int GetTodaySharedCount();

    int GetTotalSharedCount();
}
