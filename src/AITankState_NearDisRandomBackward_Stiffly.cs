/*
 * Backs the tank away from its target like AITankState_NearDisRandomBackward, but with a narrower
 * turn of up to 4 degrees and a random 15–30 unit distance. A missing target counts as blocked, so
 * the state adds itself to the ignore list and reselects without moving. Excute then aims the
 * turret and ends the state when the target is lost, the tank stops, or the 8–12 second end time
 * passes.
 */
using UnityEngine;
using UnityEngine.AI;
/// <summary>
/// 近距离随机后退 (油门状态)
/// start：坦克处于近距离 (条件：跳转到本状态需满足近距离条件)
/// 玩法：后退，射线探测有无障碍物，有障碍则放弃本状态
/// exit：8-12秒后重新选择状态
/// </summary>
public class AITankState_NearDisRandomBackward_Stiffly : IAITankState
{
    AITankEntity entity;
    float enterStateTime;
    float sustain;
    float exitTime;
    bool isFirstExcuteAfterEnter;

    public AITankStateType StateType
    {
        get { return AITankStateType.NearDisRandomBackward_Stiffly; }
    }

    public int Substep { get; private set; }

    public void Enter(AITankEntity entity)
    {
        var parent = entity.MajorStateMachine;

        this.entity = entity;
        enterStateTime = Time.time;
        sustain = UnityEngine.Random.Range(8f, 12f);
        // End time is fixed here from the random 8–12 second sustain.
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
            // A target ahead (positive dot product) selects reverse gear along -forward; a target
            // behind keeps forward gear, so either way the tank moves away from it.
            isReverse = Vector3.Dot(curFwd, formTarDirection) > 0;

            var reverseFwd = isReverse ? -curFwd : curFwd;
            var devDeg = UnityEngine.Random.Range(-4f, 4f);
            var deviationDir = MathUtil.RotateVector3(reverseFwd, entity.AITrans.up, devDeg);
            // 范围在 15 到 30
            var logicDis = UnityEngine.Random.Range(15f, 30f);

            // 射线瞅一瞅背后有没有障碍
            var triggerDir = MathUtil.RotateVector3(deviationDir, entity.AITrans.up, 90);
            var _mask = (int)LayerMgr.LayerMask_Tank | (int)LayerMgr.LayerMask_Building | (int)LayerMgr.LayerMask_InvisibleWall;
            var tankApproximatelySize = entity.TankApproximatelySize;
            // Diagonal of the footprint; the side rays start half of it to either side, for
            // example 2.5 units each way for a 3 by 4 footprint.
            var halfSize = Mathf.Sqrt(tankApproximatelySize.x * tankApproximatelySize.x + tankApproximatelySize.z * tankApproximatelySize.z);
            var rays = new Vector3[] { curPos, curPos + triggerDir * halfSize * 0.5f, curPos + triggerDir * -halfSize * 0.5f };
            for (int i = 0; i < rays.Length; i++)
            {
                Ray ray = new Ray(rays[i], deviationDir);
                RaycastHit hit;
                // The same random distance is both the ray length and the destination offset, so
                // the whole backing path is probed.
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
            // A missing target is handled as a block, so no move is issued.
            isBlock = true;
            Debugger.LogError("状态进入错误,本状态进入必须有目标存在!");
        }

        NavMeshHit hitOnMesh;
        if (!isBlock)
        {
            // True from NavMesh.Raycast means the straight navmesh path is interrupted.
            var hasObstacle = NavMesh.Raycast(curPos, dstPos, out hitOnMesh, NavMesh.AllAreas);
            if (hasObstacle)
            {
                isBlock = true;
            }
        }

        if (isBlock)
        {
            // This state is recorded in the ignore list before reselecting; a later successful
            // start clears the list.
            parent.AIEntity.IgnoreStateList.Add(StateType);
            entity.MajorStateMachine.ReselectState();
            return;
        }

        {
            if (isReverse)
            {
                entity.MoveControl.StartMoveReverse(dstPos);
            }
            else
            {
                entity.MoveControl.StartMove(dstPos);
            }
            parent.AIEntity.IgnoreStateList.Clear();
        }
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

        // Stopping for any reason, arrival included, ends the state before the end time.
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
