/// <summary>
/// Currencies, parsed from config and server data by name (JB gold, ZS diamonds, LJ parts).
/// </summary>
public enum CostType
{
    none,
    JB,
    ZS,
    LJ
}
