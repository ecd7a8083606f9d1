// Stand-in for the Unity engine: UnityEngine.AI navigation (every point is on the mesh, paths are straight lines).
using System;
using System.Collections.Generic;

namespace UnityEngine.AI
{
    public enum NavMeshPathStatus
    {
        PathComplete = 0,
        PathPartial = 1,
        PathInvalid = 2
    }

    public enum NavMeshObstacleShape
    {
        Capsule = 0,
        Box = 1
    }

    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public int mask { get; set; }
        public bool hit { get; set; }
    }

    public sealed class NavMeshPath
    {
        internal Vector3[] m_Corners = new Vector3[0];

        public NavMeshPath() { }

        public Vector3[] corners => (Vector3[])m_Corners.Clone();
        public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;

        public void ClearCorners()
        {
            m_Corners = new Vector3[0];
            status = NavMeshPathStatus.PathInvalid;
        }
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        // Nothing blocks: the ray reaches its target.
        public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int areaMask)
        {
            hit = new NavMeshHit
            {
                position = targetPosition,
                normal = Vector3.zero,
                distance = Vector3.Distance(sourcePosition, targetPosition),
                mask = areaMask,
                hit = false
            };
            return false;
        }

        // Every point is on the mesh: the sample is the point itself.
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            // maxDistance is ignored. Unity returns false when no mesh lies within that distance,
            // but this call never fails.
            hit = new NavMeshHit { position = sourcePosition, normal = Vector3.up, distance = 0f, mask = areaMask, hit = true };
            return true;
        }

        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            // Unlike Unity, areaMask is ignored and the result is always a complete two-corner
            // path, so no target is ever reported unreachable.
            path.m_Corners = new[] { sourcePosition, targetPosition };
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }
    }

    public sealed class NavMeshObstacle : Behaviour
    {
        public NavMeshObstacleShape shape { get; set; } = NavMeshObstacleShape.Box;
        public Vector3 size { get; set; } = Vector3.one;
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 1f;
        public bool carving { get; set; }
        public bool carveOnlyStationary { get; set; } = true;
    }

    // Plain agent: keeps its destination and settings; it does not move by itself (steeringTarget and
    // desiredVelocity point straight at the destination for whoever moves it).
    public sealed class NavMeshAgent : Behaviour
    {
        private Vector3 m_Destination;
        private readonly NavMeshPath m_Path = new NavMeshPath();
        private bool m_HasPath;

        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public float acceleration { get; set; } = 8f;
        public float stoppingDistance { get; set; }
        public bool updatePosition { get; set; } = true;
        public bool updateRotation { get; set; } = true;
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int areaMask { get; set; } = NavMesh.AllAreas;
        public bool isStopped { get; set; }
        /// <summary>
        /// Only ResetPath writes velocity, and it sets it to zero. Unity's agent updates it from
        /// its own movement.
        /// </summary>
        public Vector3 velocity { get; set; }
        /// <summary>
        /// Always false here, because SetDestination fills the path at once. Unity may compute the
        /// path over later frames.
        /// </summary>
        public bool pathPending => false;
        public bool hasPath => m_HasPath;
        public Vector3 steeringTarget => m_HasPath ? m_Destination : Position;
        public Vector3 desiredVelocity => m_HasPath && !isStopped ? (m_Destination - Position).normalized * speed : Vector3.zero;
        public Vector3 nextPosition { get => Position; set => Warp(value); }
        public float remainingDistance => m_HasPath ? Vector3.Distance(Position, m_Destination) : 0f;

        private Vector3 Position => transform != null ? transform.position : Vector3.zero;

        public Vector3 destination
        {
            get => m_HasPath ? m_Destination : Position;
            set => SetDestination(value);
        }

        public NavMeshPath path
        {
            get => m_Path;
            set => SetPath(value);
        }

        public bool SetDestination(Vector3 target)
        {
            m_Destination = target;
            m_HasPath = true;
            NavMesh.CalculatePath(Position, target, areaMask, m_Path);
            return true;
        }

        public bool SetPath(NavMeshPath path)
        {
            if (path == null || path.m_Corners.Length == 0)
            {
                ResetPath();
                return false;
            }
            m_Path.m_Corners = (Vector3[])path.m_Corners.Clone();
            m_Path.status = path.status;
            m_Destination = path.m_Corners[path.m_Corners.Length - 1];
            m_HasPath = true;
            return true;
        }

        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path) => NavMesh.CalculatePath(Position, targetPosition, areaMask, path);

        public void ResetPath()
        {
            m_HasPath = false;
            m_Path.ClearCorners();
            velocity = Vector3.zero;
        }

        public bool Warp(Vector3 newPosition)
        {
            if (transform != null)
            {
                transform.position = newPosition;
            }
            // Always true. Unity returns false when the agent cannot be placed at that position on
            // the NavMesh.
            return true;
        }

        public bool Raycast(Vector3 targetPosition, out NavMeshHit hit) => NavMesh.Raycast(Position, targetPosition, out hit, areaMask);
    }
}
