/*
 * Pauses a tank that is jammed among others, then picks an escape move for it. Enter counts
 * entries within 1 unit of a recorded spot and hands off to break-away once that count reaches 3;
 * otherwise it stops moving and steering and sets an exit time 1–2 seconds ahead. Excute keeps the
 * turret aiming while the pause lasts. After the exit time, it checks ahead and then behind over a
 * random 3–10 unit distance using physics and NavMesh raycasts. The first clear direction is
 * passed through Init to the AvoidObstacle state, which makes the move; if both are blocked the
 * tank goes idle.
 */
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// 避障状态
/// </summary>
public class AITankState_AvoidCrowd : IAITankState
{
    private AITankEntity entity;

    /// <summary>
    /// 进入状态的时刻
    /// </summary>
    private float enterStateTime;

    /// <summary>
    /// 该状态持续的时间
    /// </summary>
    private float sustain;

    /// <summary>
    /// Absolute time at which the pause ends, equal to enterStateTime plus sustain.
    /// </summary>
    private float exitTime;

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
        get { return AITankStateType.AvoidCrowd; }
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
    /// 进入状态
    /// </summary>
    public void Enter(AITankEntity entity)
    {
        this.entity = entity;

        AITankStateMachine stateMachine = entity.MajorStateMachine;

        Vector3 curPos = entity.AITrans.position;
        // A squared distance below 1 means within 1 unit, a tighter radius than the 2 units used
        // by the building-obstacle state.
        if ((curPos - occurPos).sqrMagnitude < 1.0f)
        {
            occurCntAtSamePos += 1;
        }
        else
        {
            occurPos = curPos;
            occurCntAtSamePos = 0;
        }

        // The counter persists on this instance between Enter calls, and the early return skips
        // stopping movement and setting the timers.
        if (occurCntAtSamePos >= 3)
        {
            var breakAwayState = entity.InstanceState<AITankState_BreakAway>();
            entity.MajorStateMachine.EnterState(breakAwayState);
            return;
        }

        // Unlike the building and pending states, this passes false to StopMove and does not reset
        // the navigator.
        entity.MoveControl.StopMove(false);
        entity.SteerControl.StopSteer();

        enterStateTime = Time.time;
        sustain = UnityEngine.Random.Range(1.0f, 2.0f);
        exitTime = enterStateTime + sustain;

        stateMachine.AIEntity.IgnoreStateList.Clear();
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

        // Once the pause ends, a new state is entered or idle is chosen, and false is returned.
        if (Time.time > exitTime)
        {
            TryEnterAvoidObstacle();
            return false;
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
        float[] angle = new float[2] { 0.0f, 180.0f };
        // The loop reads only the first two flags, so the 180° direction is the only one driven in
        // reverse.
        bool[] isReverse = new bool[4] { false, true, false, false };
        Vector3 curPos = entity.AITrans.position;
        // One random distance serves both as the target offset and as the ray length; for example,
        // 7 places the target 7 units away and every ray checks 7 units.
        float maxDis = UnityEngine.Random.Range(3.0f, 10.0f);
        int layer = (int)LayerMgr.LayerMask_Tank | (int)LayerMgr.LayerMask_Building | (int)LayerMgr.LayerMask_InvisibleWall;
        bool isSustess = false;

        float width = entity.TankApproximatelySize.x;

        for (int i = 0; i < angle.Length; ++i)
        {
            bool canAvoid = true;
            float avoidAngle = angle[i];
            bool isReverseTemp = isReverse[i];

            Vector3 avoidAngleDir = MathUtil.RotateVector3(forward, entity.AITrans.up, avoidAngle);
            Vector3 targetPos = curPos + avoidAngleDir.normalized * maxDis;
            targetPos = TerrainUtils.SearchTerrainSurface(targetPos);

            // The side origins use the tank's own right axis, so the corridor matches the tank's
            // width for both the forward and the backward direction.
            Vector3[] hitRayOriginArray = new Vector3[3]
            {
                curPos,
                curPos + entity.AITrans.right * width * 0.5f,
                curPos + entity.AITrans.right * -width * 0.5f,
            };

            for (int r = 0; r < hitRayOriginArray.Length; ++r)
            {
                Ray ray = new Ray(hitRayOriginArray[r], avoidAngleDir);
                if (Physics.Raycast(ray, out RaycastHit hitInfo, maxDis, layer))
                {
                    canAvoid = false;
                    break;
                }
            }

            if (canAvoid)
            {
                NavMeshHit navMeshHit;
                // Unlike the building-obstacle state, this NavMesh check runs without first
                // testing for a valid nav area.
                bool isTouchBarrier = NavMesh.Raycast(curPos, targetPos, out navMeshHit, -1);
                if (isTouchBarrier)
                {
                    canAvoid = false;
                }
            }

            if (canAvoid)
            {
                // Init must come before EnterState because AvoidObstacle.Enter reads the target
                // and direction that Init stores.
                AITankState_AvoidObstacle state = entity.InstanceState<AITankState_AvoidObstacle>();
                state.Init(targetPos, isReverseTemp);
                entity.MajorStateMachine.EnterState(state);
                isSustess = true;
                break;
            }
        }

        if (!isSustess)
        {
            var idleState = entity.InstanceState<AITankState_Idle>();
            entity.MajorStateMachine.EnterState(idleState);
        }
    }
}
