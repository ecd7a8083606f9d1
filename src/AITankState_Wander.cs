/*
 * Drives the tank to a random nearby point with the turret idle, then switches to Idle when
 * movement stops.
 */
using UnityEngine;

public class AITankState_Wander : IAITankState, IAIBasicState
{
    #region 接口实现
    public AITankStateType StateType
    {
        get { return AITankStateType.Wander; }
    }

    public int Substep { get; private set; }
    
    public void Enter(AITankEntity entity)
    {
        this.entity = entity;
        AITankStateMachine machine = entity.MajorStateMachine;
        Vector3 selfPos = entity.AITrans.position;
        Vector3 targetPosition = selfPos;
        // The x offset is 30 to 49 units and is positive only for rolls 51 to 99, so it is
        // slightly more often negative. The z offset is −50 to 49. From (0,0,0), a target could be
        // (−42, 0, 17).
        targetPosition.x += UnityEngine.Random.Range(30, 50) * (UnityEngine.Random.Range(0, 100) > 50 ? 1 : -1);
        targetPosition.z += UnityEngine.Random.Range(-50, 50);
        this.entity.MoveControl.StartMove(targetPosition, false);
        machine.TurretStateMachine.EnterState(entity.InstanceState<AITankTurretState_Idle>());
    }

    public bool Excute()
    {
        if (!entity.MoveControl.IsMoving)
        {
            entity.MajorStateMachine.EnterState(entity.InstanceState<AITankState_Idle>());
            return true;
        }
        return true;
    }

    public void Exit()
    {
    }
#endregion
#region 私有
    private AITankEntity entity;
#endregion
}
