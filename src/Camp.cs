/// <summary>
/// A byte in the tank game data. 0 is no camp (no team, never a teammate); Null is the same value.
/// </summary>
public enum Camp : byte
{
    NoCamp = 0,
    Null = NoCamp,
    Blue = 1,
    Red = 2
}
