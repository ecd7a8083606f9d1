// Stands in for DOTween's LoopType: Restart starts each loop over, Yoyo plays every other loop backwards, Incremental adds the change once per loop.
namespace DG.Tweening
{
    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental
    }
}
