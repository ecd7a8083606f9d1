/*
 * Lists the four ways a client enters a room: create, join, join random, or join-or-create;
 * visible only inside its assembly.
 */
using ExitGames.Client.Photon;

internal enum JoinType
{
    CreateRoom,
    JoinRoom,
    JoinRandomRoom,
    JoinOrCreateRoom
}
