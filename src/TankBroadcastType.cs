/// <summary>
/// 广播类型
/// </summary>
public class TankBroadcastType
{
    /// <summary>
    /// Value read from key 1 of alert and kill-info messages.
    /// </summary>
    public const byte KillInfo = 1;

    public const byte SpeedCheat = 10;      // 使用加速器

    public const byte DamageCheat = 11;     // 使用攻击力修改器

    public const byte FireCheat = 12;       // 使用防打爆修改器

    public const byte LeavePrison = 20;     // 出狱

    public const byte FriendlyFire = 30;    // 友军伤害

    public const byte HangUp = 40;          // 挂机警告

    public const byte Msg = 99;             // 纯文本
}
