/// <summary>
/// AITankState_Tactic的子阶段
/// </summary>
public static class AITankStateType_Tactic
{
    public enum ENUM_STEP
    {
        /// <summary>
        /// 在掩体处等待开炮
        /// </summary>
        GunMotion = 2,
    }
}
