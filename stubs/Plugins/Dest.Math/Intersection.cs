// Stands in for Dest.Math's Intersection tests (the ray/rectangle test the game calls).
using UnityEngine;

namespace Dest.Math
{
    public static class Intersection
    {
        private const float ZeroTolerance = 1e-5f;

        /// <summary>
        /// True when the ray meets the rectangle at a point on or ahead of its center. A ray lying
        /// in the rectangle's plane is reported as missing it.
        /// </summary>
        public static bool FindRay3Rectangle3(ref Ray3 ray, ref Rectangle3 rectangle, out Ray3Rectangle3Intr info)
        {
            info = new Ray3Rectangle3Intr();
            var normal = Vector3.Cross(rectangle.Axis0, rectangle.Axis1);
            var denominator = Vector3.Dot(ray.Direction, normal);
            if (Mathf.Abs(denominator) < ZeroTolerance)
            {
                return false;
            }
            var parameter = Vector3.Dot(rectangle.Center - ray.Center, normal) / denominator;
            if (parameter < 0f)
            {
                return false;
            }
            var point = ray.Center + ray.Direction * parameter;
            var offset = point - rectangle.Center;
            if (Mathf.Abs(Vector3.Dot(offset, rectangle.Axis0)) > rectangle.Extents.x + ZeroTolerance
                || Mathf.Abs(Vector3.Dot(offset, rectangle.Axis1)) > rectangle.Extents.y + ZeroTolerance)
            {
                return false;
            }
            info.Point = point;
            info.RayParameter = parameter;
            return true;
        }
    }
}
