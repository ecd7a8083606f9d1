/*
 * Swings the tank around its attack target to a point 10 units from it, turned 30 to 59 degrees to
 * a random side from the tank-to-target direction. Unlike the slide states, Enter starts moving
 * without a NavMesh check. Excute then reselects when the target is lost, when a once-per-second
 * check reports it obstructed, when a check every 0.2 seconds finds it within 15 units, when
 * movement stops, or after 8 to 12 seconds.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// 横向变机动状态，朝向目标垂直方向的左或右进行大规模机动靠近目标
/// </summary>
public class AITankState_SlideShift : IAITankState, IAIBasicState
{ 
    // 状态所属实例
    AITankEntity entity;

    // 状态开始
    float enterStateTime;

    // 状态持续长度
    float sustain;

    // 状态持续到此时间
    float exitTime;

    // 检查目标时间戳
    private float checkTargetTime;

    // 上次距离检查的时间戳
    private float lastCheckTargetDisTime;

    /// <summary>
    /// 状态类型
    /// </summary>
    public AITankStateType StateType
    {
        get
        {
            return AITankStateType.SlideShift;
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

        // 计算移动目标
        Vector3 pos = entity.AITrans.position;
        Vector3 moveTarget = pos;

        // 这里逻辑主要是为了上级做检查时可以进入该状态直接while(over)
        if (entity.AttackTarget != null)
        {
			Vector3 target = entity.AttackTarget.position;

			Vector3 vec = target - pos;
			// Integer Random.Range excludes its maximum, giving 30 to 59 degrees.
			float num = (float)UnityEngine.Random.Range(30, 60);
			// Rolls 0 to 49 give +1 and 50 to 99 give -1, an even split.
			num *= (UnityEngine.Random.Range(0, 100) < 50 ? 1 : -1);
			Vector3 vec2 = MathUtil.RotateVector3(vec, entity.AttackTarget.up, num);
			// The point is measured from the target, not from the tank.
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

        // 向目标移动
        entity.MoveControl.StartMove(moveTarget);
        
        // 计算状态持续时间
        enterStateTime = Time.time;
        sustain = UnityEngine.Random.Range(8.0f, 12.0f);
        exitTime = enterStateTime + sustain;

        // Both check timestamps start at entry, so the first target check comes after one second
        // and the first distance check after 0.2 seconds.
        checkTargetTime = Time.time;
        lastCheckTargetDisTime = Time.time;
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

        // 一秒进行一次检查目标状态，只要目标被阻挡那么退出该状态
        if (Time.time - checkTargetTime > 1.0f)
        {
            checkTargetTime = Time.time;
            // 重新检查攻击目标状态
            AIAttackTargetState state = entity.CheckAttackTargetState();
            // Only Obstructed ends the state here; other results let it continue.
            if (state == AIAttackTargetState.Obstructed)
            {
                entity.MajorStateMachine.ReselectState();
                return false;
            }
        }

        // 0.2秒进行一次距离检查，距离近时不需要靠近直接退出该状态
        if (Time.time - lastCheckTargetDisTime > 0.2f)
        {
            // 225 is 15 squared, so the tank stops shifting once it is within 15 units of the
            // target.
            const float squaredDist = 225.0f;
            if (entity.SqrDistanceToTarget() < squaredDist)
            {
                entity.MajorStateMachine.ReselectState();
                return false;
            }
            // The timestamp is updated only when the distance check does not exit.
            lastCheckTargetDisTime = Time.time;
        }

        // 若目标不再移动则跳出该状态
        if (!entity.MoveControl.IsMoving)
        {
            entity.MajorStateMachine.ReselectState();
            return false;
        }

        // 退出逻辑(持续时间到)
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
