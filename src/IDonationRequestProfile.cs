/// <summary>
/// Request cooling time, and whether requesting is allowed, with an out reason code.
/// </summary>
public interface IDonationRequestProfile
{
    void LoadProfile(string content);

    long RequestCoolingTime { get; }

    bool CanRequest(out int reason);
}
