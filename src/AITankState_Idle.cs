/*
 * Holds the tank still for a random 4 to 8 seconds. Enter stops movement, steering and turret
 * aiming and puts the turret machine in its idle state; Excute checks the timeout first, then
 * keeps the turret aimed if a target exists.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.AI;

public class AITankState_Idle : IAITankState, IAIBasicState
{
    AITankEntity entity;

    /// <summary>
    /// 持续到
    /// </summary>
    float sustainTo;

    /// <summary>
    /// 状态类型
    /// </summary>
    public AITankStateType StateType
    {
        get
        {
            return AITankStateType.Idle;
        }
    }

    /// <summary>
    /// 子状态步骤
    /// </summary>
    public int Substep { get; private set; }

    #region 状态函数

    public void Enter(AITankEntity entity)
    {
        this.entity = entity;

        AITankStateMachine stateMachine = entity.MajorStateMachine;

        // 停止移动
        entity.MoveControl.StopMove(true);
        entity.MoveControl.ResetNavigator();
        entity.SteerControl.StopSteer();
        entity.TurretControl.StopAim();

        // The end time is fixed on entry and never extended later.
        sustainTo = Time.time + UnityEngine.Random.Range(4.0f, 8.0f);
        stateMachine.TurretStateMachine.EnterState(entity.InstanceState<AITankTurretState_Idle>());
    }

    public bool Excute()
    {
        // The timeout is checked before the target, so the state ends even when no target ever
        // appears.
        if (Time.time > sustainTo)
        {
            entity.MajorStateMachine.ReselectState();
            return false;
        }
        
        // 目标不为空才执行具体的一些动作
        // 这个if是为了上级检查可以尝试进入该状态
        if (entity.HasTarget)
        {
            // 主炮旋转瞄准
            entity.MajorStateMachine.TurretStateMachine.UpdateAimTarget();
        }
        // Returns true even without a target, so the state can sit out its time with nothing to
        // aim at.
        return true;
    }

    public void Exit()
    {
    }

    #endregion 状态函数

}
