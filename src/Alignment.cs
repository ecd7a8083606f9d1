/// <summary>
/// Three horizontal alignment choices; Left is the zero default.
/// </summary>
public enum Alignment
{
    Left,
    Center,
    Right
}
