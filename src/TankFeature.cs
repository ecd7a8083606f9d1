/// <summary>
/// Four tank traits numbered 0 to 3 in order: Attack, Defence, Agile and Stiffly.
/// </summary>
public enum TankFeature
{
    Attack,
    Defence,
    Agile,
    Stiffly,
}
