/*
 * Moves the tank to a tactic-area attack point that no nearby enemy can see and that has a clear
 * line to the attack target, then holds there while the turret aims. Enter sets the timers and
 * idles the turret, and the first Excute call picks the destination and starts the move. Later
 * calls hand control back through ReselectState when the target is lost, the tank is exposed, a
 * wall appears between the chosen point and the target (checked every 3 seconds), or the 8–12
 * second lifetime runs out. FindMoveDestPosition uses CollectRelativeEnemy to get the units whose
 * sight is tested.
 */
using System.Collections.Generic;
using UnityEngine;

public class AITankState_Ambush : IAITankState
{
    AITankEntity entity;
    float enterStateTime;
    float sustain;
    float nextCheckTargetTime;
    bool isFirstExcuteAfterEnter;
    /// <summary>
    /// Chosen hiding point; the periodic line-of-sight check in Excute reads it, so it is set by
    /// the first Excute call before any check runs.
    /// </summary>
    Vector3 moveDestPosition;

    public AITankStateType StateType
    {
        get { return AITankStateType.Ambush; }
    }

    public int Substep { get; private set; }

    public void Enter(AITankEntity entity)
    {
        var parent = entity.MajorStateMachine;

        this.entity = entity;
        parent.TurretStateMachine.EnterState(entity.InstanceState<AITankTurretState_Idle>());
        enterStateTime = Time.time;
        sustain = UnityEngine.Random.Range(8f, 12f);
        nextCheckTargetTime = Time.time + 3;
        isFirstExcuteAfterEnter = true;
    }

    void FirstExcuteAfterEnter()
    {
        if (!entity.HasTarget)
        {
            entity.MajorStateMachine.ReselectState();
            return;
        }
        Vector3 moveTargetPoint = entity.AttackTarget.position;
        // On failure this state is added to the entity's ignore list before reselecting; a
        // successful pick clears that list.
        var select = FindMoveDestPosition(moveTargetPoint, out moveDestPosition);
        if (select)
        {
            entity.MoveControl.StartMoveDriveDirectionDependOnPath(moveDestPosition);
            entity.IgnoreStateList.Clear();
        }
        else
        {
            entity.IgnoreStateList.Add(StateType);
            entity.MajorStateMachine.ReselectState();
        }
    }

    public bool Excute()
    {
        // The first call after Enter only chooses and starts the move and returns false, so the
        // regular checks begin on the next call.
        if (isFirstExcuteAfterEnter)
        {
            isFirstExcuteAfterEnter = false;
            FirstExcuteAfterEnter();
            return false;
        }

        if (!entity.HasTarget || entity.TankEntity.IsExposed)
        {
            entity.MajorStateMachine.ReselectState();
            return false;
        }
        entity.MajorStateMachine.TurretStateMachine.UpdateAimTarget();

        if (Time.time > nextCheckTargetTime)
        {
            nextCheckTargetTime = Time.time + 3;
            var tarPos = entity.AttackTarget.position;
            var dir = tarPos - moveDestPosition;
            // Casts from the hiding point toward the target's current position against environment
            // geometry; a hit means the target is now behind cover, so the ambush spot is
            // abandoned.
            var isBlock = Physics.Raycast(moveDestPosition, dir, dir.magnitude, (int)LayerMgr.LayerMask_Environment);
            if (isBlock)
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

    private bool FindMoveDestPosition(Vector3 tarPos, out Vector3 moveTargetPoint)
    {
        moveTargetPoint = Vector3.zero;

        if (!MonoSingleton<AITacticAreaMgr>.Exist())
        {
            return false;
        }

        List<AITacticArea> areaInfos = MonoSingleton<AITacticAreaMgr>.Inst.AreaList;
        int _mask = (int)LayerMgr.LayerMask_Environment;
        var relativeEnemyList = CollectRelativeEnemy();
        var curPos = entity.AITrans.position;
        List<Vector3> candidateList = new List<Vector3>();

        for (int i = 0; i < areaInfos.Count; i++)
        {
            Vector3 tacticPoint = areaInfos[i].AttackPoint;
            // 10000 is 100 squared, so only attack points within 100 units of the tank are
            // considered.
            if ((tacticPoint - curPos).sqrMagnitude > 10000) continue;

            bool isSafe = true;
            for (int j = 0; j < relativeEnemyList.Count; j++)
            {
                var enemy = relativeEnemyList[j];
                var enemyPos = enemy.EntityTrans.position;
                var enemyDir = tacticPoint - enemyPos;
                float enemySightRange = enemy.Proxy.SightRange;
                // The tank's hidden degree shrinks each enemy's sight: sight 100 with hidden
                // degree 0.3 gives 70, so a point 60 units from that enemy (3600 < 4900) is
                // rejected as visible.
                enemySightRange *= (1 - entity.TankEntity.Proxy.HiddenDegree);
                var enemySightSqrRange = Mathf.Pow(enemySightRange, 2);
                if (enemyDir.sqrMagnitude < enemySightSqrRange)
                {
                    isSafe = false;
                    break;
                }
            }

            if (isSafe)
            {
                Vector3 attackDir = tarPos - tacticPoint;
                var hasWallToAttackTarget = Physics.Raycast(tacticPoint, attackDir, attackDir.magnitude, _mask);
                if (hasWallToAttackTarget)
                {
                    isSafe = false;
                }
            }

            if (isSafe)
            {
                candidateList.Add(tacticPoint);
            }
        }

        if (candidateList.Count > 0)
        {
            // Uniform pick among all qualifying points; int Random.Range excludes its upper bound,
            // so the index stays in range.
            moveTargetPoint = candidateList[UnityEngine.Random.Range(0, candidateList.Count)];
            return true;
        }

        return false;
    }

    private List<ObjectEntity> CollectRelativeEnemy()
    {
        var camp = entity.TankEntity.Proxy.Camp;
        var allUnits = MonoSingleton<BattlefieldUnitsMgr>.Inst.AllAliveMembers;
        List<ObjectEntity> ret = new List<ObjectEntity>();

        for (int i = 0; i < allUnits.Count; i++)
        {
            var unit = allUnits[i];
            if (unit == entity.TankEntity) continue;

            // In boss battle mode only units for which IsEnemyAttackMeInPeriod holds on their
            // actor number count as threats; otherwise every alive unit that is not a teammate
            // does, and the tank itself is always skipped.
            if (MonoSingleton<GameRoomMgr>.Exist() && MonoSingleton<GameRoomMgr>.Inst.GameMode == (GameMode)EnumGameMode.BOSS_BATTLE)
            {
                if (entity.IsEnemyAttackMeInPeriod(unit.Proxy.ActorNr))
                {
                    ret.Add(unit);
                }
            }
            else
            {
                if (!GameRoomMgr.IsTeammate(camp, unit.Proxy.Camp))
                {
                    ret.Add(unit);
                }
            }
        }
        return ret;
    }
}
