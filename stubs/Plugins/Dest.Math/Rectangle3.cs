// Stands in for Dest.Math's Rectangle3 (a rectangle in 3D: center, two unit axes, half extents).
using UnityEngine;

namespace Dest.Math
{
    public struct Rectangle3
    {
        public Vector3 Center;
        public Vector3 Axis0;
        public Vector3 Axis1;
        public Vector2 Extents;

        /// <summary>
        /// Extents.x is the half length along axis0, Extents.y along axis1.
        /// </summary>
        public Rectangle3(Vector3 center, Vector3 axis0, Vector3 axis1, Vector2 extents)
        {
            Center = center;
            Axis0 = axis0;
            Axis1 = axis1;
            Extents = extents;
        }
    }
}
