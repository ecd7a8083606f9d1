// Stands in for Dest.Math's Ray3Rectangle3Intr (the result of a ray/rectangle intersection).
using UnityEngine;

namespace Dest.Math
{
    public struct Ray3Rectangle3Intr
    {
        public Vector3 Point;
        public float RayParameter;
    }
}
