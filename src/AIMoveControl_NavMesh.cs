/*
 * Moves an AI tank along a NavMesh route: a hidden agent object computes the path, and the tank's
 * rigidbody copies the agent's velocity. Init creates that agent at the tank's pose, sets its
 * speed and acceleration from the tank entity, and leaves this component disabled, so the
 * per-frame methods run only once something enables it. The StartMove variants set a destination
 * and raise isMoving. Each Update steers the body toward a heading taken from the agent, holds the
 * agent while the body turns more than 15 degrees, and otherwise snaps a drifting agent back to
 * the tank and copies its velocity. FixedUpdate brakes every wheel, and LateUpdate measures
 * LastVelocity.
 */
using System.Collections.Generic;
using UnityEngine;

public class AIMoveControl_NavMesh : MonoBehaviour, IAIMoveControl
{
    public bool IsReversing { get; private set; }

    AITankNavAgent navigator; //只用来控计算坦克寻路，自己不实际移动

    Rigidbody rigid;
    Transform myTrans;

    bool isInited;

    bool isMoving;

    IAISteerControl steerControl;
    List<WheelCollider> allWheelColliders;

    AITankControl aiTankControl;

    float cfgMaxSpeed;
    float cfgReverseSpeed;

    /// <summary>
    /// Written to every wheel's brakeTorque on each physics step by Braking, unless the state
    /// machine is in BreakAway.
    /// </summary>
    float brakeTorque = 20000f;

    /// <summary>
    /// Seeded in Start and refreshed at the end of every LateUpdate, so LastVelocity always
    /// measures one frame of displacement.
    /// </summary>
    Vector3 lastPosition = Vector3.zero;

    void Start()
    {
        lastPosition = transform.position;
    }

    void FixedUpdate()
    {
        Braking();
    }

    void Update()
    {
        if (aiTankControl == null || aiTankControl.StopRunning)
        {
            return;
        }

        if (!isInited)
        {
            return;
        }
        if (isMoving)
        {
            // Clearing isMoving here still lets the rest of this frame steer and sync; the next
            // Update skips the block.
            if (!navigator.IsAgentMoving)
            {
                isMoving = false;
            }

            // Steering aims at a point 1000 units along the agent's facing, so it follows a
            // heading rather than a nearby point. With the agent at (0,0,0) facing +z while
            // reversing, the target is (0,0,-1000), which makes the body turn its back toward the
            // path.
            Vector3 temp = navigator.transform.position;
            if (IsReversing)
            {
                temp = navigator.transform.position + navigator.transform.forward * -1000;
            }
            else
            {
                temp = navigator.transform.position + navigator.transform.forward * 1000;
            }

            steerControl.StartSteer(temp);
            float angle2Target = steerControl.Angle2Target();
            // While the body is still turning more than 15 degrees off, the agent is held so the
            // path does not run ahead of the tank.
            if (steerControl.IsSteering && angle2Target > 15f)
            {
                if (!navigator.Agent.isStopped)
                {
                    navigator.Agent.isStopped = true;
                }
            }
            else
            {
                if (navigator.Agent.isStopped)
                {
                    navigator.Agent.isStopped = false;
                }

                Vector3 npos = navigator.transform.position;
                Vector3 bpos = transform.position;
                // Only horizontal drift counts; more than 1 unit (squared length above 1) puts the
                // agent back onto the tank.
                Vector3 posOff = npos - bpos;
                posOff.y = 0;
                if (Vector3.SqrMagnitude(posOff) > 1) //防止坦克紧靠墙壁时瞬移
                {
                    navigator.transform.position = bpos;
                }

                // The body takes the agent's velocity directly, so the speed cap comes from
                // Agent.speed as set by SetDriveDirection.
                rigid.velocity = navigator.Agent.velocity;
            }
        }
    } //Update

    void LateUpdate()
    {
        Vector3 curPos = transform.position;
        if (isInited)
        {
            Vector3 off = curPos - lastPosition;
            // Displacement over frame time, e.g. 0.2 units moved in 0.02 s gives 10 units/s.
            LastVelocity = off / Time.deltaTime;
        }
        else
        {
            LastVelocity = Vector3.zero;
        }
        lastPosition = curPos;
    }

    void OnDestroy()
    {
        if (navigator != null)
        {
            // The agent lives on its own hidden object, so it is stopped and destroyed together
            // with this component.
            navigator.Agent.isStopped = true;
            UnityEngine.Object.Destroy(navigator.gameObject);
        }
    }

    public void Init(AITankControl aiTankControl)
    {
        this.aiTankControl = aiTankControl;
        rigid = aiTankControl.Rigid;
        myTrans = transform;
        {
            ObjectEntity_AITank tankEntity = aiTankControl.TankEntity;
            cfgMaxSpeed = tankEntity.MaxSpeed;
            cfgReverseSpeed = (float)(tankEntity.MaxReverseSpeed);
        }
        GameObject navigatorPrefab = Resources.Load<GameObject>("Prefabs/Battlefield/AITankNavAgent");
        GameObject goNavigator = GameObject.Instantiate(navigatorPrefab, myTrans.position, myTrans.rotation) as GameObject;
        goNavigator.name = gameObject.name + "_NavAgent";
        goNavigator.hideFlags = HideFlags.HideInHierarchy;
        navigator = goNavigator.GetComponent<AITankNavAgent>();
        navigator.Init(this.gameObject, this);
        navigator.Agent.speed = cfgMaxSpeed;
        // Acceleration scales with top speed: a max speed of 7 gives 7 * 8 / 3.5 = 16.
        navigator.Agent.acceleration = cfgMaxSpeed * 8f / 3.5f;
        steerControl = aiTankControl.SteerControl;
        isInited = true;
        isMoving = false;
        IsReversing = false;

        allWheelColliders = aiTankControl.AllWheelColliders;

        // Left disabled here; Update, FixedUpdate and LateUpdate stay off until the component is
        // enabled again.
        this.enabled = false;
    }

    public void Shutdown()
    {
        StopMove(true);
        this.enabled = false;
    }

    public void StartMove(Vector3 targetPosition, bool lookTargetImmediately = false)
    {
        // A tank that is still in reverse mode turns toward the target at once, and then
        // SetDriveDirection(false) puts it back on forward speed.
        if (IsReversing)
        {
            lookTargetImmediately = true;
        }
        navigator.Agent.speed = cfgMaxSpeed;
        steerControl.UpdateTargetPosition(targetPosition);
        navigator.SetDestination(targetPosition, lookTargetImmediately, false);
        navigator.Agent.isStopped = false;
        isMoving = true;

        SetDriveDirection(false);
    }

    //move back
    public void StartMoveReverse(Vector3 targetPosition)
    {
        navigator.SetDestination(targetPosition, true, false);
        navigator.Agent.isStopped = false;
        isMoving = true;

        SetDriveDirection(true);
    }

    public void StartMoveDriveDirectionDependOnPath(Vector3 targetPosition)
    {
        navigator.Agent.isStopped = false;
        // Starts in reverse mode with the reverse speed; the third SetDestination argument is the
        // only other difference from StartMoveReverse.
        SetDriveDirection(true);
        navigator.SetDestination(targetPosition, true, true);
        isMoving = true;
    }

    public void SetDriveDirection(bool isReversing)
    {
        IsReversing = isReversing;
        if (isReversing)
        {
            navigator.Agent.speed = cfgReverseSpeed;
        }
        else
        {
            navigator.Agent.speed = cfgMaxSpeed;
        }
    }

    public void ResetNavigator()
    {
        navigator.ResetAgent();
    }

    /// <summary>
    /// Always halts the agent; with immediately it also zeroes the agent's velocity and the body's
    /// linear and angular velocity.
    /// </summary>
    public void StopMove(bool immediately = false)
    {
        isMoving = false;
        navigator.Agent.isStopped = true;
        if (immediately)
        {
            navigator.Agent.velocity = Vector3.zero;
            rigid.velocity = Vector3.zero;
            rigid.angularVelocity = Vector3.zero;
        }
    }

    public bool IsMoving
    {
        get { return isMoving; }
    }

    public Vector3 LastVelocity { get; private set; }

    //rule based braking
    void Braking()
    {
        // In the BreakAway state the wheels keep whatever brake torque they last had.
        if (aiTankControl.AiEntity.MajorStateMachine.CurrentStateType == AITankStateType.BreakAway)
            return;
        for (int i = 0; i < allWheelColliders.Count; i++)
        {
            WheelCollider wc = allWheelColliders[i];
            ApplyBrakeTorque(wc, brakeTorque);
        }
    }

    void ApplyBrakeTorque(WheelCollider wc, float brake)
    {
        wc.brakeTorque = brake;
    }
}
