/// <summary>
/// LT is 1, the type an unknown tank falls back to.
/// </summary>
public enum TankType
{
    LT = 1,
    MT,
    HT,
    TD
}
