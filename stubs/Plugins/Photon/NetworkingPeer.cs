// Stands in for PUN classic's NetworkingPeer and EnterRoomParams: the addresses in use and the last room entered.
using ExitGames.Client.Photon;

public class NetworkingPeer : PhotonPeer
{
    public string MasterServerAddress { get; internal set; }

    public EnterRoomParams enterRoomParamsCache = new EnterRoomParams();
}

public class EnterRoomParams
{
    public string RoomName;

    public bool RejoinOnly;
}
