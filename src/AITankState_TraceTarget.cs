/*
 * Drives a tank toward its current target, preferring a tactical-area attack point near it. Enter
 * starts the move, idles the turret and sets a random 8–12 second limit. Excute reselects if the
 * target is lost, movement stops, a once-per-second check reports CanAttack, or the limit passes.
 * FindMoveDestPosition keeps up to four unblocked attack points within twice the tank-to-target
 * distance of the target that have a clear environment line to it. It orders them nearest-first
 * from the tank and picks one with weight one over that distance.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 追踪目标
/// </summary>
public class AITankState_TraceTarget : IAITankState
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
    private float lastCheckTargetTime;

    /// <summary>
    /// 上次选中的攻击点的索引
    /// </summary>
    private int lastSucAreaId = -1; 

    /// <summary>
    /// 状态类型
    /// </summary>
    public AITankStateType StateType
    {
        get { return AITankStateType.TraceTarget; }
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
        lastCheckTargetTime = Time.time;

        // This state clears the list through entity, while the other states reach it through
        // stateMachine.AIEntity.
        entity.IgnoreStateList.Clear();
    }

    /// <summary>
    /// 自动移动到目标的身边
    /// </summary>
    private void MoveToTarget(bool lookTargetImmediately)
    {
        Vector3 tarPos = entity.AITrans.position;
        if (entity.HasTarget)
        {
            // Uses the target's current transform position, unlike the fake-target state, which
            // uses the stored position from before exposure.
            tarPos = FindMoveDestPosition(entity.AttackTarget.position);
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
        // Checked first so the aiming and attack checks below always have a target.
        if (!entity.HasTarget)
        {
            entity.MajorStateMachine.ReselectState();
            return false;
        }

        // 能走到这里一定有目标
        // 炮塔瞄准目标
        entity.MajorStateMachine.TurretStateMachine.UpdateAimTarget();

        if (!entity.MoveControl.IsMoving)
        {
            entity.MajorStateMachine.ReselectState();
            return false;
        }

        // 检查是否可以开始攻击了
        if (Time.time - lastCheckTargetTime > 1.0f)
        {
            lastCheckTargetTime = Time.time;
            AIAttackTargetState attackState = entity.CheckAttackTargetState();
            if (attackState == AIAttackTargetState.CanAttack)
            {
                entity.MajorStateMachine.ReselectState();
                return false;
            }
        }

        // The limit is measured from Enter, regardless of how close the tank has come.
        if (Time.time - enterStateTime > sustain)
        {
            // 追踪时间太长 那么就reselect了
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

    }

    /// <summary>
    /// 寻找一个合适的点去移动
    /// </summary>
    private Vector3 FindMoveDestPosition(Vector3 tarPos)
    {
        Vector3 retPos = tarPos;
        if (!MonoSingleton<AITacticAreaMgr>.Exist())
        {
            // 如果战略区域不存在,那么就只能是瞄准目标的位置
            return TerrainUtils.SearchTerrainSurface(tarPos);
        }

        int layer = (int)LayerMgr.LayerMask_Environment;
        Vector3 curPos = entity.AITrans.position;
        // Multiplying the squared distance by 4 doubles the radius; for example, a tank 30 units
        // from the target gives 900 × 4 = 3600, admitting points within 60 units of the target.
        float cur2AttackSqrDis = (curPos - tarPos).sqrMagnitude * 4.0f; // 在至多2倍距离范围内的战略区域
        List<MoveDestPosInfo> chooseAreaList = new List<MoveDestPosInfo>();
        int maxChooseAreaCount = 4;

        List<AITacticArea> areaList = MonoSingleton<AITacticAreaMgr>.Inst.AreaList;
        for (int i = 0; i < areaList.Count; ++i)
        {
            AITacticArea area = areaList[i];
            if (MonoSingleton<AITacticAreaMgr>.Inst.IsAreaBlocking(i))
            {
                continue;
            }

            if (entity.IsBlockPoint && entity.IsSameAsLastChooseAttackPoint(area.AttackPoint))
            {
                continue;
            }

            Vector3 tarDir = tarPos - area.AttackPoint;
            float tarSqrDis = tarDir.sqrMagnitude;
            // Filters by distance from the target, while ordering below uses distance from the
            // tank.
            if (tarSqrDis > cur2AttackSqrDis)
            {
                continue;
            }

            Vector3 curDir = area.AttackPoint - curPos;
            float curSqrDis = curDir.sqrMagnitude;
            // With four candidates held, a point must be strictly closer to the tank than the
            // farthest one to continue.
            if (chooseAreaList.Count >= maxChooseAreaCount)
            {
                if (curSqrDis >= chooseAreaList[chooseAreaList.Count - 1].cur2AttackSqrDis)
                {
                    // 如果队列已满 那么就判断当前距离是否小于最后一个值的距离
                    continue;
                }
            }

            float tarDis = Mathf.Sqrt(tarSqrDis);
            // The raycast runs after the cheaper distance checks; any environment hit between the
            // point and the target discards it.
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
            // Sorted insertion keeps the list nearest-first, and the trim below caps it at four.
            for (int j = 0; j < chooseAreaList.Count; ++j)
            {
                if (chooseAreaList[j].cur2AttackSqrDis > curSqrDis)
                {
                    insertIdx = j;
                    break;
                }
            }
            chooseAreaList.Insert(insertIdx, info);

            while (chooseAreaList.Count > maxChooseAreaCount)
            {
                chooseAreaList.RemoveAt(chooseAreaList.Count - 1);
            }
        }

        if (chooseAreaList.Count > 0)
        {
            // 计算概率 
            float sqrDisSum = 0.0f;
            for (int i = 0; i < chooseAreaList.Count; ++i)
            {
                // For example, distances 5, 10, 20 and 20 give weights 0.2, 0.1, 0.05 and 0.05,
                // summing to 0.4, or 50%, 25%, 12.5% and 12.5%.
                float dis = Mathf.Sqrt(chooseAreaList[i].cur2AttackSqrDis);
                chooseAreaList[i].chooseProb = 1.0f / dis;
                sqrDisSum += chooseAreaList[i].chooseProb;
            }

            // 进行随机选择
            float randomSel = UnityEngine.Random.Range(0f, sqrDisSum);
            // Subtracts each weight from the draw until it falls within an entry's weight, which
            // selects that entry.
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

        // The result is snapped to the terrain surface, both for a chosen area and for the plain
        // target position.
        return TerrainUtils.SearchTerrainSurface(retPos);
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
