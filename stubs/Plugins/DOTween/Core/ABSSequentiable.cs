// Stands in for DOTween's ABSSequentiable, the base of everything a Sequence can hold.
namespace DG.Tweening.Core
{
    public abstract class ABSSequentiable
    {
    }
}
