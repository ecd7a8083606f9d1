/*
 * Handles a tank stuck against a building. Enter counts how often it is entered within 2 units of
 * a recorded spot and hands off to break-away once that count reaches 3; otherwise it stops moving
 * and steering and waits a random 1–2 seconds in Prepare. Excute then calls TryEnterAvoidObstacle,
 * which checks straight ahead, then straight behind, using three parallel physics rays and, on a
 * valid nav area, a NavMesh raycast. The first clear direction starts a forward or reverse move in
 * the Moving sub-state. When that move stops the state reselects; if neither direction is clear
 * the tank goes idle.
 */
using UnityEngine;
using UnityEngine.AI;

public class AITankState_AvoidBuildingObstacle : IAITankState
{
    /// <summary>
    /// Prepare waits prepareNeedTime, Moving runs the escape move until MoveControl stops, and
    /// Finish marks that a reselect or idle handoff has already been issued.
    /// </summary>
    public enum AvoidBuildingObstacleSubState
    {
        Prepare,            // 准备阶段 一段等待时间
        Moving,
        Finish,
    }

    /// <summary>
    /// Assigned in Enter only after the break-away check, so an entry that hands off to break-away
    /// leaves the previous value here.
    /// </summary>
    private AITankEntity entity;

    /// <summary>
    /// 进入子状态的时刻
    /// </summary>
    private float enterSubStateTime;

    /// <summary>
    /// 准备时间
    /// </summary>
    private float prepareNeedTime;

    /// <summary>
    /// 子状态
    /// </summary>
    private AvoidBuildingObstacleSubState subState;

    /// <summary>
    /// 移动的目标
    /// </summary>
    private Vector3 moveToTargetPos;

    /// <summary>
    /// 是否倒车
    /// </summary>
    private bool isMoveReverse;

    /// <summary>
    /// 发生卡死的位置
    /// </summary>
    private Vector3 occurPos;

    /// <summary>
    /// 卡死次数
    /// </summary>
    private int occurCntAtSamePos;

    /// <summary>
    /// 状态类型
    /// </summary>
    public AITankStateType StateType
    {
        get { return AITankStateType.AvoidBuildingObstacle; }
    }

    /// <summary>
    /// 子状态类型
    /// </summary>
    public int Substep
    {
        get;
        private set;
    }

    /// <summary>
    /// 子状态
    /// </summary>
    public AvoidBuildingObstacleSubState SubState
    {
        get { return subState; }
    }

    /// <summary>
    /// 当前子状态持续时间
    /// </summary>
    public float SubStateSustain
    {
        // Seconds since enterSubStateTime, which is set when Prepare starts and set again when
        // Moving starts, so this measures the current sub-state only.
        get { return Time.time - enterSubStateTime; }
    }

    /// <summary>
    /// 进入状态
    /// </summary>
    public void Enter(AITankEntity entity)
    {
        Vector3 curPos = entity.AITrans.position;
        // A squared distance below 4 means within 2 units; for example, a tank 1.5 units from
        // occurPos gives 2.25 and counts as the same spot, while 2.5 units gives 6.25 and resets
        // the count and the spot.
        if ((curPos - occurPos).sqrMagnitude < 4.0f)
        {
            occurCntAtSamePos += 1;
        }
        else
        {
            occurPos = curPos;
            occurCntAtSamePos = 0;
        }

        // The counter lives on this instance across Enter calls, so repeated entries near the same
        // spot accumulate; returning here skips every setup step below.
        if (occurCntAtSamePos >= 3)
        {
            var breakAwayState = entity.InstanceState<AITankState_BreakAway>();
            entity.MajorStateMachine.EnterState(breakAwayState);
            return;
        }

        this.entity = entity;

        AITankStateMachine stateMachine = entity.MajorStateMachine;

        // Movement, the navigator and steering are all stopped so the tank sits still while
        // Prepare waits.
        entity.MoveControl.StopMove(true);
        entity.MoveControl.ResetNavigator();
        entity.SteerControl.StopSteer();

        enterSubStateTime = Time.time;
        // The wait is random in [1, 2) seconds and is compared against enterSubStateTime in
        // Excute.
        prepareNeedTime = Random.Range(1.0f, 2.0f);
        stateMachine.AIEntity.IgnoreStateList.Clear();

        subState = AvoidBuildingObstacleSubState.Prepare;
    }

    /// <summary>
    /// 执行状态
    /// </summary>
    public bool Excute()
    {
        if (entity.HasTarget)
        {
            entity.MajorStateMachine.TurretStateMachine.UpdateAimTarget();
        }

        if (subState == AvoidBuildingObstacleSubState.Prepare)
        {
            if (Time.time - enterSubStateTime > prepareNeedTime)
            {
                TryEnterAvoidObstacle();
            }
        }
        else if (subState == AvoidBuildingObstacleSubState.Moving)
        {
            // The escape move counts as done when MoveControl stops; a reverse move also resets
            // the navigator before the state machine reselects.
            if (!entity.MoveControl.IsMoving)
            {
                if (isMoveReverse)
                {
                    entity.MoveControl.ResetNavigator();
                }

                entity.MajorStateMachine.ReselectState();
                // Setting Finish stops both branches from running again, while Excute keeps
                // returning true.
                subState = AvoidBuildingObstacleSubState.Finish;
            }
        }

        return true;
    }

    /// <summary>
    /// 退出状态
    /// </summary>
    public void Exit()
    {
        entity.BlockLastPoint(3.0f);
    }

    /// <summary>
    /// 尝试进入避障状态
    /// </summary>
    private void TryEnterAvoidObstacle()
    {
        Vector3 forward = entity.AITrans.forward;
        // Only two directions are tried: 0° (ahead) and then 180° (behind). Because the loop is
        // bounded by angle.Length, only the first two isReverse flags are read, so only the
        // backward move runs in reverse.
        float[] angle = new float[2] { 0.0f, 180.0f };
        bool[] isReverse = new bool[4] { false, true, false, false };
        Vector3 curPos = entity.AITrans.position;
        float maxDis = entity.TankApproximatelySize.z;
        // The probe distance is random between half and all of the tank's length; for example, a
        // length of 6 gives 3 to 6 units, used both for the target point and for the ray length.
        float hitDis = UnityEngine.Random.Range(maxDis * 0.5f, maxDis * 1.0f);
        int layer = (int)LayerMgr.LayerMask_Tank | (int)LayerMgr.LayerMask_Building | (int)LayerMgr.LayerMask_InvisibleWall;
        bool isSustess = false;

        // Computed once before the loop; it decides whether the NavMesh raycast below is applied
        // at all.
        bool isValidNavArea = TerrainUtils.IsInValidNavArea(entity.AITrans.position);
        float width = entity.TankApproximatelySize.x;

        for (int i = 0; i < angle.Length; ++i)
        {
            bool canAvoid = true;
            float avoidAngle = angle[i];
            bool isReverseTemp = isReverse[i];

            // Rotates the tank's forward vector about its up axis, so 180° yields the direction
            // straight behind.
            Vector3 avoidAngleDir = MathUtil.RotateVector3(forward, entity.AITrans.up, avoidAngle);
            Vector3 targetPos = curPos + avoidAngleDir.normalized * hitDis;
            targetPos = TerrainUtils.SearchTerrainSurface(targetPos);

            // Rays start at the centre and at half the width to each side, sweeping a corridor as
            // wide as the tank; for example, a width of 4 places the side origins 2 units left and
            // right.
            Vector3[] hitRayOriginArray = new Vector3[3]
            {
                curPos,
                curPos + entity.AITrans.right * width * 0.5f,
                curPos + entity.AITrans.right * -width * 0.5f,
            };

            for (int r = 0; r < hitRayOriginArray.Length; ++r)
            {
                Ray ray = new Ray(hitRayOriginArray[r], avoidAngleDir);
                // Any hit on a tank, building or invisible-wall collider within hitDis rejects
                // this direction and skips the remaining rays.
                if (Physics.Raycast(ray, out RaycastHit hitInfo, hitDis, layer))
                {
                    canAvoid = false;
                    break;
                }
            }

            if (canAvoid)
            {
                if (isValidNavArea)
                {
                    NavMeshHit navMeshHit;
                    // NavMesh.Raycast returns true when the straight path from curPos to targetPos
                    // leaves the navmesh; the area mask -1 includes all areas.
                    bool isTouchBarrier = NavMesh.Raycast(curPos, targetPos, out navMeshHit, -1);
                    if (isTouchBarrier)
                    {
                        canAvoid = false;
                    }
                }
            }

            if (canAvoid)
            {
                subState = AvoidBuildingObstacleSubState.Moving;
                moveToTargetPos = targetPos;
                isMoveReverse = isReverseTemp;
                // Resets the timer so SubStateSustain now measures time spent moving.
                enterSubStateTime = Time.time;

                if (isMoveReverse)
                {
                    entity.MoveControl.StartMoveReverse(moveToTargetPos);
                }
                else
                {
                    entity.MoveControl.StartMove(moveToTargetPos, true);
                }
                isSustess = true;
                break;
            }
        }

        // Reached only when both directions were rejected; Finish is set before entering idle.
        if (!isSustess)
        {
            subState = AvoidBuildingObstacleSubState.Finish;
            var idleState = entity.InstanceState<AITankState_Idle>();
            entity.MajorStateMachine.EnterState(idleState);
        }
    }
}
