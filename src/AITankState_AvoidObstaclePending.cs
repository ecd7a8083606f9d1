/*
 * Holds a tank still for a random 2–6 seconds, or for a duration set through SetSustain, then
 * looks for a way out. It checks four directions in order: ahead, behind, right and left. For each
 * direction it casts three parallel physics rays over a random 5–10 unit distance, spread across a
 * width that depends on the direction, and then a NavMesh raycast to the target point. The first
 * clear direction is handed to the AvoidObstacle state through Init; if none is clear the tank
 * goes idle.
 */
using UnityEngine;
using UnityEngine.AI;

public class AITankState_AvoidObstaclePending : IAITankState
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
    /// 状态类型
    /// </summary>
    public AITankStateType StateType
    {
        get { return AITankStateType.AvoidObstaclePending; }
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

        entity.MoveControl.StopMove(true);
        entity.SteerControl.StopSteer();

        enterStateTime = Time.time;
        // Enter always assigns sustain here, so SetSustain takes effect only if it is called after
        // Enter.
        sustain = UnityEngine.Random.Range(2.0f, 6.0f);

        stateMachine.AIEntity.IgnoreStateList.Clear();
    }

    /// <summary>
    /// Overrides the pause length compared in Excute against enterStateTime.
    /// </summary>
    public void SetSustain(float sustain)
    {
        this.sustain = sustain;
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

        // After the pause, the state hands off to another state and returns false.
        if (Time.time - enterStateTime > sustain)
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
        float width = entity.TankApproximatelySize.x;
        float length = entity.TankApproximatelySize.z;
        // Directions are rotations of forward about up: 0° ahead, 180° behind, then 90° and -90°
        // to either side; only the 180° entry is marked reverse.
        float[] angle = new float[4] { 0.0f, 180.0f, 90.0f, -90.0f };
        // Forward and backward probes spread their rays over the tank's width, while sideways
        // probes spread over its length, so each corridor matches the tank's extent across that
        // path.
        float[] hitDis = new float[4] { width, width, length, length };
        bool[] isReverse = new bool[4] { false, true, false, false };
        Vector3 curPos = entity.AITrans.position;
        float maxDis = UnityEngine.Random.Range(5.0f, 10.0f);
        int layer = (int)LayerMgr.LayerMask_Tank | (int)LayerMgr.LayerMask_Building | (int)LayerMgr.LayerMask_InvisibleWall;
        bool isSustess = false;

        for (int i = 0; i < angle.Length; ++i)
        {
            bool canAvoid = true;
            float avoidAngle = angle[i];
            bool isReverseTemp = isReverse[i];
            float hitDisTemp = hitDis[i];

            Vector3 avoidAngleDir = MathUtil.RotateVector3(forward, entity.AITrans.up, avoidAngle);
            Vector3 targetPos = curPos + avoidAngleDir.normalized * maxDis;
            targetPos = TerrainUtils.SearchTerrainSurface(targetPos);

            // Cross(up, direction) is perpendicular to the travel direction in the tank's ground
            // plane. For the 90° probe this lies along the tank's forward-back axis, so the side
            // rays start half the tank's length ahead of and behind the centre.
            Vector3 sideDir = Vector3.Cross(entity.AITrans.up, avoidAngleDir).normalized;
            Vector3[] hitRayOriginArray = new Vector3[3]
            {
                curPos,
                curPos + sideDir * hitDisTemp * 0.5f,
                curPos + sideDir * -hitDisTemp * 0.5f,
            };

            for (int r = 0; r < hitRayOriginArray.Length; ++r)
            {
                Ray ray = new Ray(hitRayOriginArray[r], avoidAngleDir);
                // All three rays use maxDis, the same distance as the target offset, not the
                // spread width.
                if (Physics.Raycast(ray, out RaycastHit hitInfo, maxDis, layer))
                {
                    canAvoid = false;
                    break;
                }
            }

            if (canAvoid)
            {
                NavMeshHit navMeshHit;
                bool isTouchBarrier = NavMesh.Raycast(curPos, targetPos, out navMeshHit, -1);
                if (isTouchBarrier)
                {
                    canAvoid = false;
                }
            }

            if (canAvoid)
            {
                // Init runs before EnterState so AvoidObstacle.Enter moves to this target in the
                // chosen direction.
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
