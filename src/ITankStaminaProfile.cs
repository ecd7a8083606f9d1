/// <summary>
/// Declares per-tank stamina that round-trips through strings. It gives points with the time to the
/// next point through an out parameter, plus recovery time and price, recovering and reducing.
/// </summary>
public interface ITankStaminaProfile
{
    void LoadProfile(string content);

    string RestoreProfile();

    int GetStaminaPoint(int tankId,out float timeToNextPoint);

    bool HasStaminaPoint(int tankId);

    float TimeToRecorver(int tankId);

    Cost CalcRecorverPrice(float seconds);

    void RecoverStamina(int tankId);

    int GetTotalStaminaRecoverNeedTime(int tankId);

    void ReduceStamina(int tankId);
}
