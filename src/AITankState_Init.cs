/*
 * Start-up state: Enter stops movement and steering and clears the ignore list. Excute keeps the
 * turret aiming at any target until a random 3–5 second wait ends, then resets the navigator and
 * asks the state machine to choose the next state.
 */
using UnityEngine;

public class AITankState_Init : IAITankState
{
    AITankEntity entity;
    float enterStateTime;
    float sustain;

    public AITankStateType StateType
    {
        get { return AITankStateType.Init; }
    }

    public int Substep { get; private set; }

    public void Enter(AITankEntity entity)
    {
        this.entity = entity;
        var parent = entity.MajorStateMachine;

        entity.MoveControl.StopMove(false);
        entity.SteerControl.StopSteer();
        enterStateTime = Time.time;
        sustain = UnityEngine.Random.Range(3f, 5f);
        parent.AIEntity.IgnoreStateList.Clear();
    }

    public bool Excute()
    {
        if (entity.HasTarget)
        {
            entity.MajorStateMachine.TurretStateMachine.UpdateAimTarget();
        }

        if (Time.time - enterStateTime > sustain)
        {
            entity.MoveControl.ResetNavigator();
            entity.MajorStateMachine.ReselectState();
            return false;
        }
        return true;
    }

    public void Exit()
    {
    }
}
