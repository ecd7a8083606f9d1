// Stands in for PUN classic's PhotonHandler: the hidden object whose Update runs the rooms' plug-ins and dispatches PhotonNetwork's queued callbacks and events, one batch a frame.
public sealed class PhotonHandler : UnityEngine.MonoBehaviour
{
    private void Update()
    {
        PhotonNetwork.UpdateRoomPlugins();
        PhotonNetwork.DispatchQueued();
    }
}
