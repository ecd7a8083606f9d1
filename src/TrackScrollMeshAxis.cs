/// <summary>
/// The texture axis along which a track mesh's texture scrolls as the tank moves.
/// </summary>
public enum TrackScrollMeshAxis
{
    X,
    Y
}
