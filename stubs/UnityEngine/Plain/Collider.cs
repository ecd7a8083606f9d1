// Stand-in for the Unity engine: colliders (shapes that physics queries can hit; no collision response).
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        [SerializeField] bool m_IsTrigger;

        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }

        public Rigidbody attachedRigidbody => gameObject != null ? gameObject.GetComponentInParent<Rigidbody>() : null;

        // The collider's shape as a box in its own space; false when it has none.
        internal virtual bool GetLocalBox(out Vector3 center, out Vector3 size)
        {
            center = Vector3.zero;
            size = Vector3.zero;
            return false;
        }

        public Bounds bounds
        {
            get
            {
                Transform t = transform;
                if (t == null || !GetLocalBox(out Vector3 c, out Vector3 s))
                {
                    return new Bounds(t != null ? t.position : Vector3.zero, Vector3.zero);
                }
                Vector3 h = s * 0.5f;
                Bounds b = new Bounds(t.TransformPoint(c), Vector3.zero);
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = c + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z);
                    b.Encapsulate(t.TransformPoint(corner));
                }
                return b;
            }
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => CastRay(ray, 0f, maxDistance, out hitInfo);

        // Ray (swept by radius) against the shape; a ray starting inside the shape does not hit it.
        internal virtual bool CastRay(Ray ray, float radius, float maxDistance, out RaycastHit hit)
        {
            hit = default;
            Transform t = transform;
            if (t == null || !GetLocalBox(out Vector3 c, out Vector3 s))
            {
                return false;
            }
            Vector3 scale = t.lossyScale;
            float minScale = Math.Max(1e-6f, Math.Min(Math.Abs(scale.x), Math.Min(Math.Abs(scale.y), Math.Abs(scale.z))));
            // A sweep is modeled by growing the box by the radius on every side, which squares off
            // the corners, so near edges and corners this can report hits that Unity's exact
            // sphere sweep, with rounded corners, would miss.
            s += Vector3.one * (2f * radius / minScale);
            Vector3 o = t.InverseTransformPoint(ray.origin);
            Vector3 d = t.InverseTransformPoint(ray.origin + ray.direction) - o;
            Vector3 h = s * 0.5f;
            float tMin = float.NegativeInfinity;
            float tMax = float.PositiveInfinity;
            int axis = -1;
            float sign = 0f;
            for (int i = 0; i < 3; i++)
            {
                float lo = c[i] - h[i];
                float hi = c[i] + h[i];
                if (Math.Abs(d[i]) < 1e-12f)
                {
                    if (o[i] < lo || o[i] > hi)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (lo - o[i]) / d[i];
                float t2 = (hi - o[i]) / d[i];
                float faceSign = -1f;
                if (t1 > t2)
                {
                    float tmp = t1;
                    t1 = t2;
                    t2 = tmp;
                    faceSign = 1f;
                }
                if (t1 > tMin)
                {
                    tMin = t1;
                    axis = i;
                    sign = faceSign;
                }
                tMax = Math.Min(tMax, t2);
                if (tMin > tMax)
                {
                    return false;
                }
            }
            if (axis < 0 || tMin < 0f || tMin > maxDistance)
            {
                return false;
            }
            Vector3 localNormal = Vector3.zero;
            localNormal[axis] = sign;
            hit.m_Collider = this;
            hit.distance = tMin;
            hit.point = ray.GetPoint(tMin) - t.TransformDirection(localNormal) * radius;
            hit.normal = t.TransformDirection(localNormal).normalized;
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;

        internal override bool GetLocalBox(out Vector3 c, out Vector3 s)
        {
            c = center;
            s = size;
            return true;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;

        internal override bool GetLocalBox(out Vector3 c, out Vector3 s)
        {
            c = center;
            // Bounds use a box scaled per axis, so under non-uniform scale they follow an
            // ellipsoid's extent, while Unity scales the sphere radius by the largest axis scale,
            // as CastRay below does.
            s = Vector3.one * (radius * 2f);
            return true;
        }

        internal override bool CastRay(Ray ray, float castRadius, float maxDistance, out RaycastHit hit)
        {
            hit = default;
            Transform t = transform;
            if (t == null)
            {
                return false;
            }
            Vector3 scale = t.lossyScale;
            float r = radius * Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z))) + castRadius;
            Vector3 wc = t.TransformPoint(center);
            Vector3 m = ray.origin - wc;
            float b = Vector3.Dot(m, ray.direction);
            float cc = Vector3.Dot(m, m) - r * r;
            if (cc <= 0f)
            {
                return false;
            }
            float disc = b * b - cc;
            if (b > 0f || disc < 0f)
            {
                return false;
            }
            float dist = -b - (float)Math.Sqrt(disc);
            if (dist > maxDistance)
            {
                return false;
            }
            Vector3 onSurface = ray.GetPoint(dist);
            Vector3 n = (onSurface - wc).normalized;
            hit.m_Collider = this;
            hit.distance = dist;
            hit.normal = n;
            hit.point = onSurface - n * castRadius;
            return true;
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        public bool convex { get; set; }

        /// <summary>
        /// Queries hit the box around the mesh bounds rather than its triangles, so rays through
        /// empty parts of that box still report hits, unlike Unity's mesh collider, which tests the
        /// mesh surface.
        /// </summary>
        internal override bool GetLocalBox(out Vector3 c, out Vector3 s)
        {
            if (sharedMesh == null)
            {
                c = Vector3.zero;
                s = Vector3.zero;
                return false;
            }
            Bounds b = sharedMesh.bounds;
            c = b.center;
            s = b.size;
            return true;
        }
    }

    public struct JointSpring
    {
        public float spring;
        public float damper;
        public float targetPosition;
    }

    public struct WheelHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public Vector3 forwardDir { get; set; }
        public Vector3 sidewaysDir { get; set; }
        public float force { get; set; }
        public float forwardSlip { get; set; }
    }

    public class WheelCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;
        public float suspensionDistance { get; set; } = 0.3f;
        public JointSpring suspensionSpring { get; set; } = new JointSpring { spring = 35000f, damper = 4500f, targetPosition = 0.5f };
        public float mass { get; set; } = 20f;
        public float wheelDampingRate { get; set; } = 0.25f;
        public float motorTorque { get; set; }
        public float brakeTorque { get; set; }
        /// <summary>
        /// Just a stored value that anyone can write and nothing updates; in Unity rpm is read-only
        /// and comes from the wheel simulation, as motorTorque and brakeTorque drive it.
        /// </summary>
        public float rpm { get; set; }
        public bool isGrounded => GetGroundHit(out _);

        internal override bool GetLocalBox(out Vector3 c, out Vector3 s)
        {
            c = center;
            s = Vector3.one * (radius * 2f);
            return true;
        }

        // Wheels are not hit by queries; they only look down for ground.
        internal override bool CastRay(Ray ray, float castRadius, float maxDistance, out RaycastHit hit)
        {
            hit = default;
            return false;
        }

        public bool GetGroundHit(out WheelHit hit)
        {
            hit = default;
            Transform t = transform;
            if (t == null || !enabled)
            {
                return false;
            }
            Vector3 origin = t.TransformPoint(center);
            Vector3 down = -t.up;
            // The mask leaves out every collider on the wheel's own layer, so ground on that layer
            // is never found, while Unity skips the colliders of the vehicle itself; force and
            // forwardSlip stay 0 here, where Unity fills them in.
            if (!Physics.Raycast(origin, down, out RaycastHit rh, suspensionDistance + radius, ~(1 << gameObject.layer)))
            {
                return false;
            }
            hit.collider = rh.collider;
            hit.point = rh.point;
            hit.normal = rh.normal;
            hit.forwardDir = t.forward;
            hit.sidewaysDir = t.right;
            return true;
        }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float separation { get; set; }
    }

    public class Collision
    {
        public Collider collider { get; set; }
        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
        public Transform transform => rigidbody != null ? rigidbody.transform : collider != null ? collider.transform : null;
        public GameObject gameObject => collider != null ? collider.gameObject : null;
        public Vector3 relativeVelocity { get; set; }
        public ContactPoint[] contacts { get; set; } = new ContactPoint[0];
    }
}
