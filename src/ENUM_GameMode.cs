/// <summary>
/// Game modes the AI states test for that no room of this game plays: the value lies outside
/// GameMode, so the PK branch never runs.
/// </summary>
public enum ENUM_GameMode : byte
{
    PK = byte.MaxValue,
}
