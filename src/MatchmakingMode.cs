using ExitGames.Client.Photon;

/// <summary>
/// Config value for "Find Friends" in the App Settings. Is used when (old) FindFriends feature of SDK joins Rooms.
/// </summary>
public enum MatchmakingMode : byte
{
    /// <summary>Fills up rooms (oldest first) to get players into the same room. Default.</summary>
    FillRoom,
    /// <summary>Distributes players across available rooms sequentially but takes filter into account. Without filter, rooms get players evenly distributed.</summary>
    SerialMatching,
    /// <summary>Joins a (fully) random room. Expected properties must match but aside from this, any available room might be selected.</summary>
    RandomMatching,
}
