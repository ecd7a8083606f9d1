/// <summary>
/// Letter times 1000 plus digit times 100, so a module plus a level below 100 is a table key.
/// </summary>
public enum TankModuleType
{
    A1 = 1100,
    A2 = 1200,
    A3 = 1300,
    A4 = 1400,
    A5 = 1500,
    B1 = 2100,
    B2 = 2200,
    B3 = 2300,
    B4 = 2400,
    C1 = 3100,
    C2 = 3200,
    C3 = 3300,
    C4 = 3400,
    C5 = 3500,
    C6 = 3600,
    C7 = 3700,
    D1 = 4100,
    D2 = 4200,
    D3 = 4300,
    D4 = 4400,
    D5 = 4500,
    E1 = 5100,
    E2 = 5200,
    E3 = 5300,
    E4 = 5400,
    E5 = 5500
}
