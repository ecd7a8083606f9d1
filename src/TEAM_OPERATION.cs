/// <summary>
/// 战队操作指令
/// </summary>
public enum TEAM_OPERATION
{
    /// <summary>
    /// 创建战队
    /// </summary>
    CREATE,
    /// <summary>
    /// 修改战队
    /// </summary>
    EDIT,
    /// <summary>
    /// 申请加入战队
    /// </summary>
    JOIN,
    /// <summary>
    /// 拒绝入队申请
    /// </summary>
    REFUSE,
    /// <summary>
    /// 同意加入战队
    /// </summary>
    AGREE,
    /// <summary>
    /// 副指挥降位成员
    /// </summary>
    DEMOTION,
    /// <summary>
    /// 指挥权交给副指挥
    /// </summary>
    PEMOTION,
    /// <summary>
    /// 离开战队
    /// </summary>
    LEFT,
    /// <summary>
    /// 踢出成员
    /// </summary>
    KICK,
    /// <summary>
    /// 邀请加入
    /// </summary>
    INVITE
}
