// Stands in for the custom-type delegates of ExitGames.Client.Photon (Photon3Unity3D).
namespace ExitGames.Client.Photon
{
    public delegate short SerializeStreamMethod(StreamBuffer outStream, object customObject);

    public delegate object DeserializeStreamMethod(StreamBuffer inStream, short length);
}
