/// <summary>
/// Selects moving by anchor or by position, numbered from 1 so zero matches neither.
/// </summary>
public enum PosMoveMode
{
    Anchor = 1,
    Position = 2
}
