/*
 * Byte-sized event audience with fixed values: others 0, all 1, master client 2.
 */
using ExitGames.Client.Photon;

public enum ReceiverGroup : byte
{
    Others         = 0,
    All            = 1,
    MasterClient   = 2
}
