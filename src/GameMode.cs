/// <summary>
/// Sent as a byte. The friendly battle picks 1 to 3, the team battles 1V1 to 3V3.
/// </summary>
public enum GameMode : byte
{
    Unknown = 0,
    TeamBattle_1V1 = 1,
    TeamBattle_2V2 = 2,
    TeamBattle_3V3 = 3,
    TeamBattle_5V5,
    Melee,
    Rob_3v3
}
