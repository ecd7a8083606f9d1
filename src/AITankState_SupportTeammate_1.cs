/*
 * Sends the tank to help a teammate by taking over the teammate's enemy. Enter finds a teammate
 * through FindNeedSupportTeammate, borrows its AI tank's attack target or else picks the living
 * enemy nearest to it, sets that unit as this tank's target, moves toward it and switches target
 * searching to AITankSearchTarget_Idle. Excute runs for 8 to 12 seconds or until the target is
 * lost, and Exit switches searching back to AITankSearchTarget_Default. Subclasses only change
 * StateType.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class AITankState_SupportTeammate_1 : IAITankState, IAIBasicState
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
    public virtual AITankStateType StateType
    {
        get
        {
            return AITankStateType.SupportTeammate_1;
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

        Transform needSupportTarget = null;

        // 找到最近需要帮助的队友
        ObjectEntity teammate = entity.FindNeedSupportTeammate();
        if (teammate == null)
		{
			// With no teammate nothing is set up: no target, no movement, and the timing fields
			// keep their previous values.
			return;
		}

        // A mirrored teammate gives no target, so the nearest-enemy search below is used.
        if (teammate.Proxy.IsMirror)
        {
            // 如果是克隆模式,无法获取到攻击目标
            // 该状态在逻辑上不容许出现在克隆坦克中
        }
        else if (teammate is ObjectEntity_AITank)
        {
            // 直接查找“需要帮助的队友”的攻击目标
            needSupportTarget = ((ObjectEntity_AITank)teammate).EntityTrans.GetComponent<AITankControl>().AiEntity.AttackTarget;
        }

        // 如转换失败则重新找”需要帮助的队友“的附近的目标
        if (needSupportTarget == null)
        {
            List<ObjectEntity> allUnits = MonoSingleton<BattlefieldUnitsMgr>.Inst.AllAliveMembers;

            // Starting at float.MaxValue lets the first living enemy win; ties keep the earlier
            // unit in the list.
            float nearestSqrDistance = float.MaxValue;
            Vector3 teammatePosition = teammate.EntityTrans.position;
            for (int i = 0; i < allUnits.Count; i++)
            {
                ObjectEntity obj = allUnits[i];
                if (!obj.Proxy.IsAlive)
                    continue;

                // Enemies are units of a different camp from the teammate, measured by squared
                // distance to the teammate, not to this tank.
                if (obj != teammate && obj.Proxy.Camp != teammate.Proxy.Camp)
                {
                    float sqrDis = (obj.EntityTrans.position - teammatePosition).sqrMagnitude;
                    if (obj.Proxy.IsAlive && sqrDis < nearestSqrDistance)
                    {
                        nearestSqrDistance = sqrDis;
                        needSupportTarget = obj.EntityTrans;
                    }
                }
            }
        }

        // 如果此时无攻击目标则直接退出状态
        if (needSupportTarget != null)
        {
            // 设置单位自身攻击目标
            entity.SetAttackTarget(FindUnitByTransform(needSupportTarget));

            // 计算需要前往协助的地点
            Vector3 targetPosition = needSupportTarget.position;
            // 设置导航寻路目标至草地上
            targetPosition = TerrainUtils.SearchTerrainSurface(targetPosition);

            // 向目标移动
            entity.MoveControl.StartMove(targetPosition);

            // 主炮以默认方式瞄准
            entity.MajorStateMachine.TurretStateMachine.EnterState(entity.InstanceState<AITankTurretState_Idle>());

            // 计算状态持续时间
            enterStateTime = Time.time;
            sustain = UnityEngine.Random.Range(8.0f, 12.0f);
            exitTime = enterStateTime + sustain;

            // 注：该状态持续期间不再搜索自己的目标，增强单位坚决执行协助目标的决心
            // 该动作实现在AITankSearchTarget_Idle中
            entity.MajorStateMachine.SearchTargetStateMachine.EnterState(entity.InstanceState<AITankSearchTarget_Idle>());
        }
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

    public void Exit()
    {
        // 巡航搜索状态可用
        AITankStateMachine stateMachine = entity.MajorStateMachine;
        // Runs even when Enter found no target, so searching is put back to the default state on
        // every exit.
        stateMachine.SearchTargetStateMachine.EnterState(entity.InstanceState<AITankSearchTarget_Default>());
    }

    #endregion 状态函数

    /// <summary>
    /// Linear search over living units; returns null when no unit owns the transform, and that null
    /// is what Enter passes to SetAttackTarget.
    /// </summary>
    private ObjectEntity FindUnitByTransform(Transform trans)
    {
        List<ObjectEntity> allUnits = MonoSingleton<BattlefieldUnitsMgr>.Inst.AllAliveMembers;
        for (int i = 0; i < allUnits.Count; i++)
        {
            if (allUnits[i].EntityTrans == trans)
                return allUnits[i];
        }
        return null;
    }

}
