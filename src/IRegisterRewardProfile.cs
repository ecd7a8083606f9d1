/// <summary>
/// Declares sign-up reward progress: the next claimable day with its wait time returned through an
/// out parameter, claiming, received day and registration time.
/// </summary>
public interface IRegisterRewardProfile
{
    void LoadProfile(string content);

    int GetNextRewardDayIdx(out double timeToWait);

    int ReceivedDay { get; }

    void ReceiveRegisterReward(int dayIdx);

    double GetRegisterTime();

    bool IsOpenDailyLoginReward { get; }

    bool HasReceivedToday();
}
