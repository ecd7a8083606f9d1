/// <summary>
/// Game modes the AI states test for that no room of this game plays: the value lies outside
/// GameMode, so the boss-battle branch never runs.
/// </summary>
public enum EnumGameMode : byte
{
    BOSS_BATTLE = byte.MaxValue,
}
