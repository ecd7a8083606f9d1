/*
 * Declares the hook a component implements to write or read its synchronized state on a network
 * stream.
 */
using UnityEngine;

public interface IPunObservable
{
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}
