/// <summary>
/// 炮管俯仰状态机，由炮塔瞄准状态驱动
/// </summary>
public class AITankBarrelStateMachine : AITankSimpleStateMachine
{
    /// <summary>
    /// Only passes the entity to AITankSimpleStateMachine; all behaviour comes from that base.
    /// </summary>
    public AITankBarrelStateMachine(AITankEntity entity)
        : base(entity)
    {
    }
}
