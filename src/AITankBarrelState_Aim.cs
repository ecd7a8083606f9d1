/*
 * Barrel aim state that forwards one target position to the entity's BarrelControl, either on
 * Enter or, while active, each time Init is called again. Excute does no work of its own and
 * always returns true.
 */
using UnityEngine;

/// <summary>
/// 炮管俯仰瞄准一个位置；状态已在瞄准时只更新目标位置
/// </summary>
public class AITankBarrelState_Aim : IAITankState, IAIBasicState
{
    #region 接口实现
    public AITankStateType StateType
    {
        get { return AITankStateType.Null; }
    }

    public int Substep { get; private set; }

    public void Init(Vector3 aimPos)
    {
        this.aimPos = aimPos;
        // Before Enter, only the position is stored; Enter applies it.
        if (entity != null)
        {
            entity.BarrelControl.AimAt(aimPos);
        }
    }

    public void Enter(AITankEntity entity)
    {
        this.entity = entity;
        entity.BarrelControl.AimAt(aimPos);
    }

    public bool Excute()
    {
        return true;
    }

    public void Exit()
    {
        // With the entity cleared, later Init calls only store the position until the next Enter
        // applies it.
        entity = null;
    }
    #endregion

    #region 私有
    private Vector3 aimPos;
    private AITankEntity entity;
    #endregion
}
