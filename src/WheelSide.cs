/// <summary>
/// Distinguishes two sides, Left and Right, as separate enum values.
/// </summary>
public enum WheelSide
{
    Left,
    Right
}
