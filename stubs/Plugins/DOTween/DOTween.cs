// Stands in for DOTween's static DOTween class: generic tweens (To), sequences, and control of tweens by target or id.
using System;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        /// <summary>
        /// Returns a plain Tweener, where DOTween's own To gives a typed TweenerCore that carries
        /// plug-in options; each To overload in this stub does the same.
        /// </summary>
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Start(new ValueTweener<float>(getter, setter, endValue, duration,
                (a, b) => b - a, (a, c, t) => a + c * t, (a, b) => a + b));
        }

        /// <summary>
        /// Each step is rounded to the nearest integer.
        /// </summary>
        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Start(new ValueTweener<int>(getter, setter, endValue, duration,
                (a, b) => b - a, (a, c, t) => (int)Math.Round(a + c * (double)t), (a, b) => a + b));
        }

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return Start(new ValueTweener<Vector2>(getter, setter, endValue, duration,
                (a, b) => b - a, (a, c, t) => a + c * t, (a, b) => a + b));
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Start(Vector3Tweener(getter, setter, endValue, duration));
        }

        /// <summary>
        /// The end text is written over the start text from its first character on, e.g. from ""
        /// to "...": "", ".", "..", "...".
        /// </summary>
        public static Tweener To(DOGetter<string> getter, DOSetter<string> setter, string endValue, float duration)
        {
            return Start(new ValueTweener<string>(getter, setter, endValue, duration,
                (a, b) => b, RevealText, (a, b) => a + b));
        }

        public static Sequence Sequence()
        {
            return Start(new Sequence());
        }

        public static int Kill(object targetOrId, bool complete = false)
        {
            var count = 0;
            foreach (var tween in TweenManager.Snapshot())
            {
                if (Matches(tween, targetOrId))
                {
                    tween.Kill(complete);
                    count++;
                }
            }
            return count;
        }

        public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false)
        {
            foreach (var tween in TweenManager.Snapshot())
            {
                if (Matches(tween, targetOrId) && (!alsoCheckIfIsPlaying || tween.isPlaying))
                {
                    return true;
                }
            }
            return false;
        }

        public static int Rewind(object targetOrId, bool includeDelay = true)
        {
            var count = 0;
            foreach (var tween in TweenManager.Snapshot())
            {
                if (Matches(tween, targetOrId))
                {
                    tween.Rewind(includeDelay);
                    count++;
                }
            }
            return count;
        }

        public static int Restart(object targetOrId, bool includeDelay = true, float changeDelayTo = -1f)
        {
            var count = 0;
            foreach (var tween in TweenManager.Snapshot())
            {
                if (Matches(tween, targetOrId))
                {
                    tween.Restart(includeDelay, changeDelayTo);
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Only the tweens with both this target and this id.
        /// </summary>
        public static int Restart(object target, object id, bool includeDelay = true, float changeDelayTo = -1f)
        {
            var count = 0;
            foreach (var tween in TweenManager.Snapshot())
            {
                if (tween.active && target != null && target.Equals(tween.target) && id != null && id.Equals(tween.id))
                {
                    tween.Restart(includeDelay, changeDelayTo);
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Sequences here hold no callbacks of their own, so withCallbacks changes nothing.
        /// </summary>
        public static int Complete(object targetOrId, bool withCallbacks = false)
        {
            var count = 0;
            foreach (var tween in TweenManager.Snapshot())
            {
                if (Matches(tween, targetOrId))
                {
                    tween.Complete();
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Drops every tween at once, without callbacks.
        /// </summary>
        public static void Clear(bool destroy = false)
        {
            // DOTween's Clear also empties its cached tween pools and plug-ins and resets its
            // tween capacities, and with destroy resets its settings as well; this stub has none
            // of these, so only the tweens and the runner go.
            TweenManager.Clear(destroy);
        }

        internal static ValueTweener<Vector3> Vector3Tweener(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return new ValueTweener<Vector3>(getter, setter, endValue, duration,
                (a, b) => b - a, (a, c, t) => a + c * t, (a, b) => a + b);
        }

        internal static T Start<T>(T tween) where T : Tween
        {
            TweenManager.Add(tween);
            return tween;
        }

        private static bool Matches(Tween tween, object targetOrId)
        {
            return tween.active && targetOrId != null && (targetOrId.Equals(tween.id) || targetOrId.Equals(tween.target));
        }

        private static string RevealText(string start, string end, float fraction)
        {
            start = start ?? string.Empty;
            end = end ?? string.Empty;
            var length = (int)Math.Round(end.Length * (double)fraction);
            length = Math.Max(0, Math.Min(end.Length, length));
            return end.Substring(0, length) + (start.Length > length ? start.Substring(length) : string.Empty);
        }
    }
}
