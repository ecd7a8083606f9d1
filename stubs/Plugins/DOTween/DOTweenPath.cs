// Stands in for DOTween Pro's DOTweenPath component: on Awake it builds a tween moving its GameObject along its waypoints.
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenPath : ABSAnimationComponent
    {
        public bool isLocal;
        public List<Vector3> wps = new List<Vector3>();

        /// <summary>
        /// The path runs in straight lines from where the object starts through each waypoint, at
        /// an even speed.
        /// </summary>
        protected override Tweener NewTween()
        {
            Vector3[] points = null;
            return DOTween.To(() =>
            {
                points = new Vector3[wps.Count + 1];
                points[0] = Position;
                wps.CopyTo(points, 1);
                return 0f;
            }, f => Position = PointAt(points, f), 1f, duration);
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
