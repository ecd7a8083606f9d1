// Stands in for Prime31's GPGPlayerInfo (the signed-in player; empty here).
namespace Prime31
{
    public class GPGPlayerInfo
    {
        public string playerId { get; internal set; }
    }
}
