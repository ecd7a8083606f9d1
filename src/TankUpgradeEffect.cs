/// <summary>
/// What a tank level raises.
/// </summary>
public enum TankUpgradeEffect
{
    Armor = 1,
    Damage,
    ROF
}
