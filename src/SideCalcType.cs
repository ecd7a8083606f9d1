/// <summary>
/// Unknown is 6, after the six directions. Up, Down, Front and Back are other names for Top,
/// Bottom, Forward and Backward.
/// </summary>
public enum SideCalcType
{
    Top,
    Bottom,
    Left,
    Right,
    Forward,
    Backward,
    Unknown,
    Up = Top,
    Down = Bottom,
    Front = Forward,
    Back = Backward
}
