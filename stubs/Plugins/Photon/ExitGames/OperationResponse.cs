// Stands in for ExitGames.Client.Photon.OperationResponse (Photon3Unity3D); no server answers here, so none is ever made.
namespace ExitGames.Client.Photon
{
    public class OperationResponse
    {
    }
}
