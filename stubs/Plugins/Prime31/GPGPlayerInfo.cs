// Stands in for Prime31's GPGPlayerInfo (the signed-in player; empty when nobody is signed in).
namespace Prime31
{
    public class GPGPlayerInfo
    {
        public string playerId { get; internal set; }

        public string name { get; internal set; }
    }
}
