// Stands in for PUN classic's RoomOptions: the settings a created room keeps.
using ExitGames.Client.Photon;

public class RoomOptions
{
    public byte MaxPlayers;

    public int PlayerTtl;

    public int EmptyRoomTtl;

    public Hashtable CustomRoomProperties;

    public string[] CustomRoomPropertiesForLobby = new string[0];

    public string[] Plugins;
}
