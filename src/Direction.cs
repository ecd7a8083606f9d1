using System;

/// <summary>
/// Sides as flags, in the order Left, Top, Right, Bottom that bubble placement walks.
/// </summary>
[Flags]
public enum Direction
{
    Left = 1,
    Top = 2,
    Right = 4,
    Bottom = 8,
    Horizontal = Left | Right,
    Auto = Left | Top | Right | Bottom
}
