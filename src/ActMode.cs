/// <summary>
/// None (0) is a battle outside any event. Config keys name the modes; rooms carry the number.
/// </summary>
public enum ActMode
{
    None = 0,
    Classic3v3,
    Final3v3,
    Bounty,
    Melee,
    EctypeMode,
    CMD
}
