/// <summary>
/// UserLevel is another name for level, the unlock at a player level.
/// </summary>
public enum TankUnlockType
{
    level,
    league,
    UserLevel = level
}
