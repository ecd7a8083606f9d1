/// <summary>
/// Which wheels are driven: all, front or rear; AWD is the zero default.
/// </summary>
public enum DriveType
{
    AWD,
    Front,
    Rear
}
