// Stands in for DOTween's RotateMode (Fast: each angle takes the shortest way to its end value).
namespace DG.Tweening
{
    public enum RotateMode
    {
        Fast
    }
}
