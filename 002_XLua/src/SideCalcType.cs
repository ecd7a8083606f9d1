/// <summary>
/// Unknown is last, at value 6, after the six directions.
/// </summary>
public enum SideCalcType
{
    Top,
    Bottom,
    Left,
    Right,
    Forward,
    Backward,
    Unknown
}
