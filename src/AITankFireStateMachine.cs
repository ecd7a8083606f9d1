/// <summary>
/// 开火状态机
/// </summary>
public class AITankFireStateMachine : AITankSimpleStateMachine
{
    /// <summary>
    /// Only passes the entity to AITankSimpleStateMachine; all behaviour comes from that base.
    /// </summary>
    public AITankFireStateMachine(AITankEntity entity)
        : base(entity)
    {
    }
}
