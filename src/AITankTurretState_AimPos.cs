/*
 * Turret state that aims the turret and barrel at one position. UpdateTarget always stores the
 * position, but it drives TurretControl and the barrel's Aim state only while the state is
 * entered, because stateMachine is set in Enter and cleared in Exit. Enter replays the stored
 * position, so a target set before EnterState takes effect on entry.
 */
using UnityEngine;
using UnityEngine.AI;

public class AITankTurretState_AimPos : IAITankState, IAIBasicState
{
    #region 接口实现
    public AITankStateType StateType
    {
        get { return AITankStateType.Null; }
    }

    public int Substep { get; private set; }
    public void UpdateTarget(Vector3 targetPosition)
    {
        this.targetPosition = targetPosition;
        if (stateMachine != null)
        {
            stateMachine.Entity.TurretControl.AimAt(targetPosition);
            
            Vector3 aimPos = targetPosition;

            // The barrel's Aim state is updated in place when it is current. Otherwise it is
            // instanced, initialised and entered.
            if (stateMachine.Entity.MajorStateMachine.BarrelStateMachine.CurrentState is AITankBarrelState_Aim)
            {
                AITankBarrelState_Aim ss = (AITankBarrelState_Aim)stateMachine.Entity.MajorStateMachine.BarrelStateMachine.CurrentState;
                ss.Init(aimPos);
            }
            else
            {
                AITankBarrelState_Aim to = stateMachine.Entity.InstanceState<AITankBarrelState_Aim>();
                to.Init(aimPos);
                stateMachine.Entity.MajorStateMachine.BarrelStateMachine.EnterState(to);
            }
        }
    }

    public void Enter(AITankEntity entity)
    {
        stateMachine = entity.MajorStateMachine.TurretStateMachine;
        UpdateTarget(targetPosition);
    }

    public bool Excute()
    {
        return true;
    }



    public void Exit()
    {
        stateMachine = null;
    }
#endregion
#region 私有
    private Vector3 targetPosition;
    private AITankTurretStateMachine stateMachine;
#endregion
}
