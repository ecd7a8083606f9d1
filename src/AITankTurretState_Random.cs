/*
 * Turret state that aims at a random point around the tank. It returns to the idle turret state
 * once TurretControl stops aiming, so Idle and Random alternate.
 */
using UnityEngine;
using UnityEngine.AI;

public class AITankTurretState_Random : IAITankState, IAIBasicState
{
    #region 接口实现
    public AITankStateType StateType
    {
        get { return AITankStateType.Null; }
    }

    public int Substep { get; private set; }
    public void Enter(AITankEntity entity)
    {
        stateMachine = entity.MajorStateMachine.TurretStateMachine;
        Vector3 targetPosition = stateMachine.Entity.AITrans.position;
        // The sideways offset is 30 to 49 units, to the right only for rolls 51 to 99. The forward
        // offset is also 30 to 49 and points ahead for rolls 21 to 99, so about four times in
        // five.
        targetPosition += stateMachine.Entity.AITrans.right * UnityEngine.Random.Range(30, 50) * (UnityEngine.Random.Range(0, 100) > 50 ? 1 : -1);
        targetPosition += stateMachine.Entity.AITrans.forward * UnityEngine.Random.Range(30, 50) * (UnityEngine.Random.Range(0, 100) > 20 ? 1 : -1);
        stateMachine.Entity.TurretControl.AimAt(targetPosition);
    }

    public bool Excute()
    {
        if (!stateMachine.Entity.TurretControl.IsAiming)
        {
            AITankTurretState_Idle to = stateMachine.Entity.InstanceState<AITankTurretState_Idle>();
            stateMachine.EnterState(to);
        }
        return true;
    }

    public void Exit()
    {

    }
    #endregion
#region 私有
    private AITankTurretStateMachine stateMachine;
#endregion
}
