/*
 * Backs the tank away from its attack target along a line up to 10 degrees off the direct bearing,
 * so the destination lies about as far beyond the tank as the target is in front of it. Enter
 * rejects the state when a straight NavMesh ray to that point hits an edge, blacklisting it and
 * reselecting. Otherwise it clears the blacklist and starts a reverse move. Excute aims the turret
 * and reselects once the target is lost, the navigator stops or 4 to 6 seconds pass. Exit cancels
 * the reverse only if it is still running.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// 近距离围绕目标
/// 尝试与目标保持一个阅兵的距离
/// </summary>
public class AITankState_NearDisKeepAway : IAITankState, IAIBasicState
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
            return AITankStateType.NearDisKeepAway;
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

			// 目标位置与单位位置的向量（目标位置指向单位位置）
			Vector3 vec = pos - target;
			// 生成偏转角度
			float angle = UnityEngine.Random.Range(-10.0f, 10.0f);
			// 偏转量
			Vector3 vec2 = MathUtil.RotateVector3(vec, entity.AITrans.up, angle);
			// The rotated vector keeps the original length. With a zero angle and the target 20
			// units away, the point lands 20 units further out, 40 from the target.
			float magnitude2 = vec.magnitude;
			// 校正后的向量加上单位位置
			moveTarget = pos + vec2.normalized * magnitude2;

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
        // If the NavMesh ray hits anything, this state is blacklisted and the state machine
        // reselects at once. Nothing below runs.
        bool block = NavMesh.Raycast(pos, moveTarget, out navHit, NavMesh.AllAreas);
        if (block)
        {
            // 进入失败,那么该状态不予进入
            stateMachine.AIEntity.IgnoreStateList.Add(this.StateType);
            entity.MajorStateMachine.ReselectState();
            return;
        }

        // 进入成功,清除状态黑名单
        stateMachine.AIEntity.IgnoreStateList.Clear();

        // 向目标移动
        entity.MoveControl.StartMoveReverse(moveTarget);
        
        // 计算状态持续时间
        enterStateTime = Time.time;
        // The state can end sooner than this window, because any stop of the navigator, arrival
        // included, also ends it.
        sustain = UnityEngine.Random.Range(4.0f, 6.0f);
        exitTime = enterStateTime + sustain;
    }

    public bool Excute()
    {
        // 若丢失目标则退出状态
        if (!entity.HasTarget)
        {
            entity.MajorStateMachine.ReselectState();
            // Returns false on each tick that asks for reselection, and true only while the move
            // continues.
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
        // 停止倒车
        if (entity.MoveControl.IsReversing)
        {
            // The reset runs only while the tank is reversing, so a move that has already ended is
            // left untouched.
            entity.MoveControl.ResetNavigator();
        }
    }

    #endregion 状态函数

}
