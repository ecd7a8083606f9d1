// Stands in for PUN classic's Photon.PunBehaviour: a MonoBehaviour with the PUN callbacks the game overrides.
namespace Photon
{
    /// <summary>
    /// Derives from UnityEngine.MonoBehaviour, not from Photon.MonoBehaviour as PUN's class does,
    /// so it has no photonView.
    /// </summary>
    public class PunBehaviour : UnityEngine.MonoBehaviour
    {
        public virtual void OnLeftRoom() { }

        public virtual void OnMasterClientSwitched(PhotonPlayer newMasterClient) { }

        public virtual void OnPhotonCreateRoomFailed(object[] codeAndMsg) { }

        public virtual void OnPhotonJoinRoomFailed(object[] codeAndMsg) { }

        public virtual void OnJoinedLobby() { }

        public virtual void OnFailedToConnectToPhoton(DisconnectCause cause) { }

        public virtual void OnDisconnectedFromPhoton() { }

        public virtual void OnJoinedRoom() { }

        public virtual void OnPhotonPlayerConnected(PhotonPlayer newPlayer) { }

        public virtual void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer) { }

        public virtual void OnPhotonRandomJoinFailed(object[] codeAndMsg) { }

        public virtual void OnConnectedToMaster() { }

        public virtual void OnPhotonMaxCccuReached() { }

        public virtual void OnCustomAuthenticationFailed(string debugMessage) { }
    }
}
