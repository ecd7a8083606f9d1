// Stands in for ExitGames.Client.Photon.PhotonPing (Photon3Unity3D): the base of a ping to a server address.
using System;

namespace ExitGames.Client.Photon
{
    public abstract class PhotonPing : IDisposable
    {
        public bool Successful;

        protected bool GotResult;

        public abstract bool StartPing(string ip);

        public virtual bool Done()
        {
            return GotResult;
        }

        public virtual void Dispose()
        {
        }
    }
}
