/*
 * Moves the tank to a position set by Init, which must be called before Enter, and keeps the
 * turret idle on the way. When MoveControl reports it has stopped, Excute switches the major state
 * machine to Idle.
 */
using UnityEngine;
using UnityEngine.AI;

public class AITankState_MoveToPos : IAITankState, IAIBasicState
{
    #region 接口实现
    public AITankStateType StateType
    {
        get { return AITankStateType.MoveToPos; }
    }

    public int Substep { get; private set; }
    public void Init(Vector3 targetPosition)
    {
        this.targetPosition = targetPosition;
    }

    public void Enter(AITankEntity entity)
    {
        this.entity = entity;
        AITankStateMachine machine = entity.MajorStateMachine;
        entity.MoveControl.StartMove(targetPosition, false);
        machine.TurretStateMachine.EnterState(entity.InstanceState<AITankTurretState_Idle>());
         
    }

    public bool Excute()
    {
        if (!entity.MoveControl.IsMoving)
        {
            entity.MajorStateMachine.EnterState(entity.InstanceState<AITankState_Idle>());
        }
        return true;
    }

    public void Exit()
    {
    }
    #endregion
#region 私有
    private AITankEntity entity;
    private Vector3 targetPosition;
#endregion
}
