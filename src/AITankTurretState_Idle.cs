/*
 * Turret rest state. Enter stops aiming and picks a time 4 to 8 seconds ahead, after which Excute
 * switches to the random-aim state.
 */
using UnityEngine;
using UnityEngine.AI;

public class AITankTurretState_Idle : IAITankState, IAIBasicState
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
        stateMachine.Entity.TurretControl.StopAim();
        randomAimTime = Time.time + Random.Range(4.0f, 8.0f);

    }

    public bool Excute()
    {
        // Checked every tick, so the switch happens on the first tick past the chosen time.
        if (Time.time > randomAimTime)
        {
            AITankTurretState_Random to = stateMachine.Entity.InstanceState<AITankTurretState_Random>();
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
    private float randomAimTime;
#endregion
}
