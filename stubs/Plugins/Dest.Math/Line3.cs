// Stands in for Dest.Math's Line3 (an infinite line in 3D).
using UnityEngine;

namespace Dest.Math
{
    public struct Line3
    {
        public Vector3 Center;
        public Vector3 Direction;

        /// <summary>
        /// The direction is expected to be normalized, as the callers pass it.
        /// </summary>
        public Line3(Vector3 center, Vector3 direction)
        {
            Center = center;
            Direction = direction;
        }

        /// <summary>
        /// Distance from the point to its projection on the line.
        /// </summary>
        public float DistanceTo(Vector3 point)
        {
            var offset = point - Center;
            var along = Vector3.Dot(offset, Direction);
            return (offset - Direction * along).magnitude;
        }
    }
}
