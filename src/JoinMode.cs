/// <summary>
/// Options to join (enter/součast) a room, within the lifecycle of a session / client instance.
/// </summary>
public enum JoinMode : byte
{
    /// <summary>Default behaviour: a player will join (non persisent).</summary>
    Default,
    /// <summary>This player will create the room (if it does not exist yet) and it will enter (join) if it exists already. This is persistent.</summary>
    CreateIfNotExists,
    /// <summary>Used to support "Rejoin" while the player is not already in a room in this session. This player will join a room if the reconnecting player/client matches a souspended actor by either its playerID (server assigned) or userId (server adjusted) and expects this player to be in the room already.</summary>
    JoinOrRejoin,
    /// <summary>Ignoring any prior room/game-session and using the incoming JoinRoom data to find this player in the game, the server expects this player to be in the room. This is only for override cases where JoinOrRejoin does not work.</summary>
    RejoinOnly
}
