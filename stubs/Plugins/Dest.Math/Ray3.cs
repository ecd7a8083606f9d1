// Stands in for Dest.Math's Ray3 (a half line from a center along a direction).
using UnityEngine;

namespace Dest.Math
{
    public struct Ray3
    {
        public Vector3 Center;
        public Vector3 Direction;

        public Ray3(Vector3 center, Vector3 direction)
        {
            Center = center;
            Direction = direction;
        }
    }
}
