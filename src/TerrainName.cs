/// <summary>
/// Each name is the scene loaded for it. CK (0) is the garage; the battle terrains follow from 1.
/// </summary>
public enum TerrainName
{
    CK = 0,
    GK = 1,
    SK = 2,
    SM = 3
}
