/// <summary>
/// Active period task states, completed amounts by target string, and reward claims by index.
/// </summary>
public interface ICommonRewardTaskProfile
{
    void LoadProfile(string content);

    RewardTaskState GetActivePeriodTaskState(int taskIdx);

    int GetActivePeriodTaskCompletedAmount(string target);

    void ReceiveActivePeriodReward(int taskIdx);
}
