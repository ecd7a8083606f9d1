// Stands in for DOTween's Tweener: a tween that moves one value from a start to an end.
namespace DG.Tweening
{
    public abstract class Tweener : Tween
    {
        /// <summary>
        /// Sets a new start value (and duration, when positive) and goes back to the start
        /// without pausing.
        /// </summary>
        public abstract Tweener ChangeStartValue(object newStartValue, float newDuration = -1f);

        /// <summary>
        /// Swaps the ends: the target jumps to the end value (or current plus it, when relative)
        /// and tweens back to where it was.
        /// </summary>
        internal abstract void SetFrom(bool relative);
    }
}
