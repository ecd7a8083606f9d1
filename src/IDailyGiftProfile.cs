/// <summary>
/// Daily gift progress: max and current target ids, a stale flag, per-gift state with timing or
/// brief, claiming, a claimable check and a refresh request.
/// </summary>
public interface IDailyGiftProfile
{
    void LoadProfile(string content);

    int MaxGiftId { get; }

    int CurTargetGiftId { get; }

    bool IsStale { get; }

    bool IsInGiftDay();

    DailyGift GetDailyGift(int giftId);

    DailyGiftState GetDailyGiftState(int giftId, out double timing);

    DailyGiftState GetDailyGiftStateBrief(int giftId);

    void ReceiveDailyGift(int giftId);

    bool AnyGiftCanReceive();

    void RequestRefreshDailyGift();
}
