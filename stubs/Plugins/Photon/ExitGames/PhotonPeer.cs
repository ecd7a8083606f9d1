// Stands in for ExitGames.Client.Photon.PhotonPeer (Photon3Unity3D): the peer's round trip time and custom type registration.
using System;

namespace ExitGames.Client.Photon
{
    public class PhotonPeer
    {
        public int RoundTripTime { get; internal set; }

        public static bool RegisterType(Type customType, byte code, SerializeStreamMethod serializeMethod, DeserializeStreamMethod constructor)
        {
            return Protocol.TryRegisterType(customType, code, serializeMethod, constructor);
        }
    }
}
