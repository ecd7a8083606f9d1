// Stands in for DOTween's shortcut extensions (DOMoveY, DOScale, DOFade, DOAnchorPos, ... on engine objects): each tweens one property of its target.
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// Kills the tweens whose target is this component; with complete they first jump to
        /// their end.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, () => target.position.y, y =>
            {
                var position = target.position;
                position.y = Snap(y, snapping);
                target.position = position;
            }, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, () => target.localPosition.y, y =>
            {
                var position = target.localPosition;
                position.y = Snap(y, snapping);
                target.localPosition = position;
            }, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Start(DOTween.Vector3Tweener(() => target.localScale, v => target.localScale = v, endValue, duration)
                .SetTarget(target));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>
        /// In Fast mode each Euler angle takes the shortest way (at most 180 degrees) to its end.
        /// </summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            // The mode argument is ignored here, so every mode takes the shortest way; in DOTween,
            // FastBeyond360 turns the full way past 360 degrees, and the axis-add modes add the
            // value to the current rotation.
            return DOTween.Start(new ValueTweener<Vector3>(() => target.localEulerAngles, v => target.localRotation = Quaternion.Euler(v),
                endValue, duration, ShortestAngles, (a, c, t) => a + c * t, (a, b) => a + b).SetTarget(target));
        }

        public static Tweener DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            return DOTween.Start(new ValueTweener<Quaternion>(() => target.rotation, q => target.rotation = q, endValue, duration,
                (a, b) => b, Quaternion.SlerpUnclamped, (a, b) => a * b).SetTarget(target));
        }

        /// <summary>
        /// The local rotation shakes around where it starts: vibrato random offsets a second, up to
        /// strength per axis (randomness spreads their directions, in degrees), shrinking when
        /// fading out; it starts and ends where it was.
        /// </summary>
        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10,
            float randomness = 90f, bool fadeOut = true)
        {
            var count = Mathf.Max(2, (int)(vibrato * duration));
            var offsets = new Vector3[count + 1];
            var direction = Random.onUnitSphere;
            for (var i = 1; i < count; i++)
            {
                var scale = fadeOut ? 1f - (float)(i - 1) / count : 1f;
                direction = Quaternion.AngleAxis(Random.Range(-randomness, randomness), Random.onUnitSphere) * -direction;
                offsets[i] = Vector3.Scale(direction, strength) * scale;
            }
            return DOTween.Start(new ValueTweener<Vector3>(() => target.localEulerAngles, v => target.localRotation = Quaternion.Euler(v),
                Vector3.zero, duration, (a, b) => Vector3.zero, (a, c, t) => a + Shake(offsets, t), (a, b) => a).SetTarget(target));
        }

        public static Tweener DOFieldOfView(this Camera target, float endValue, float duration)
        {
            return Float(target, () => target.fieldOfView, v => target.fieldOfView = v, endValue, duration);
        }

        public static Tweener DOFloat(this Material target, float endValue, int propertyID, float duration)
        {
            return Float(target, () => target.GetFloat(propertyID), v => target.SetFloat(propertyID, v), endValue, duration);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return Float(target, () => target.color.a, a =>
            {
                var color = target.color;
                color.a = a;
                target.color = color;
            }, endValue, duration);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return Float(target, () => target.alpha, a => target.alpha = a, endValue, duration);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return DOTween.Start(new ValueTweener<Color>(() => target.color, c => target.color = c, endValue, duration,
                (a, b) => b - a, (a, c, t) => a + c * t, (a, b) => a + b).SetTarget(target));
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return Vector2Tween(target, () => target.anchoredPosition, v => target.anchoredPosition = Snap(v, snapping), endValue, duration);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, () => target.anchoredPosition.x, x =>
            {
                var position = target.anchoredPosition;
                position.x = Snap(x, snapping);
                target.anchoredPosition = position;
            }, endValue, duration);
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return Vector2Tween(target, () => target.sizeDelta, v => target.sizeDelta = Snap(v, snapping), endValue, duration);
        }

        public static Tweener DOVerticalNormalizedPos(this ScrollRect target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, () => target.verticalNormalizedPosition, v => target.verticalNormalizedPosition = Snap(v, snapping),
                endValue, duration);
        }

        private static Tweener Float(object target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return DOTween.To(getter, setter, endValue, duration).SetTarget(target);
        }

        private static Tweener Vector2Tween(object target, DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return DOTween.To(getter, setter, endValue, duration).SetTarget(target);
        }

        private static Vector3 ShortestAngles(Vector3 from, Vector3 to)
        {
            var change = to - from;
            return new Vector3(WrapAngle(change.x), WrapAngle(change.y), WrapAngle(change.z));
        }

        private static float WrapAngle(float angle)
        {
            return Mathf.Repeat(angle + 180f, 360f) - 180f;
        }

        /// <summary>
        /// The offset at fraction t, moving in straight lines from one shake point to the next.
        /// </summary>
        private static Vector3 Shake(Vector3[] offsets, float t)
        {
            var position = Mathf.Clamp01(t) * (offsets.Length - 1);
            var index = Mathf.Min((int)position, offsets.Length - 2);
            return Vector3.LerpUnclamped(offsets[index], offsets[index + 1], position - index);
        }

        private static float Snap(float value, bool snapping)
        {
            return snapping ? Mathf.Round(value) : value;
        }

        private static Vector2 Snap(Vector2 value, bool snapping)
        {
            return snapping ? new Vector2(Mathf.Round(value.x), Mathf.Round(value.y)) : value;
        }
    }
}
