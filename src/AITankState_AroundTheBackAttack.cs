/*
 * Sends the tank to a point behind its attack target. The point lies along the target's backward
 * direction, turned by up to 8 degrees, at a distance limited by the nearest environment wall
 * within 30 units. The first Excute call starts the move, and every 2 seconds the destination is
 * recomputed so it follows the target's turning. The state ends when the target is lost, the tank
 * stops moving, or the 12–20 second lifetime expires.
 */
using UnityEngine;
using UnityEngine.AI;

public class AITankState_AroundTheBackAttack : IAITankState
{
    AITankEntity entity;
    float enterStateTime;
    float sustain;
    bool isFirstExcuteAfterEnter;
    Vector3 moveDestPosition;
    float nextCheckTargetTime;
    /// <summary>
    /// Seconds between destination recomputations; static, so every instance shares it.
    /// </summary>
    static float CheckTargetInterval = 2;

    public AITankStateType StateType
    {
        get { return AITankStateType.AroundTheBackAttack; }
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
        nextCheckTargetTime = Time.time + CheckTargetInterval;
    }

    void TryMoving()
    {
        if (!entity.HasTarget)
        {
            entity.MajorStateMachine.ReselectState();
            return;
        }
        var selfPos = entity.AttackTarget.position;
        var select = FindMoveDestPosition(out moveDestPosition);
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

        // TryMoving can fail here and reselect inside itself; the IsMoving and lifetime checks
        // below still run in the same call.
        if (Time.time > nextCheckTargetTime)
        {
            nextCheckTargetTime = Time.time + CheckTargetInterval;
            TryMoving();
        }

        // Arriving and failing to start a move both leave the tank stationary, and either one ends
        // the state.
        if (!entity.MoveControl.IsMoving)
        {
            entity.MajorStateMachine.ReselectState();
            return false;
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

    private bool FindMoveDestPosition(out Vector3 destPoint)
    {
        destPoint = Vector3.zero;
        if (!MonoSingleton<AITacticAreaMgr>.Exist() || !entity.HasTarget)
        {
            return false;
        }
        int _mask = (int)LayerMgr.LayerMask_Environment;
        var attackTarget = entity.AttackTarget.position;
        var forward = entity.AttackTarget.forward;
        var deviationDeg = UnityEngine.Random.Range(-8f, 8f);
        // Rotates the target's backward vector around the target's up axis by the random
        // deviation.
        var attackDir = MathUtil.RotateVector3(-forward, entity.AttackTarget.up, deviationDeg);

        float hideDistance = float.MaxValue;
        if (Physics.Raycast(attackTarget, attackDir, out RaycastHit hideHit, 30, _mask))
        {
            hideDistance = hideHit.distance;
        }

        float logicDis = -1;
        // No wall within 30 units leaves hideDistance at MaxValue and gives 5–25. A wall at 18
        // gives 5–13, which keeps the point 5 short of the wall. A wall at 10 or closer leaves
        // logicDis at -1, so the search fails.
        if (hideDistance > 30)
        {
            logicDis = UnityEngine.Random.Range(5f, 25f);
        }
        else if (hideDistance > 10)
        {
            logicDis = UnityEngine.Random.Range(5, hideDistance - 5);
        }

        if (logicDis > 0)
        {
            destPoint = attackTarget + attackDir.normalized * logicDis;
            destPoint = TerrainUtils.SearchTerrainSurface(destPoint);

            // NavMesh.Raycast returns true when the straight navmesh path from the target is
            // interrupted, so the point is accepted only when that path is unobstructed.
            bool walkable = NavMesh.Raycast(attackTarget, destPoint, out var hit, NavMesh.AllAreas);
            if (!walkable)
            {
                return true;
            }
        }

        return false;
    }
}
