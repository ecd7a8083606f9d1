/// <summary>
/// Prop effect kinds numbered 1 to 6 in order, starting at TankMoveSpeed, so zero matches none.
/// </summary>
public enum PropEffect
{
    TankMoveSpeed = 1,
    TankRotateSpeed,
    TurretRotateSpeed,
    ShootAccuracy,
    ReloadSpeed,
    RepairArmor
}
