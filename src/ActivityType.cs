/// <summary>
/// Values 0 to 15 in order; ActivityManager builds one entry for each of them.
/// </summary>
public enum ActivityType
{
    Overview,
    DailyFight,
    SumFight,
    FestivalLogin,
    BigFight,
    RegisterReward,
    SignReward,
    DailyCharge,
    SumCharge,
    DailyConsume,
    SumConsume,
    DailyPeriod,
    FestivalExchange,
    GiftCode,
    DailyShare,
    FestivalShare
}
