/// <summary>
/// Common base of the config interfaces; LoadConfig is its one member.
/// </summary>
public interface ICfgData
{
    void LoadConfig();
}
