/*
 * Backs the tank away from its target. On the first Excute call it picks a point 25 units away
 * along its facing axis, on the side away from the target and turned by up to 8 degrees, and
 * drives there in reverse or forward gear. Three parallel physics rays across the tank's width and
 * a navmesh ray must all be clear; otherwise the state records itself in the ignore list and
 * reselects. Later calls keep the turret aiming and end the state when the target is lost,
 * movement stops, or 8–12 seconds pass.
 */
using UnityEngine;
using UnityEngine.AI;
/// <summary>
/// 近距离随机后退 (油门状态)
/// start：坦克处于近距离 (条件：跳转到本状态需满足近距离条件)
/// 玩法：后退，射线探测有无障碍物，有障碍则放弃本状态
/// exit：8-12秒后重新选择状态
/// </summary>
public class AITankState_NearDisRandomBackward : IAITankState
{
    AITankEntity entity;
    float enterStateTime;
    float sustain;
    /// <summary>
    /// Absolute end time, computed once in Enter from the random sustain.
    /// </summary>
    float exitTime;
    bool isFirstExcuteAfterEnter;

    public AITankStateType StateType
    {
        get { return AITankStateType.NearDisRandomBackward; }
    }

    public int Substep { get; private set; }

    public void Enter(AITankEntity entity)
    {
        var parent = entity.MajorStateMachine;

        this.entity = entity;
        enterStateTime = Time.time;
        sustain = UnityEngine.Random.Range(8f, 12f);
        exitTime = enterStateTime + sustain;
        isFirstExcuteAfterEnter = true;
    }

    void FirstExcuteAfterEnter()
    {
        var parent = entity.MajorStateMachine;

        var curPos = entity.AITrans.position;
        var dstPos = curPos;
        bool isBlock = false;
        bool isReverse = false;
        if (entity.AttackTarget != null)
        {
            var curFwd = entity.AITrans.forward;
            var formTarDirection = entity.AttackTarget.position - curPos;
            // A positive dot product means the target is in front, so the tank backs up along
            // -forward in reverse; otherwise driving forward already leads away from it.
            isReverse = Vector3.Dot(curFwd, formTarDirection) > 0;

            var reverseFwd = isReverse ? -curFwd : curFwd;
            var devDeg = UnityEngine.Random.Range(-8f, 8f);
            var deviationDir = MathUtil.RotateVector3(reverseFwd, entity.AITrans.up, devDeg);
            var logicDis = 25f;

            // 射线瞅一瞅背后有没有障碍
            var triggerDir = MathUtil.RotateVector3(deviationDir, entity.AITrans.up, 90);
            // Only tanks, buildings and invisible walls block these rays; ground passability is
            // judged by the navmesh ray further down.
            var _mask = (int)LayerMgr.LayerMask_Tank | (int)LayerMgr.LayerMask_Building | (int)LayerMgr.LayerMask_InvisibleWall;
            var tankApproximatelySize = entity.TankApproximatelySize;
            // Diagonal of the tank's footprint, and the side rays start half of it to each side: a
            // 3 by 4 footprint gives 5, so rays start at the centre and 2.5 units to either side.
            var halfSize = Mathf.Sqrt(tankApproximatelySize.x * tankApproximatelySize.x + tankApproximatelySize.z * tankApproximatelySize.z);
            var rays = new Vector3[] { curPos, curPos + triggerDir * halfSize * 0.5f, curPos + triggerDir * -halfSize * 0.5f };
            for (int i = 0; i < rays.Length; i++)
            {
                Ray ray = new Ray(rays[i], deviationDir);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, logicDis, _mask))
                {
                    isBlock = true;
                    break;
                }
            }

            // 射线瞅一瞅地面怎么样
            dstPos = curPos + deviationDir.normalized * logicDis;
            dstPos = TerrainUtils.SearchTerrainSurface(dstPos);
        }
        else
        {
            // Without a target the destination is a random offset of 30–49 units on x with a
            // random sign and -50 to 49 on z; int Random.Range excludes its upper bound.
            dstPos.x += UnityEngine.Random.Range(30, 50) * (UnityEngine.Random.Range(0, 100) > 50 ? 1 : -1);
            dstPos.z += UnityEngine.Random.Range(-50, 50);
            Debugger.LogError("状态进入错误,本状态进入必须有目标存在!");
        }

        NavMeshHit hitOnMesh;
        if (!isBlock)
        {
            // NavMesh.Raycast returns true when the straight navmesh path is interrupted, which
            // counts as a block here.
            var hasObstacle = NavMesh.Raycast(curPos, dstPos, out hitOnMesh, NavMesh.AllAreas);
            if (hasObstacle)
            {
                isBlock = true;
            }
        }

        if (isBlock)
        {
            parent.AIEntity.IgnoreStateList.Add(StateType);
            entity.MajorStateMachine.ReselectState();
            return;
        }

        if (isReverse)
        {
            entity.MoveControl.StartMoveReverse(dstPos);
        }
        else
        {
            entity.MoveControl.StartMove(dstPos);
        }
        // A successful start clears the ignore list.
        parent.AIEntity.IgnoreStateList.Clear();
    }

    public bool Excute()
    {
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

        entity.MajorStateMachine.TurretStateMachine.UpdateAimTarget();

        // 没有找到合适的安全点 或者 因为体积原因会造成控制异常 让对象跳转会适当的状态
        if (!entity.MoveControl.IsMoving)
        {
            entity.MajorStateMachine.ReselectState();
            return false;
        }

        if (Time.time > exitTime)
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
