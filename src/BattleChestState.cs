/// <summary>
/// The server's "st" numbers: 0 an empty slot, 1 a chest still locked, 2 unlocking or unlocked.
/// </summary>
public enum BattleChestState
{
    NotGet = 0,
    Got = 1,
    Locked = Got,
    Timing = 2
}
