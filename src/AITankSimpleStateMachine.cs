/*
 * Keeps one current IAITankState for an AITankEntity: EnterState exits the old state before
 * entering the new one with the entity, ExcuteMachine runs the current state per call, and null
 * means no state.
 */
using UnityEngine;

/// <summary>
/// AITank简易状态机
/// </summary>
public abstract class AITankSimpleStateMachine
{
    private IAITankState currentState;
    /// <summary>
    /// 与状态机控制的Entity定义
    /// </summary>
    public AITankSimpleStateMachine(AITankEntity entity)
    {
        this.Entity = entity;
    }
    public AITankEntity Entity { get; private set; }

    public IAITankState CurrentState
    {
        get
        {
            return currentState;
        }
    }

    public AITankStateType CurrentStateType
    {
        get
        {
            // With no state set, AITankStateType.Null is reported instead of dereferencing null.
            if (currentState == null)
            {
                return AITankStateType.Null;
            }

            return currentState.StateType;
        }
    }

    public void EnterState(IAITankState state)
    {
        if (currentState != null)
        {
            currentState.Exit();
        }

        // Passing null exits the old state and leaves the machine empty, which is how
        // ClearAllState works.
        currentState = state;

        if (currentState != null)
        {
            currentState.Enter(this.Entity);
        }
    } 

    public void ExcuteMachine()
    {
        if (currentState != null)
        {
            currentState.Excute();
        }
    }

    public virtual void ClearAllState()
    {
        EnterState(null);
    }
}
