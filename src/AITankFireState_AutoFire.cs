/// <summary>
/// 自动开火：有目标、装填完毕并且炮管方向能打到敌人时开火
/// </summary>
public class AITankFireState_AutoFire : IAITankState, IAIBasicState
{
    #region 接口实现
    public AITankStateType StateType
    {
        get { return AITankStateType.Null; }
    }

    public int Substep { get; private set; }

    public void Enter(AITankEntity entity)
    {
        // Enter must run before Excute, which dereferences the entity without a check.
        this.entity = entity;
    }

    /// <summary>
    /// Fires at most once per call, and only after the target and cooldown checks pass and
    /// CanCastTarget succeeds. The distance to the hit point that CanCastTarget reports goes
    /// straight into Fire2Target. Every path returns true.
    /// </summary>
    public bool Excute()
    {
        if (!entity.HasTarget || !entity.IsFireCoolingFinished())
        {
            return true;
        }

        float disToHitPoint;
        if (entity.CanCastTarget(out disToHitPoint))
        {
            entity.Fire2Target(disToHitPoint);
        }
        return true;
    }

    public void Exit()
    {
    }
    #endregion

    #region 私有
    private AITankEntity entity;
    #endregion
}
