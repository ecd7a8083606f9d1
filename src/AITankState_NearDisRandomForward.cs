/*
 * Drives an AI tank 25 units straight ahead or straight back, whichever way faces its attack
 * target, with a small random heading jitter, and holds that move for 8 to 12 seconds. Enter only
 * records the timing and arms a flag, so the path probing runs on the first Excute after entry.
 * The probe casts three parallel physics rays across the tank's width and then a NavMesh ray. If
 * either is blocked, the state adds itself to the entity's ignore list and asks the state machine
 * to choose again. Later ticks keep the turret aiming and leave once the target is gone, the move
 * has stopped, or the time runs out.
 */
using UnityEngine;
using PelraRix;
public class AITankState_NearDisRandomForward : IAITankState, IAIBasicState
{
    private AITankEntity entity;

    private float enterStateTime;
    private float sustain;
    private float exitTime;

    /// <summary>
    /// Set by Enter and cleared by the first Excute, so the destination probe runs exactly once per
    /// entry.
    /// </summary>
    private bool isFirstExcuteAfterEnter;

    public AITankState_NearDisRandomForward()
    {

    }

    public AITankStateType StateType
    {
        get { return AITankStateType.NearDisRandomForward; }
    }

    public int Substep { get; private set; }

    public void Enter(AITankEntity entity)
    {
        AITankStateMachine stateMachine = entity.MajorStateMachine;
        this.entity = entity;
        enterStateTime = UnityEngine.Time.time;
        // Random hold time in seconds. For example, entering at time 100 with 9.5 gives an exit
        // time of 109.5, which Excute compares against every tick.
        sustain = UnityEngine.Random.Range(8f, 12f);
        exitTime = enterStateTime + sustain;
        isFirstExcuteAfterEnter = true;
    }

    private void FirstExcuteAfterEnter()
    {
        AITankStateMachine stateMachine = entity.MajorStateMachine;

        Vector3 curPos = entity.AITrans.position;
        Vector3 nextPos = curPos;

        bool foundProperDest = false;
        bool physicsBlocked = false;
        bool isForward = false;
        if (entity.AttackTarget != null)
        {
            Vector3 forward = entity.AITrans.forward;
            Vector3 directionToTarget = entity.AttackTarget.position - curPos;
            // A positive dot product means the target lies in front of the tank, so it drives
            // forward; otherwise the search and the move both go backwards.
            isForward = Vector3.Dot(forward, directionToTarget) > 0;

            Vector3 searchForward = isForward ? forward : -forward;

            //可行解
            float angle = UnityEngine.Random.Range(-8f, 8f);
            Vector3 candidateForward = MathUtil.RotateVector3(searchForward, entity.AITrans.up, angle);

            float detectDis = 25;

            // Perpendicular to the move direction about the tank's up axis; it offsets the two
            // side rays.
            Vector3 anoForward = MathUtil.RotateVector3(candidateForward, entity.AITrans.up, 90);
            int layerMask_ForMove = (int)LayerMgr.LayerMask_Tank | (int)LayerMgr.LayerMask_Building | (int)LayerMgr.LayerMask_InvisibleWall;
            // Diagonal of the horizontal footprint. For example, a 3 by 4 footprint gives 5, so
            // the side rays start 2.5 units either side of the centre.
            float detectSize = Mathf.Sqrt(entity.TankApproximatelySize.x * entity.TankApproximatelySize.x + entity.TankApproximatelySize.z * entity.TankApproximatelySize.z);

            RaycastHit hitInfo;
            // Casting from the centre and from both sides checks a corridor about the tank's width
            // rather than a thin line; the first hit ends the loop.
            Vector3[] detectList = new Vector3[3] { curPos, curPos + anoForward * detectSize * 0.5f, curPos + anoForward * -detectSize * 0.5f };
            for (int i = 0; i < detectList.Length; i++)
            {
                Ray ray = new Ray(detectList[i], candidateForward);
                if (Physics.Raycast(ray, out hitInfo, detectDis, layerMask_ForMove))
                {
                    physicsBlocked = true;
                    break;
                }
            }

            //寻找可到达的落点
            nextPos = curPos + candidateForward.normalized * detectDis;
            nextPos = TerrainUtils.SearchTerrainSurface(nextPos);
        }
        else
        {
            nextPos.x += UnityEngine.Random.Range(30, 50) * (UnityEngine.Random.Range(0, 100) > 50 ? 1 : -1);
            nextPos.z += UnityEngine.Random.Range(-50, 50);

            Debugger.LogError("状态进入错误,本状态进入必须有目标存在!");
        }

        UnityEngine.AI.NavMeshHit navMeshHit = default(UnityEngine.AI.NavMeshHit);
        // The NavMesh ray is tried only when no physics ray hit. NavMesh.Raycast returns true when
        // the straight path is cut, so a clear path means the destination is usable.
        if (!physicsBlocked)
        {
            foundProperDest = !UnityEngine.AI.NavMesh.Raycast(curPos, nextPos, out navMeshHit, UnityEngine.AI.NavMesh.AllAreas);
        }

        if (!foundProperDest)//如果在候选的角度上 找不到避让的区域 就不选这个移动方式
        {
            // Listing this state as ignored stops the reselection from choosing it again straight
            // away.
            entity.MajorStateMachine.AIEntity.IgnoreStateList.Add(StateType);
            entity.MajorStateMachine.ReselectState();
            return;
        }

        if (isForward)
        {
            entity.MoveControl.StartMove(nextPos, false);
        }
        else
        {
            entity.MoveControl.StartMoveReverse(nextPos);
        }

        // A successful start clears the ignore list, so states skipped earlier become eligible
        // again.
        stateMachine.AIEntity.IgnoreStateList.Clear();

    }

    public bool Excute()
    {
        // Excute returns true only while the state keeps running. Every path that reselects
        // returns false, and so does this setup tick.
        if (isFirstExcuteAfterEnter)
        {
            isFirstExcuteAfterEnter = false;
            FirstExcuteAfterEnter();
            return false;
        }

        if (!entity.HasTarget)
        {
            entity.MajorStateMachine.ReselectState();
            return false;
        }

        //炮台
        entity.MajorStateMachine.TurretStateMachine.UpdateAimTarget();

        if (!entity.MoveControl.IsMoving)
        {
            entity.MajorStateMachine.ReselectState();
            return false;
        }

        //持续到指定时间后退出
        if (UnityEngine.Time.time > exitTime)
        {
            entity.MajorStateMachine.ReselectState();
            return false;
        }

        return true;

    }

    public void Exit()
    {

    }
}
