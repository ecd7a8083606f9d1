// Stands in for DOTween Pro's DOTweenPath component: on Awake it builds a tween moving its GameObject along its waypoints.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenPath : MonoBehaviour
    {
        public float duration = 1f;
        public float delay;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public LoopType loopType;
        public string id = string.Empty;
        public bool isLocal;
        public bool autoPlay = true;
        public bool autoKill = true;
        public List<Vector3> wps = new List<Vector3>();

        private Tween _tween;

        /// <summary>
        /// The tween, targeting this GameObject; built on first use if Awake has not run yet.
        /// </summary>
        public Tween tween
        {
            get
            {
                if (_tween == null)
                {
                    CreateTween();
                }
                return _tween;
            }
        }

        private void Awake()
        {
            if (_tween == null)
            {
                CreateTween();
            }
        }

        public void DORewind()
        {
            tween.Rewind();
        }

        /// <summary>
        /// The path runs in straight lines from where the object starts through each waypoint, at
        /// an even speed.
        /// </summary>
        private void CreateTween()
        {
            Vector3[] points = null;
            var t = DOTween.To(() =>
            {
                points = new Vector3[wps.Count + 1];
                points[0] = Position;
                wps.CopyTo(points, 1);
                return 0f;
            }, f => Position = PointAt(points, f), 1f, duration);
            t.SetTarget(gameObject).SetDelay(delay).SetLoops(loops, loopType).SetAutoKill(autoKill).SetEase(easeType);
            if (!string.IsNullOrEmpty(id))
            {
                t.SetId(id);
            }
            if (!autoPlay)
            {
                t.Pause();
            }
            _tween = t;
        }

        private Vector3 Position
        {
            get { return isLocal ? transform.localPosition : transform.position; }
            set
            {
                if (isLocal)
                {
                    transform.localPosition = value;
                }
                else
                {
                    transform.position = value;
                }
            }
        }

        private static Vector3 PointAt(Vector3[] points, float fraction)
        {
            var length = 0f;
            for (var i = 1; i < points.Length; i++)
            {
                length += Vector3.Distance(points[i - 1], points[i]);
            }
            var remaining = Mathf.Clamp01(fraction) * length;
            for (var i = 1; i < points.Length; i++)
            {
                var segment = Vector3.Distance(points[i - 1], points[i]);
                if (remaining <= segment && segment > 0f)
                {
                    return Vector3.Lerp(points[i - 1], points[i], remaining / segment);
                }
                remaining -= segment;
            }
            return points[points.Length - 1];
        }
    }
}
