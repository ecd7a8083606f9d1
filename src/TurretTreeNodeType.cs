/// <summary>
/// Kinds of node in a turret tree: Turret, Barrel and Armor, values 0 to 2.
/// </summary>
public enum TurretTreeNodeType
{
    Turret,
    Barrel,
    Armor
}
