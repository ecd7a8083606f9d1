/// <summary>
/// Exchange counts per voucher id: reading, exchanging and adding a time.
/// </summary>
public interface IFestivalExchangeProfile
{
    void LoadProfile(string content);

    int GetExchangeTimes(int voucherId);

    void FestivalExchange(int voucherId);

    void AddExchangeTime(int voucherId);
}
