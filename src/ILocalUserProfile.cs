/// <summary>
/// Local user data over a key-wrapped prefs store: active tank, day strings, a record string, Save
/// and import.
/// </summary>
public interface ILocalUserProfile
{
    PlayerPrefsWithKeyWrapper Prefs { get; }

    int ActiveTank { get; set; }

    string Day { get; set; }

    string EventDay { get; set; }

    string VungleShowRecord { get; set; }

    void Save();

    void ImportLocalUserData();
}
