/*
 * Moves a tank that has a target to a tactic-area attack point lying beyond the target's sight
 * range but with a clear environment line to it. Every 2 seconds Excute rechecks the held
 * destination and searches again when there is none or it no longer fits. Every second it also
 * stops the tank early if its current position already meets those conditions. The state lasts 20
 * to 40 seconds and also reselects when the tank is hit, through a handler that is subscribed in
 * Enter and removed in Exit. If the search finds no candidate, the state adds itself to the ignore
 * list and reselects.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class AITankState_OverRangeTrace : IAITankState, IAIBasicState
{
    private AITankEntity entity;

    private float enterStateTime;
    private float sustain;

    private Vector3 destPosition = Vector3.zero;

    /// <summary>
    /// Marks destPosition as meaningful; reset on every Enter.
    /// </summary>
    private bool destChosen;

    private float lastCheckTargetTime;

    private float lastCheckIfCanStopMoveTime;

    public AITankState_OverRangeTrace()
    {

    }

    public AITankStateType StateType
    {
        get { return AITankStateType.OverRangeTrace; }
    }

    public int Substep { get; private set; }

    public void Enter(AITankEntity entity)
    {
        this.entity = entity;
        AITankStateMachine stateMachine = entity.MajorStateMachine;


        stateMachine.TurretStateMachine.EnterState(entity.InstanceState<AITankTurretState_Idle>());
        enterStateTime = UnityEngine.Time.time;
        sustain = UnityEngine.Random.Range(20f, 40f);

        // Zero makes the first Excute run CheckDestPosition at once, as long as more than 2
        // seconds of game time have passed.
        lastCheckTargetTime = 0;
        // Starting this from now makes the first stop check wait one second after entry.
        lastCheckIfCanStopMoveTime = UnityEngine.Time.time;
        destChosen = false;

        // Each Enter adds the handler once and Exit removes it, so the two must stay paired or the
        // handler would run more than once per hit.
        entity.OnBeAttackAction += OnBeAttackAction;
    }

    public bool Excute()
    {
        if (!entity.HasTarget)
        {
            entity.MajorStateMachine.ReselectState();
            return false;
        }

        entity.MajorStateMachine.TurretStateMachine.UpdateAimTarget();

        //每隔一段时间检查是否一切正常
        if (UnityEngine.Time.time - lastCheckTargetTime > 2f)
        {
            lastCheckTargetTime = UnityEngine.Time.time;
            CheckDestPosition();
        }


        if (UnityEngine.Time.time - lastCheckIfCanStopMoveTime > 1f)
        {
            lastCheckIfCanStopMoveTime = UnityEngine.Time.time;
            CheckIfCanStopMove();
        }


        //倘若还处于可视攻击范围状态超过时间   退出可视攻击范围状态
        if (UnityEngine.Time.time - enterStateTime > sustain)
        {
            entity.MajorStateMachine.ReselectState();
            return false;
        }

        return true;
    }

    public void Exit()
    {
        entity.OnBeAttackAction -= OnBeAttackAction;
    }

    /// <summary>
    /// Stops the move when the tank is already farther from the target than the target's sight
    /// range and no environment collider lies on the straight line between them. Inside sight range
    /// it never stops.
    /// </summary>
    private void CheckIfCanStopMove()
    {
        Vector3 targetPos = entity.AttackTarget.position;
        Vector3 curPos = entity.AITrans.position;

        Vector3 checkDir = targetPos - curPos;


        bool ifCanStop = false;


        // Squared values avoid a square root; for example, a sight range of 60 is compared as
        // 3600.
        float sightRange2 = Mathf.Pow(entity.AttackTargetEntity.Proxy.SightRange,2);
        if (checkDir.sqrMagnitude > sightRange2)
        {
            float checkDis = checkDir.magnitude;
            int layerMask = (int)LayerMgr.LayerMask_Environment;

            if (!Physics.Raycast(curPos, checkDir, checkDis, layerMask))
            {
                ifCanStop = true;
            }
        }



        if (ifCanStop)
        {
            entity.MoveControl.StopMove(false);
        }

    }

    /// <summary>
    /// Checks destPosition against the target's current position every 2 seconds. A destination
    /// that fails calls FindMoveDestPosition, which either starts a new move or reselects the
    /// state.
    /// </summary>
    private void CheckDestPosition()
    {
        Vector3 targetPos = entity.AttackTarget.position;
        float sightRange2 = Mathf.Pow(entity.AttackTargetEntity.Proxy.SightRange, 2);


        bool ifDestPosValid = destChosen;


        //判断移动坐标点是否有效
        Vector3 destToTarget = targetPos - destPosition;
        float destToTargetDistanceSqr = destToTarget.sqrMagnitude;

        // The destination is dropped if it sits inside the target's sight or has no clear
        // environment line to the target. Before the first search of this entry no destination is
        // held, so a search always runs.
        if (ifDestPosValid && destToTargetDistanceSqr < sightRange2)
        {
            ifDestPosValid = false;
        }


        if (ifDestPosValid)
        {
            float destToTargetDistance = Mathf.Sqrt(destToTargetDistanceSqr);
            int layerMask = (int)LayerMgr.LayerMask_Environment;

            //倘若在目标点 存在 掩体 该点有障碍 阻挡视线  则该移动点无效
            if (Physics.Raycast(destPosition, destToTarget, destToTargetDistance, layerMask))
            {
                ifDestPosValid = false;
            }
        }



        if (!ifDestPosValid)
        {
            FindMoveDestPosition();
        }
    }

    /// <summary>
    /// Filters the attack point of every tactic area, shuffles the survivors, and takes the first
    /// one with a clear environment line to the target.
    /// </summary>
    private void FindMoveDestPosition()
    {
        Vector3 targetPos = entity.AttackTarget.position;
        Vector3 curPos = entity.AITrans.position;

        float sightRange2 = Mathf.Pow(entity.AttackTargetEntity.Proxy.SightRange, 2);

        List<Vector3> candidateList = new List<Vector3>();

        // Without the area manager the list is empty, so the search fails and the state ignores
        // itself.
        List<AITacticArea> areaList = MonoSingleton<AITacticAreaMgr>.Exist() ? MonoSingleton<AITacticAreaMgr>.Inst.AreaList : new List<AITacticArea>();
        for (int i = 0; i < areaList.Count; i++)
        {
            AITacticArea area = areaList[i];


            //遍历区域，通过各个检验则为有效潜在索引
            if (MonoSingleton<AITacticAreaMgr>.Inst.IsAreaBlocking(i))
            {
                continue;
            }

            //索引点和自己上次去的是不是一样 不能选重复位置
            if (entity.IsBlockPoint && entity.IsSameAsLastChooseAttackPoint(area.AttackPoint))
            {
                continue;
            }

            //倘若该冗余点附近有坦克人多 避免冲突得去别处
            if (MonoSingleton<BattlefieldUnitsMgr>.Inst.IsAnybodyNearPosition(area.AttackPoint, 5f, entity.TankEntity))
            {
                continue;
            }

            Vector3 dest_c = targetPos - area.AttackPoint;
            float dest_c_dis2 = dest_c.sqrMagnitude;
            // Points within the target's sight are rejected, as are points more than 100 units
            // from the tank (10000 when squared).
            if (dest_c_dis2 < sightRange2)
            {
                continue;
            }

            Vector3 dest_cur = area.AttackPoint - curPos;
            float dest_cur_dis2 = dest_cur.sqrMagnitude;
            if (dest_cur_dis2 > 100 * 100)
            {
                continue;
            }

            candidateList.Add(area.AttackPoint);
        }


        //随机一下候选池
        for(int i = 0; i < candidateList.Count; i++)
        {
            int other = Random.Range(0, candidateList.Count);

            Vector3 tmp = candidateList[other];
            candidateList[other] = candidateList[i];
            candidateList[i] = tmp;
        }


        Vector3 dest = Vector3.zero;
        bool hasProper = false;
        int layerMask = (int)LayerMgr.LayerMask_Environment;
        for (int i = 0; i < candidateList.Count; i++)
        {
            Vector3 assumeDest = candidateList[i];

            Vector3 assumeToTarget = targetPos - assumeDest;
            float assumeToTargetDistanceSqr = assumeToTarget.sqrMagnitude;
            float assumeToTargetDistance = Mathf.Sqrt(assumeToTargetDistanceSqr);

            //倘若在目标点 存在 掩体 该点有障碍 阻挡视线  则该移动点无效
            if (Physics.Raycast(assumeDest, assumeToTarget, assumeToTargetDistance, layerMask))
            {
                continue;
            }

            hasProper = true;
            dest = assumeDest;

            break;
        }


        if (hasProper)//倘若找到候选落点 且为有效点
        {
            // The chosen point is snapped to the terrain, then stored for the later validity
            // checks and used as the move target.
            destPosition = TerrainUtils.SearchTerrainSurface(dest);
            destChosen = true;
            entity.MoveControl.StartMove(destPosition, false);



            entity.IgnoreStateList.Clear();
        }
        else
        {
            // After a failure this state stays unselectable until a state clears the ignore list.
            entity.MajorStateMachine.AIEntity.IgnoreStateList.Add(StateType);
            entity.MajorStateMachine.ReselectState();
        }

    }

    #region 事件处理
    /// <summary>
    /// Any hit taken while in this state triggers a reselection; the attacker id is not used.
    /// </summary>
    private void OnBeAttackAction(int attackerId)
    {
        entity.MajorStateMachine.ReselectState();
    }
    #endregion

}
