using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Hidden path-finding companion of an AI tank: the NavMeshAgent plans the path and this component
/// walks its own transform along the agent's desired velocity; the tank follows it.
/// </summary>
[RequireComponent(typeof(NavMeshAgent))]
public class AITankNavAgent : MonoBehaviour
{
    /// <summary>
    /// Within this distance of the destination the agent counts as arrived.
    /// </summary>
    private const float ArriveDistance = 0.5f;

    private Transform owner;
    private AIMoveControl_NavMesh moveControl;

    public NavMeshAgent Agent { get; private set; }

    public bool IsAgentMoving
    {
        get { return Agent.pathPending || Agent.hasPath; }
    }

    void Awake()
    {
        Agent = GetComponent<NavMeshAgent>();
        // The position is driven here, so the agent only plans.
        Agent.updatePosition = false;
        Agent.updateRotation = false;
    }

    void Update()
    {
        if (!Agent.hasPath || Agent.isStopped)
        {
            return;
        }

        float remaining = Agent.remainingDistance;
        if (remaining <= Mathf.Max(Agent.stoppingDistance, ArriveDistance))
        {
            Agent.ResetPath();
            Agent.velocity = Vector3.zero;
            return;
        }

        Vector3 desired = Agent.desiredVelocity;
        Agent.velocity = Vector3.MoveTowards(Agent.velocity, desired, Agent.acceleration * Time.deltaTime);

        Vector3 step = Vector3.ClampMagnitude(Agent.velocity * Time.deltaTime, remaining);
        transform.position += step;
        Agent.nextPosition = transform.position;

        Vector3 dir = desired;
        dir.y = 0;
        if (dir.sqrMagnitude > 0.0001f)
        {
            transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(dir), Agent.angularSpeed * Time.deltaTime);
        }
    }

    public void Init(GameObject owner, AIMoveControl_NavMesh moveControl)
    {
        this.owner = owner.transform;
        this.moveControl = moveControl;
        ResetAgent();
    }

    /// <summary>
    /// lookTargetImmediately turns the agent to its first path point at once; judgeDriveDirection
    /// lets the tank reverse when that point lies behind it.
    /// </summary>
    public void SetDestination(Vector3 targetPosition, bool lookTargetImmediately, bool judgeDriveDirection)
    {
        Agent.SetDestination(targetPosition);

        Vector3 dir = Agent.steeringTarget - transform.position;
        dir.y = 0;

        if (judgeDriveDirection)
        {
            moveControl.SetDriveDirection(Vector3.Dot(owner.forward, dir) <= 0);
        }

        if (lookTargetImmediately && dir.sqrMagnitude > 0.0001f)
        {
            transform.rotation = Quaternion.LookRotation(dir);
        }
    }

    /// <summary>
    /// Drops the path and puts the agent back on the tank.
    /// </summary>
    public void ResetAgent()
    {
        Agent.ResetPath();
        Agent.velocity = Vector3.zero;
        Agent.Warp(owner.position);
        transform.rotation = owner.rotation;
    }
}
