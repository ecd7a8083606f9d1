/// <summary>
/// 攻击目标的遮挡情况
/// </summary>
public enum AIAttackTargetState
{
    /// <summary>
    /// 没有目标
    /// </summary>
    None,
    /// <summary>
    /// 被遮挡
    /// </summary>
    Obstructed,
    /// <summary>
    /// 可以攻击
    /// </summary>
    CanAttack,
}
