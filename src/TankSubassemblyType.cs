/// <summary>
/// Steps of 100, so a subassembly plus a level or a tech position is a table key.
/// </summary>
public enum TankSubassemblyType
{
    Weapon = 100,
    Turret = 200,
    CarBody = 300,
    Engine = 400,
    Track = 500
}
