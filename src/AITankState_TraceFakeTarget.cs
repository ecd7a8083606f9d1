/*
 * Moves a tank toward where its target was last seen before being exposed, preferring a
 * tactical-area attack point. Enter starts the move, idles the turret, sets a random 8–12 second
 * limit and subscribes OnBeAttackAction, which Exit removes. Excute reselects on a 4-second
 * retargeting search, when the target is exposed, when movement stops, or on timeout after
 * clearing the target. FindMoveDestPosition ranks up to three usable attack points by distance
 * from the tank and picks one at random, weighted by one over that distance.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 追踪假目标状态
/// </summary>
public class AITankState_TraceFakeTarget : IAITankState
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
    /// 上次检查目标状态的时间
    /// </summary>
    private float lastSearchTargetTime;

    /// <summary>
    /// 上次选中的攻击点的索引
    /// </summary>
    private int lastSucAreaId = -1;

    /// <summary>
    /// 状态类型
    /// </summary>
    public AITankStateType StateType
    {
        get { return AITankStateType.TraceFakeTarget; }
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
        // Reset on every entry; FindMoveDestPosition sets it only when an area is actually chosen.
        lastSucAreaId = -1;

        AITankStateMachine stateMachine = entity.MajorStateMachine;
        // If the tank was already moving, it passes false to StartMove's second argument; from a
        // standstill it passes true.
        if (entity.MoveControl.IsMoving)
        {
            // 之前就在移动
            MoveToTarget(false);
        }
        else
        {
            MoveToTarget(true);
        }

        stateMachine.TurretStateMachine.EnterState(entity.InstanceState<AITankTurretState_Idle>());

        // 初始化数据
        enterStateTime = Time.time;
        sustain = UnityEngine.Random.Range(8.0f, 12.0f);

        // Must stay paired with the removal in Exit, or a handler would remain on the entity after
        // the state ends.
        entity.OnBeAttackAction += OnBeAttackAction;

        lastSearchTargetTime = Time.time;
        stateMachine.AIEntity.IgnoreStateList.Clear();
    }

    /// <summary>
    /// 自动移动到目标的身边
    /// </summary>
    private void MoveToTarget(bool lookTargetImmediately)
    {
        // Without a target the destination stays at the tank's own position, after an error is
        // logged.
        Vector3 tarPos = entity.AITrans.position;
        if (entity.HasTarget)
        {
            tarPos = FindMoveDestPosition(entity.AttackTargetPositionBeforeExposed);
        }
        else
        {
            Debugger.LogError("状态跳转错误,本状态期望是在有目标的前提下才能进入!");
        }

        entity.MoveControl.StartMove(tarPos, lookTargetImmediately);
    }

    /// <summary>
    /// 执行状态
    /// </summary>
    public bool Excute()
    {
        if (entity.HasTarget)
        {
            // 炮塔瞄准目标
            entity.MajorStateMachine.TurretStateMachine.UpdateAimTarget();

            // 检查是否需要重新选择目标
            if (Time.time - lastSearchTargetTime > 4.0f)
            {
                lastSearchTargetTime = Time.time;

                entity.MajorStateMachine.SearchTargetStateMachine.SearchTargetByWeight(null);
                entity.MajorStateMachine.ReselectState();
                return false;
            }

            if (entity.AttackTargetEntity.IsExposed)
            {
                entity.MajorStateMachine.ReselectState();
                return false;
            }
        }

        if (!entity.MoveControl.IsMoving)
        {
            entity.MajorStateMachine.ReselectState();
            return false;
        }

        // On timeout the target is cleared first, so the reselect does not see the same unexposed
        // target again.
        if (Time.time - enterStateTime > sustain)
        {
            // 没有看到假目标 进入idle继续等待
            // 必须清目标
            if (entity.HasTarget)
            {
                entity.SetAttackTarget(null);
            }

            entity.MajorStateMachine.ReselectState();
            return false;
        }

        return true;
    }

    /// <summary>
    /// 退出状态
    /// </summary>
    public void Exit()
    {
        entity.OnBeAttackAction -= OnBeAttackAction;
    }

    /// <summary>
    /// 寻找一个合适的点去移动
    /// </summary>
    private Vector3 FindMoveDestPosition(Vector3 tarPos)
    {
        Vector3 retPos = tarPos;
        // Without an area manager, the destination is the terrain surface below the remembered
        // target position.
        if (!MonoSingleton<AITacticAreaMgr>.Exist())
        {
            // 如果战略区域不存在,那么就只能是瞄准目标的位置
            return TerrainUtils.SearchTerrainSurface(tarPos);
        }

        int layer = (int)LayerMgr.LayerMask_Environment;
        Vector3 curPos = entity.AITrans.position;
        float cur2AttackSqrDis = (curPos - tarPos).sqrMagnitude;
        List<MoveDestPosInfo> chooseAreaList = new List<MoveDestPosInfo>();
        int maxChooseAreaCount = 3;

        // 候选点不能离得太远
        float maxMoveSqrDis = entity.TankEntity.Proxy.SightRange;
        maxMoveSqrDis *= maxMoveSqrDis;

        List<AITacticArea> areaList = MonoSingleton<AITacticAreaMgr>.Inst.AreaList;
        for (int i = 0; i < areaList.Count; ++i)
        {
            AITacticArea area = areaList[i];
            if (MonoSingleton<AITacticAreaMgr>.Inst.IsAreaBlocking(i))
            {
                continue;
            }

            // While IsBlockPoint is set, the attack point chosen last time is skipped.
            if (entity.IsBlockPoint && entity.IsSameAsLastChooseAttackPoint(area.AttackPoint))
            {
                continue;
            }

            Vector3 curDir = area.AttackPoint - curPos;
            float curSqrDis = curDir.sqrMagnitude;
            if (curSqrDis > maxMoveSqrDis)
            {
                continue;
            }

            // Once three candidates are held, a point is skipped unless it is strictly closer than
            // the farthest candidate, which avoids a raycast.
            if (chooseAreaList.Count >= maxChooseAreaCount)
            {
                if (curSqrDis >= chooseAreaList[chooseAreaList.Count - 1].cur2AttackSqrDis)
                {
                    // 如果队列已满 那么就判断当前距离是否小于最后一个值的距离
                    continue;
                }
            }

            Vector3 tarDir = tarPos - area.AttackPoint;
            float tarSqrDis = tarDir.sqrMagnitude;
            float tarDis = Mathf.Sqrt(tarSqrDis);
            // Casts from the attack point toward the remembered target position against the
            // environment layer; any hit means the view is blocked and the point is discarded.
            if (Physics.Raycast(area.AttackPoint, tarDir, tarDis, layer))
            {
                continue;
            }

            MoveDestPosInfo info = new MoveDestPosInfo();
            info.id = i;
            info.position = area.AttackPoint;
            info.cur2AttackSqrDis = curSqrDis;

            // 排序

            int insertIdx = chooseAreaList.Count;
            // Inserts before the first strictly farther entry, keeping the list sorted
            // nearest-first, with ties placed after existing equals.
            for (int j = 0; j < chooseAreaList.Count; ++j)
            {
                if (chooseAreaList[j].cur2AttackSqrDis > curSqrDis)
                {
                    insertIdx = j;
                    break;
                }
            }
            chooseAreaList.Insert(insertIdx, info);

            // Drops the farthest entries so at most maxChooseAreaCount remain.
            while (chooseAreaList.Count > maxChooseAreaCount)
            {
                chooseAreaList.RemoveAt(chooseAreaList.Count - 1);
            }
        }

        if (chooseAreaList.Count > 0)
        {
            // 计算概率 
            float sqrDisSum = 0.0f;
            // Each weight is one over the distance; for example, distances 10, 20 and 40 give
            // weights 0.1, 0.05 and 0.025, summing to 0.175, or roughly 57%, 29% and 14%.
            for (int i = 0; i < chooseAreaList.Count; ++i)
            {
                float dis = Mathf.Sqrt(chooseAreaList[i].cur2AttackSqrDis);
                chooseAreaList[i].chooseProb = 1.0f / dis;
                sqrDisSum += chooseAreaList[i].chooseProb;
            }

            // 进行随机选择
            float randomSel = UnityEngine.Random.Range(0.0f, sqrDisSum);
            // Walks the list subtracting each weight from the draw until the remaining draw falls
            // within an entry's weight.
            for (int i = 0; i < chooseAreaList.Count; ++i)
            {
                float prob = chooseAreaList[i].chooseProb;
                if (randomSel <= prob)
                {
                    // 本次选中
                    lastSucAreaId = chooseAreaList[i].id;
                    retPos = chooseAreaList[i].position;
                    entity.lastChooseAttackPoint = retPos;
                    // The chosen area is passed to BlockTacticArea with 5.0, and IsAreaBlocking is
                    // checked at the top of this loop.
                    MonoSingleton<AITacticAreaMgr>.Inst.BlockTacticArea(lastSucAreaId, 5.0f);
                    break;
                }

                randomSel -= prob;
            }
        }

        // Whether or not an area was picked, the result is snapped to the terrain surface.
        return TerrainUtils.SearchTerrainSurface(retPos);
    }

    /// <summary>
    /// 挨打动作
    /// </summary>
    private void OnBeAttackAction(int attackerId)
    {
        // Reacts only while a target is held. A missing or non-enemy attacker, or the current
        // target, is ignored.
        if (entity.HasTarget)
        {
            // 被打
            ObjectEntity attacker = MonoSingleton<BattlefieldUnitsMgr>.Inst.GetAliveEntity(attackerId);
            if (attacker == null || !entity.IsEnemy(attacker) || attacker == entity.AttackTargetEntity)
            {
                return;
            }

            // Both branches switch the target to the attacker and reselect; for an unexposed
            // attacker, its current position is also stored as the position MoveToTarget reads.
            if (attacker.IsExposed)
            {
                entity.SetAttackTarget(attacker);
                entity.MajorStateMachine.ReselectState();
            }
            else
            {
                // 不改变之前的目标 只记录伤害来敌  让AITargetEvaluateState去判断挨打和之前的目标之间的优先级
                // 只记录 之前暴露过的位置信息
                entity.SetAttackTarget(attacker);
                entity.AttackTargetPositionBeforeExposed = attacker.EntityTrans.position;
                entity.MajorStateMachine.ReselectState();
            }
        }
    }

    /// <summary>
    /// 协战区域信息
    /// </summary>
    public class MoveDestPosInfo
    {
        public int id;
        public Vector3 position;
        public float cur2AttackSqrDis;
        /// <summary>
        /// Unnormalised weight equal to one over the distance; the draw is taken over the sum of
        /// all weights.
        /// </summary>
        public float chooseProb;
    }
}
