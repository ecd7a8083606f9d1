// Stands in for DOTween's Ease (the easing curves the game names) and their equations.
using System;

namespace DG.Tweening
{
    /// <summary>
    /// Only these six curves exist in this stub, numbered from zero; DOTween's own Ease has many
    /// more members and begins with Unset, so a curve stored or cast as an int means a different
    /// curve there.
    /// </summary>
    public enum Ease
    {
        Linear,
        OutQuad,
        InOutQuad,
        InQuart,
        OutExpo,
        OutBounce
    }

    internal static class EaseCurves
    {
        /// <summary>
        /// Maps the elapsed fraction t (0 to 1) to the eased fraction.
        /// </summary>
        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.OutQuad:
                    return -t * (t - 2f);
                case Ease.InOutQuad:
                    return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
                case Ease.InQuart:
                    return t * t * t * t;
                case Ease.OutExpo:
                    return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10f * t);
                case Ease.OutBounce:
                    return OutBounce(t);
                default:
                    throw new ArgumentOutOfRangeException("ease");
            }
        }

        private static float OutBounce(float t)
        {
            const float n = 7.5625f;
            const float d = 2.75f;
            if (t < 1f / d)
            {
                return n * t * t;
            }
            if (t < 2f / d)
            {
                t -= 1.5f / d;
                return n * t * t + 0.75f;
            }
            if (t < 2.5f / d)
            {
                t -= 2.25f / d;
                return n * t * t + 0.9375f;
            }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }
    }
}
