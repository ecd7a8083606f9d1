/// <summary>
/// Donation count, cooling time, a CanDonation check with an out reason code, and Donation
/// reporting success.
/// </summary>
public interface IDonationProfile
{
    void LoadProfile(string content);

    int DonationNum { get; }

    long DonationCoolingTime { get; }

    bool CanDonation(int donorId, long requestTime, int tankId, out int reason);

    bool Donation(int tankId, int userId, long requestTime);
}
