/// <summary>
/// Holds fixed error message strings for a camp that is not set and a full room.
/// </summary>
static public class TankErrorMessages
{
    public const string CampNotSet = "Camp Not Set";
    public const string RoomFull = "Room Is Full";
}
