/*
 * Declares the networking callbacks a listener can implement. They cover connecting to and
 * dropping from the server, lobby and room lifecycle, create, join and random-join failures, and
 * other players joining, leaving or changing activity. They also cover room and player property
 * changes, object ownership requests and transfers, custom authentication results and web RPC
 * responses.
 */
using ExitGames.Client.Photon;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;


public interface IPunCallbacks
{
    void OnConnectedToPhoton();

    void OnLeftRoom();

    void OnMasterClientSwitched(PhotonPlayer newMasterClient);

    void OnPhotonCreateRoomFailed(object[] codeAndMsg);

    void OnPhotonJoinRoomFailed(object[] codeAndMsg);

    void OnCreatedRoom();

    void OnJoinedLobby();

    void OnLeftLobby();

    void OnFailedToConnectToPhoton(DisconnectCause cause);

    void OnConnectionFail(DisconnectCause cause);

    void OnDisconnectedFromPhoton();

    void OnPhotonInstantiate(PhotonMessageInfo info);

    void OnReceivedRoomListUpdate();

    void OnJoinedRoom();

    void OnPhotonPlayerConnected(PhotonPlayer newPlayer);

    void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer);

    void OnPhotonRandomJoinFailed(object[] codeAndMsg);

    void OnConnectedToMaster();

    void OnPhotonMaxCccuReached();

    void OnPhotonCustomRoomPropertiesChanged(ExitGames.Client.Photon.Hashtable propertiesThatChanged);

    /// <summary>
    /// Several callbacks pack more than one value into one object array, as their parameter names
    /// show: a code and message, a player with its updated properties, or a view with players.
    /// </summary>
    void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps);

    void OnUpdatedFriendList();

    void OnCustomAuthenticationFailed(string debugMessage);

    void OnCustomAuthenticationResponse(Dictionary<string, object> data);

    void OnWebRpcResponse(OperationResponse response);

    void OnOwnershipRequest(object[] viewAndPlayer);

    void OnLobbyStatisticsUpdate();

    void OnPhotonPlayerActivityChanged(PhotonPlayer otherPlayer);

    void OnOwnershipTransfered(object[] viewAndPlayers);

}
