/*
 * Drives the tank toward its attack target by way of a nearby tactic-area attack point with a
 * clear shot, chosen once at Enter. Enter picks the destination, starts the move, idles the turret
 * and copies the minimum and maximum distances from the state picker's entry condition. Excute
 * ends the state when the target is lost, the tank gets closer than the minimum, the maximum is
 * exceeded at a 2-second check, or the 8–12 second lifetime runs out.
 */
using System.Collections.Generic;
using UnityEngine;

public class AITankState_CloseToTarget : IAITankState
{
    AITankEntity entity;
    float enterStateTime;
    float sustain;

    float lastCheckMaxDisTime;
    /// <summary>
    /// These defaults disable both distance limits when no entry condition is supplied, because no
    /// squared distance can exceed MaxValue or fall below MinValue.
    /// </summary>
    float maxSqrDis = float.MaxValue;
    float minSqrDis = float.MinValue;

    /// <summary>
    /// Index of the area chosen by the last search; reset to -1 on each Enter.
    /// </summary>
    int lastSucAreaId = -1;
    const float AreaBlockSustain = 5;
    const float CheckMaxDisIntervalTime = 2;

    public AITankStateType StateType
    {
        get { return AITankStateType.CloseToTarget; }
    }

    public int Substep { get; private set; }

    public void Enter(AITankEntity entity)
    {
        var parent = entity.MajorStateMachine;

        this.entity = entity;
        lastSucAreaId = -1;
        // Without a target the move is issued toward the tank's own position.
        Vector3 tarPos = entity.AITrans.position;
        if (entity.AttackTarget != null)
        {
            tarPos = FindMoveDestPosition(entity.AttackTarget.position);
        }
        else
        {
            Debugger.LogError("状态跳转错误,本状态期望是在有目标的前提下才能进入!");
        }
        entity.MoveControl.StartMove(tarPos);
        // 首先切换炮塔状态到idle
        parent.TurretStateMachine.EnterState(entity.InstanceState<AITankTurretState_Idle>());
        enterStateTime = Time.time;
        sustain = UnityEngine.Random.Range(8f, 12f);
        lastCheckMaxDisTime = Time.time;
        if (parent.StatePicker != null)
        {
            var cond = parent.StatePicker.GetStateEnterCond(StateType);
            if (cond != null)
            {
                maxSqrDis = cond.MaxDistance * cond.MaxDistance;
                minSqrDis = cond.MinDistance * cond.MinDistance;
            }
        }
        entity.IgnoreStateList.Clear();
    }

    public bool Excute()
    {
        if (!entity.HasTarget)
        {
            entity.MajorStateMachine.ReselectState();
            return false;
        }

        float sqrDis = entity.SqrDistanceToTarget();
        if (sqrDis < minSqrDis)
        {
            entity.MajorStateMachine.ReselectState();
            return false;
        }

        // The maximum distance is tested only every 2 seconds, while the minimum is tested on
        // every call.
        if (Time.time - lastCheckMaxDisTime > CheckMaxDisIntervalTime)
        {
            lastCheckMaxDisTime = Time.time;
            if (sqrDis > maxSqrDis)
            {
                entity.MajorStateMachine.ReselectState();
                return false;
            }
        }

        if (Time.time - enterStateTime > sustain)
        {
            entity.MajorStateMachine.ReselectState();
            return false;
        }

        return true;
    }

    public void Exit()
    {
    }

    /// <summary>
    /// Candidate attack point with its squared distance from the tank and its weight in the random
    /// pick.
    /// </summary>
    public class MoveDestPosInfo
    {
        public int id;
        public Vector3 position;
        public float cur2AttackSqrDis;
        public float chooseProb;
    }
    /// <summary>
    /// 寻找局部传送点
    /// </summary>
    private Vector3 FindMoveDestPosition(Vector3 tarPos)
    {
        Vector3 ret = tarPos;
        if (!MonoSingleton<AITacticAreaMgr>.Exist())
        {
            return TerrainUtils.SearchTerrainSurface(tarPos);
        }
        int _mask = (int)LayerMgr.LayerMask_Environment;
        var selfPos = entity.AITrans.position;
        List<MoveDestPosInfo> areaInfoList = new List<MoveDestPosInfo>();
        // Keeps only the 3 candidates nearest the tank, sorted by that distance.
        int minKeepNum = 3;
        // 生成传送点区域数据
        var areaInfos = MonoSingleton<AITacticAreaMgr>.Inst.AreaList;
        for (int i = 0; i < areaInfos.Count; i++)
        {
            var area = areaInfos[i];
            if (MonoSingleton<AITacticAreaMgr>.Inst.IsAreaBlocking(i)) continue;
            // When the entity reports a blocked point, the attack point it chose last time is
            // skipped.
            if (entity.IsBlockPoint && entity.IsSameAsLastChooseAttackPoint(area.AttackPoint)) continue;
            var att2TarVector = tarPos - area.AttackPoint;
            var att2TarSqrDis = att2TarVector.sqrMagnitude;
            var att2CurSqrDis = (area.AttackPoint - tarPos).sqrMagnitude;
            var cur2AttackSqrDis = (area.AttackPoint - selfPos).sqrMagnitude;
            // 攻击点到目标或到自身的距离至少有一个在100m以内
            if (att2CurSqrDis > 10000 && cur2AttackSqrDis > 10000) continue;
            // 先做次数限制
            if (areaInfoList.Count >= minKeepNum && cur2AttackSqrDis >= areaInfoList[areaInfoList.Count - 1].cur2AttackSqrDis) continue;
            // 射线检测
            var attToTarDis = Mathf.Sqrt(att2TarSqrDis);
            // Once three candidates are held, a farther point has already been skipped before this
            // raycast. The cast requires no environment geometry between the attack point and the
            // target.
            var isBlock = Physics.Raycast(area.AttackPoint, att2TarVector, attToTarDis, _mask);
            if (isBlock) continue;

            {
                var info = new MoveDestPosInfo();
                info.position = area.AttackPoint;
                info.cur2AttackSqrDis = cur2AttackSqrDis;
                info.id = i;
                // The insertion keeps the list in ascending distance, with an equal distance going
                // after existing entries; the farthest entry is dropped once more than 3 are held.
                int insertIndex = areaInfoList.Count;
                for (int j = 0; j < areaInfoList.Count; j++)
                {
                    if (areaInfoList[j].cur2AttackSqrDis > cur2AttackSqrDis)
                    {
                        insertIndex = j;
                        break;
                    }
                }

                areaInfoList.Insert(insertIndex, info);
                while (areaInfoList.Count > minKeepNum)
                {
                    areaInfoList.RemoveAt(areaInfoList.Count - 1);
                }
            }
        }

        if (areaInfoList.Count > 0)
        {
            var accumulate = 0f;
            for (int i = 0; i < areaInfoList.Count; i++)
            {
                var dis = Mathf.Sqrt(areaInfoList[i].cur2AttackSqrDis);
                // Weights are inverse distances, so nearer points are likelier. Distances 10, 20
                // and 40 give 0.1, 0.05 and 0.025, summing to 0.175. A draw of 0.12 passes the
                // first (0.12 > 0.1), becomes 0.02 and picks the second.
                areaInfoList[i].chooseProb = 1 / dis;
                accumulate += areaInfoList[i].chooseProb;
            }
            var random = UnityEngine.Random.Range(0, accumulate);
            for (int i = 0; i < areaInfoList.Count; i++)
            {
                var prob = areaInfoList[i].chooseProb;
                if (random <= prob)
                {
                    lastSucAreaId = areaInfoList[i].id;
                    ret = areaInfoList[i].position;
                    entity.lastChooseAttackPoint = ret;
                    // The chosen area is blocked for AreaBlockSustain, and the point is stored on
                    // the entity so a later search can skip it.
                    MonoSingleton<AITacticAreaMgr>.Inst.BlockTacticArea(lastSucAreaId, AreaBlockSustain);
                    break;
                }
                random -= prob;
            }
        }
        // With no candidate, the target's own position is snapped to the terrain surface instead.
        return TerrainUtils.SearchTerrainSurface(ret);
    }
}
