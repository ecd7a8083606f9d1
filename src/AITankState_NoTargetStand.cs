/*
 * Parks a tank that has no target. Entry stops movement and steering, idles the turret and picks a
 * 16 to 24 second stay. After that stay, or as soon as a target appears, Excute asks the state
 * machine to reselect and returns false.
 */
using UnityEngine;

public class AITankState_NoTargetStand : IAITankState, IAIBasicState
{
    private AITankEntity entity;

    private float enterStateTime;
    private float sustain;
    private float exitTime;

    public AITankState_NoTargetStand()
    {

    }

    public AITankStateType StateType
    {
        get { return AITankStateType.NoTargetStand; }
    }

    public int Substep { get; private set; }

    public void Enter(AITankEntity entity)
    {
        AITankStateMachine stateMachine = entity.MajorStateMachine;
        this.entity = entity;
        entity.MoveControl.StopMove(false);
        entity.SteerControl.StopSteer();

        stateMachine.TurretStateMachine.EnterState(entity.InstanceState<AITankTurretState_Idle>());
        enterStateTime = UnityEngine.Time.time;
        sustain = UnityEngine.Random.Range(16f, 24f);
        exitTime = enterStateTime + sustain;

        //防止Enter中直接退出时会忘记处理的问题。在Enter中尝试退出时，都需要清理此字段
        entity.IgnoreStateList.Clear();
    }

    public bool Excute()
    {
        if(entity.HasTarget)
        {
            entity.MajorStateMachine.ReselectState();
            return false;
        }

        //倘若还处于一般性状态超过时间  退出一般性状态
        if (UnityEngine.Time.time > exitTime)
        {
            entity.MajorStateMachine.ReselectState();
            return false;
        }
        // Returning true keeps this state for another tick.
        return true;
    }

    public void Exit()
    {

    }
}
