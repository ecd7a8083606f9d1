/*
 * Keeps the tank standing in place while the turret tracks the target, for a random 8 to 12
 * seconds. Excute reselects when the target is lost, when a check made at most once per second
 * reports the target as attackable, or at the timeout. StateType and Excute are virtual so
 * variants can change the type and the exit rules.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.AI;

public class AITankState_SituStand_1 : IAITankState, IAIBasicState
{
    // 状态所属实例
    protected AITankEntity entity;

    // 状态开始
    protected float enterStateTime;
    // 状态持续长度
    protected float sustain;
    // 状态持续到此时间
    protected float exitTime;

    // 上一次检查目标的时间
    protected float lastCheckTargetTime;

    /// <summary>
    /// 状态类型
    /// </summary>
    public virtual AITankStateType StateType
    {
        get
        {
            return AITankStateType.SituStand_1;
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

        // 停下来
        entity.MoveControl.StopMove();
        entity.SteerControl.StopSteer();

        // 计算状态持续时间
        enterStateTime = Time.time;
        sustain = UnityEngine.Random.Range(8.0f, 12.0f);
        exitTime = enterStateTime + sustain;

        // Entering empties IgnoreStateList, removing entries added by states whose entry failed.
        stateMachine.AIEntity.IgnoreStateList.Clear();
    }

    public virtual bool Excute()
    {
        // 若丢失目标则退出状态
        if (!entity.HasTarget)
        {
            entity.MajorStateMachine.ReselectState();
            return false;
        }

        // 主炮旋转瞄准
        entity.MajorStateMachine.TurretStateMachine.UpdateAimTarget();
        
        // 检查当前攻击目标状态,视目标状态决定进入什么样的状态
        if (Time.time - lastCheckTargetTime > 1.0f)
        {
            // lastCheckTargetTime is not reset in Enter, so the first check can run on the first
            // Excute; updating it here spaces later checks at least one second apart.
            lastCheckTargetTime = Time.time;
            AIAttackTargetState targetState = entity.CheckAttackTargetState();

            // Only CanAttack ends the stand early; other results keep the tank standing until the
            // timeout.
            if (targetState == AIAttackTargetState.CanAttack)
            {
                entity.MajorStateMachine.ReselectState();
                return false;
            }
        }

        // 退出逻辑
        if (Time.time > exitTime)
        {
            entity.MajorStateMachine.ReselectState();
            return false;
		}
        return true;
    }

    public void Exit()
    {
    }

    #endregion 状态函数

}
