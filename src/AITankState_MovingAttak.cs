/*
 * Moves the tank between tactic-area attack points that lie ahead of it, keeping the turret on the
 * target while driving. The first Excute call picks a point and starts the move. Whenever the tank
 * comes within 5 units of that point a new one is picked, so travel continues until the target is
 * lost, a pick fails, or the 12–20 second lifetime ends.
 */
using System.Collections.Generic;
using UnityEngine;

public class AITankState_MovingAttak : IAITankState
{
    /// <summary>
    /// Squared arrival radius: 25 means 5 units.
    /// </summary>
    static int NearSqrDis = 25;
    AITankEntity entity;
    float enterStateTime;
    float sustain;
    bool isFirstExcuteAfterEnter;
    Vector3 moveDestPosition;
    /// <summary>
    /// Attack points must be 10 to 50 units from the tank, compared as squared distances (100 to
    /// 2500).
    /// </summary>
    static int ChooseMinSqrDis = 10 * 10;
    static int ChooseMaxSqrDis = 50 * 50;
    static int ChooseAngle = 45;

    public AITankStateType StateType
    {
        get { return AITankStateType.MovingAttak; }
    }

    public int Substep { get; private set; }

    public void Enter(AITankEntity entity)
    {
        this.entity = entity;
        var parent = entity.MajorStateMachine;

        parent.TurretStateMachine.EnterState(entity.InstanceState<AITankTurretState_Idle>());
        enterStateTime = Time.time;
        sustain = UnityEngine.Random.Range(12f, 20f);
        isFirstExcuteAfterEnter = true;
    }

    void TryMoving()
    {
        if (!entity.HasTarget)
        {
            entity.MajorStateMachine.ReselectState();
            return;
        }
        var tarPos = entity.AttackTarget.position;
        var select = FindMoveDestPosition(tarPos, out moveDestPosition);
        if (select)
        {
            entity.MoveControl.StartMove(moveDestPosition, true);
            entity.IgnoreStateList.Clear();
        }
        else
        {
            entity.IgnoreStateList.Add(StateType);
            entity.MajorStateMachine.ReselectState();
        }
    }

    void FirstExcuteAfterEnter()
    {
        TryMoving();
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

        var curPos = entity.AITrans.position;
        // The re-pick uses the tank's heading at that moment, so each new point lies ahead of the
        // direction it faces when it arrives.
        if (Vector3.SqrMagnitude(moveDestPosition - curPos) < NearSqrDis)
        {
            TryMoving();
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

    public class MoveDestPosInfo
    {
        public int id;
        public Vector3 position;
    }
    private bool FindMoveDestPosition(Vector3 tarPos, out Vector3 moveTargetPoint)
    {
        moveTargetPoint = Vector3.zero;
        if (!MonoSingleton<AITacticAreaMgr>.Exist()) return false;
        int _mask = (int)LayerMgr.LayerMask_Environment;
        var selfPos = entity.AITrans.position;
        List<MoveDestPosInfo> areaInfoList = new List<MoveDestPosInfo>();
        // Scanning stops at the first 3 qualifying areas in list order, not the nearest 3.
        int areaInfoNum = 3;
        var tankForward = entity.AITrans.forward;
        // 生成传送点区域数据
        var areaInfos = MonoSingleton<AITacticAreaMgr>.Inst.AreaList;
        for (int i = 0; i < areaInfos.Count; i++)
        {
            var area = areaInfos[i];
            if (MonoSingleton<AITacticAreaMgr>.Inst.IsAreaBlocking(i)) continue;
            if (entity.IsBlockPoint && entity.IsSameAsLastChooseAttackPoint(area.AttackPoint)) continue;

            var att2CurVector = area.AttackPoint - selfPos;
            var att2CurSqrDis = att2CurVector.sqrMagnitude;
            if (att2CurSqrDis < ChooseMinSqrDis || att2CurSqrDis > ChooseMaxSqrDis) continue;

            // 和前方的夹角在指定范围内
            var att2CurNoHightVector = att2CurVector;
            // Both vectors are flattened to the horizontal plane so slope does not affect the
            // 45-degree check; tankForward is a local Vector3 value, so the transform is not
            // changed.
            att2CurNoHightVector.y = tankForward.y = 0;
            if (Vector3.Angle(att2CurNoHightVector, tankForward) > ChooseAngle) continue;

            // fake nav point raycast 
            var att2CurDis = Mathf.Sqrt(att2CurSqrDis);
            // A straight environment ray from the tank to the point rejects points with geometry
            // in the way of the drive.
            var isBlock = Physics.Raycast(selfPos, att2CurVector, att2CurDis, _mask);
            if (isBlock) continue;

            // 射线检测
            var att2TarVector = tarPos - area.AttackPoint;
            var att2TarSqrDis = att2TarVector.sqrMagnitude;
            var attToTarDis = Mathf.Sqrt(att2TarSqrDis);
            // A second ray requires a clear line from the attack point to the target.
            var attackPointToTarBlock = Physics.Raycast(area.AttackPoint, att2TarVector, attToTarDis, _mask);
            if (attackPointToTarBlock) continue;

            {
                var info = new MoveDestPosInfo();
                info.id = i;
                info.position = area.AttackPoint;
                areaInfoList.Add(info);
                if (areaInfoList.Count >= areaInfoNum) break;
            }
        }

        if (areaInfoList.Count > 0)
        {
            var ranId = areaInfoList.Count;
            // Uniform pick among the collected points; int Random.Range excludes the count.
            var moveDestPosInfo = areaInfoList[UnityEngine.Random.Range(0, ranId)];
            entity.lastChooseAttackPoint = moveDestPosInfo.position;
            // The chosen area is blocked with a duration of 5, which makes the IsAreaBlocking
            // checks pass over it, and the point is remembered on the entity.
            MonoSingleton<AITacticAreaMgr>.Inst.BlockTacticArea(moveDestPosInfo.id, 5);

            moveTargetPoint = TerrainUtils.SearchTerrainSurface(moveDestPosInfo.position);
            return true;
        }
        return false;
    }

}
