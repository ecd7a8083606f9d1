/// <summary>
/// AI坦克状态机中的一个状态
/// </summary>
public interface IAITankState : IAIBasicState
{
    AITankStateType StateType { get; }

    /// <summary>
    /// 子状态步骤
    /// </summary>
    int Substep { get; }

    void Enter(AITankEntity entity);

    /// <summary>
    /// 每帧执行
    /// </summary>
    bool Excute();

    void Exit();
}
