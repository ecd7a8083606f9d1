/// <summary>
/// Declares a tank medal counter: load from an int, read, add, and the highest league ever reached.
/// </summary>
public interface ITankMedalProfile
{
    void LoadProfile(int medal);

    int GetMedal();

    void AddMedal(int addMedal);

    int GetMaxLeagueEver();
}
