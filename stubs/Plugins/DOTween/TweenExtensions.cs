// Stands in for DOTween's TweenExtensions: controlling and querying one tween. Like DOTween, a killed (or missing) tween ignores them.
namespace DG.Tweening
{
    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween
        {
            if (IsUsable(t))
            {
                t.Play();
            }
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (IsUsable(t))
            {
                t.Pause();
            }
            return t;
        }

        public static void PlayForward(this Tween t)
        {
            if (IsUsable(t))
            {
                t.PlayForward();
            }
        }

        public static void PlayBackwards(this Tween t)
        {
            if (IsUsable(t))
            {
                t.PlayBackwards();
            }
        }

        /// <summary>
        /// Plays again from the start; the delay plays again unless includeDelay is false, and
        /// changeDelayTo, when not negative, becomes the new delay.
        /// </summary>
        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1f)
        {
            if (IsUsable(t))
            {
                t.Restart(includeDelay, changeDelayTo);
            }
        }

        public static void Rewind(this Tween t, bool includeDelay = true)
        {
            if (IsUsable(t))
            {
                t.Rewind(includeDelay);
            }
        }

        /// <summary>
        /// Jumps to the end, firing OnComplete. Sequences here hold no callbacks of their own, so
        /// withCallbacks changes nothing.
        /// </summary>
        public static void Complete(this Tween t, bool withCallbacks = false)
        {
            if (IsUsable(t))
            {
                t.Complete();
            }
        }

        /// <summary>
        /// With complete the tween first jumps to its end.
        /// </summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (IsUsable(t))
            {
                t.Kill(complete);
            }
        }

        public static bool IsPlaying(this Tween t)
        {
            return IsUsable(t) && t.isPlaying;
        }

        public static bool IsActive(this Tween t)
        {
            return IsUsable(t);
        }

        private static bool IsUsable(Tween t)
        {
            return t != null && t.active;
        }
    }
}
