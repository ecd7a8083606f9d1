/*
 * Moves the tank to a point 10 units beside its attack target, found by turning the tank-to-target
 * direction by the angle from GetVerticalVectorAngle, -90 degrees here. Subclasses change only
 * GetStateType and that angle, so StateType, the ignore-list entry and the movement all follow the
 * override. Enter rejects the state through the ignore list if the NavMesh path is blocked,
 * otherwise starts moving for 10 seconds; Excute ends the state on a lost target, stopped movement
 * or timeout.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.AI;

public class AITankState_SlideLeft : IAITankState, IAIBasicState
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
            // Routed through a virtual method so subclasses report their own type without
            // redefining the property.
            return GetStateType();
        }
    }

    /// <summary>
    /// 子状态步骤
    /// </summary>
    public int Substep { get; private set; }

    protected virtual AITankStateType GetStateType()
    {
        return AITankStateType.SlideLeft;
    }

    // 状态偏转角度,左转为负
    protected virtual float GetVerticalVectorAngle()
    {
        return -90.0f;
    }

    #region 状态函数

    public void Enter(AITankEntity entity)
    {
        // 主状态机
        AITankStateMachine stateMachine = entity.MajorStateMachine;

        this.entity = entity;

        // 计算移动目标
        Vector3 pos = entity.AITrans.position;
        Vector3 moveTarget = pos;

        // 这里逻辑主要是为了上级做检查时可以进入该状态直接while(over)
        if (entity.AttackTarget != null)
        {
			Vector3 target = entity.AttackTarget.position;

			// 当前单位位置指向目标位置的向量
			Vector3 vec = target - pos;
			// 转向
			float angle = GetVerticalVectorAngle();
			// The rotation is about the target's up axis.
			Vector3 vec2 = MathUtil.RotateVector3(vec, entity.AttackTarget.up, angle);
			// 生成移动目标位置（目标位置加上生成向量的起点）
			moveTarget = target + vec2.normalized * 10.0f;

			// 设置导航寻路目标至草地上
			moveTarget = TerrainUtils.SearchTerrainSurface(moveTarget);
        }
        else
        {
			moveTarget.x += UnityEngine.Random.Range(30, 50) * (UnityEngine.Random.Range(0, 100) > 50 ? 1 : -1);
			moveTarget.z += UnityEngine.Random.Range(-50, 50);

			Debugger.LogError("状态进入错误,本状态进入必须有目标存在!");
        }

        // 如果有障碍阻挡则不进入该状态
        NavMeshHit navHit;
        bool block = NavMesh.Raycast(pos, moveTarget, out navHit, NavMesh.AllAreas);
        if (block)
        {
            // 进入失败,那么该状态不予进入
            stateMachine.AIEntity.IgnoreStateList.Add(this.StateType);
            entity.MajorStateMachine.ReselectState();
            // Returning early skips StartMove and leaves enterStateTime and exitTime at their
            // previous values.
            return;
        }

        // 进入成功,清除状态黑名单
        stateMachine.AIEntity.IgnoreStateList.Clear();

        // 向目标移动
        entity.MoveControl.StartMove(moveTarget);
        
        // 计算状态持续时间
        enterStateTime = Time.time;
        // Both bounds are 10, so the duration is 10 seconds every time.
        sustain = UnityEngine.Random.Range(10.0f, 10.0f);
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

        // 主炮旋转瞄准
        entity.MajorStateMachine.TurretStateMachine.UpdateAimTarget();

        // 若目标不再移动则跳出该状态
        if (!entity.MoveControl.IsMoving)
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

    public void Exit()
    {
    }

    #endregion 状态函数

}
