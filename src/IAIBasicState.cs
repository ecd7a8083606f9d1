/// <summary>
/// 可由AITankEntity.InstanceState缓存的状态
/// </summary>
public interface IAIBasicState
{
}
