/// <summary>
/// Positions of the daily selection goods by slot number; slot 1 (second) holds the free good.
/// </summary>
public enum goodPosition
{
    first,
    second
}
