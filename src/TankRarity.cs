/// <summary>
/// Steps of 1000, so a rarity plus a level is a table key.
/// </summary>
public enum TankRarity
{
    None = 0,
    Orid = 1000,
    Rare = 2000,
    Epic = 3000,
    Legend = 4000
}
