/*
 * Variant of SituStand_1 with its own state type whose Excute drops the once-per-second attack
 * check, so the tank stands until the target is lost or the inherited 8 to 12 seconds run out.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.AI;

public class AITankState_SituStand_2 : AITankState_SituStand_1
{
    /// <summary>
    /// 状态类型
    /// </summary>
    public override AITankStateType StateType
    {
        get
        {
            return AITankStateType.SituStand_2;
        }
    }

    #region 状态函数

    public override bool Excute()
    {
        // 若丢失目标则退出状态
        if (!entity.HasTarget)
        {
            entity.MajorStateMachine.ReselectState();
            return false;
        }

        // 主炮旋转瞄准
        entity.MajorStateMachine.TurretStateMachine.UpdateAimTarget();

        // 退出逻辑
        if (Time.time > exitTime)
        {
            entity.MajorStateMachine.ReselectState();
            return false;
    	}
        return true;
    }

    #endregion 状态函数

}
