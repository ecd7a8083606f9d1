/// <summary>
/// What a subassembly level raises.
/// </summary>
public enum TankSubassemblyEffect
{
    Armor = 1,
    ArtilleryDamage,
    ROF,
    SpeedAddRatio,
    TankRotateSpeed,
    TurretRotateSpeed
}
