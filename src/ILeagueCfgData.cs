/// <summary>
/// League levels from medal counts: max level, minimum medals, named integer properties by medal or
/// level, and display level and icon.
/// </summary>
public interface ILeagueCfgData : ICfgData
{
    int MaxLevel { get; }

    int GetMinMedal(int level);

    int GetLevel(int medal);

    int GetProperty(int medal, string propertyName);

    int GetPropertyByLevel(int level, string propertyName);

    void GetShowLevelAndLevelIcon(int medal, out int showLevel, out int levelIcon);
}
