/*
 * Holds a tank that has a target in place for 4 to 6 seconds. Enter stops moving and steering and
 * clears the ignore list. Each Excute keeps the turret aiming until the target is lost or the time
 * is up, then reselects.
 */
using UnityEngine;

public class AITankState_StandingStill : IAITankState, IAIBasicState
{
    private AITankEntity entity;

    private float enterStateTime;
    private float sustain;
    private float exitTime;

    public AITankState_StandingStill()
    {

    }

    public AITankStateType StateType
    {
        get { return AITankStateType.StandingStill; }
    }

    public int Substep { get; private set; }

    public void Enter(AITankEntity entity)
    {
        this.entity = entity;
        AITankStateMachine stateMachine = entity.MajorStateMachine;
        entity.MoveControl.StopMove(false);
        entity.SteerControl.StopSteer();

        enterStateTime = UnityEngine.Time.time;
        sustain = UnityEngine.Random.Range(4f, 6f);
        exitTime = enterStateTime + sustain;


        //防止Enter中直接退出时会忘记处理的问题。在Enter中尝试退出时，都需要清理此字段
        stateMachine.AIEntity.IgnoreStateList.Clear();
    }

    public bool Excute()
    {
        if (!entity.HasTarget)
        {
            entity.MajorStateMachine.ReselectState();
            return false;
        }

        entity.MajorStateMachine.TurretStateMachine.UpdateAimTarget();

        if(UnityEngine.Time.time > exitTime)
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
