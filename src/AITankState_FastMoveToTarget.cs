/*
 * Drives the tank straight toward its attack target for a random 8 to 12 seconds while the turret
 * uses its idle aiming state. Enter picks the target position snapped to the terrain surface and
 * starts navigation once; Excute only checks for a lost target or a timeout, asks the state
 * machine to reselect, and returns false in both cases.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.AI;

public class AITankState_FastMoveToTarget : IAITankState, IAIBasicState
{
    // 状态所属实例
    AITankEntity entity;

    // 状态开始
    float enterStateTime;
    // 状态持续长度
    float sustain;
    // 状态持续到此时间
    float exitTime;

    /// <summary>
    /// 状态类型
    /// </summary>
    public AITankStateType StateType
    {
        get
        {
            return AITankStateType.FastMoveToTarget;
        }
    }

    /// <summary>
    /// 子状态步骤
    /// </summary>
    public int Substep { get; private set; }

    #region 状态函数

    public void Enter(AITankEntity entity)
    {
        // 主状态机
        AITankStateMachine stateMachine = entity.MajorStateMachine;

        this.entity = entity;

        // Falls back to the tank's own position, so with no target the move request goes to where
        // it already stands.
        Vector3 moveTarget = entity.AITrans.position;

        // 这里逻辑主要是为了上级做检查时可以进入该状态直接while(over)
        if (entity.AttackTarget != null)
        {
            moveTarget = entity.AttackTarget.position;
            // 设置导航寻路目标至草地上
            moveTarget = TerrainUtils.SearchTerrainSurface(moveTarget);
        }
        else
        {
            Debugger.LogError("状态跳转错误,本状态期望是在有目标的前提下才能进入!");
        }

        // 向目标移动
        entity.MoveControl.StartMove(moveTarget);

        // 主炮以默认方式瞄准
        stateMachine.TurretStateMachine.EnterState(entity.InstanceState<AITankTurretState_Idle>());

        // 计算状态持续时间
        enterStateTime = Time.time;
        // The exit time is fixed at entry; for example entering at 100 s with a sustain of 9.5
        // gives an exitTime of 109.5.
        sustain = UnityEngine.Random.Range(8.0f, 12.0f);
        exitTime = enterStateTime + sustain;

    }

    public bool Excute()
    {
        // 若丢失目标则退出状态
        if (!entity.HasTarget)
        {
            entity.MajorStateMachine.ReselectState();
            return false;
        }

        // 退出逻辑
        if (Time.time > exitTime)
        {
            entity.MajorStateMachine.ReselectState();
            return false;
        }

        return true;
    }

    /// <summary>
    /// Exit does not stop the movement started in Enter.
    /// </summary>
    public void Exit()
    {
    }

    #endregion 状态函数

}
