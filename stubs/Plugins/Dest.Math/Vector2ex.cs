// Stands in for Dest.Math's Vector2ex helpers (the conversion the game calls).
using UnityEngine;

namespace Dest.Math
{
    public static class Vector2ex
    {
        /// <summary>
        /// (x, y) becomes (x, y, 0).
        /// </summary>
        public static Vector3 ToVector3XY(this Vector2 vector)
        {
            return new Vector3(vector.x, vector.y, 0f);
        }
    }
}
