/// <summary>
/// A plane through the origin spanned by two axes.
/// </summary>
public enum CoordinatePlane
{
    XOY,
    XOZ,
    YOZ
}
