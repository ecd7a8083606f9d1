/// <summary>
/// Byte event codes sent with Photon events, grouped by range: 0-7 session, 10-16 battle, 20-28
/// props, 50-62 time and messages, 99-101 end. All stay below 200, where Photon's reserved codes
/// begin.
/// </summary>
static public class TankEventCode {
    /// <summary>
    /// 任意玩家登陆战场
    /// </summary>
	public const byte PlayerJoinBattlefiled = 0;

    /// <summary>
    /// 任意玩家离开战场
    /// </summary>
	public const byte PlayerLeaveBattlefiled = 1;

    /// <summary>
    /// 同个游戏的玩家连接后
    /// </summary>
    public const byte PlayerJoinGame = 2;

    /// <summary>
    /// 游戏房间里的玩家断线后
    /// </summary>
    public const byte PlayerLeaveGame = 3;

    public const byte ChangeOpinion = 4;

    /// <summary>
    /// 游戏房间效的客户端切换场景时
    /// </summary>
    public const byte ChangeSceneState = 5;

    /// <summary>
    /// 踢掉玩家
    /// </summary>
    public const byte KickoutPlayer = 6;

    /// <summary>
    /// 加载场景完成
    /// </summary>
    public const byte LoadingSceneUnloaded = 7;

    /// <summary>
    /// 发射子弹
    /// </summary>
    public const byte Fire = 10;

    /// <summary>
    /// 更新对战玩家状态
    /// </summary>
    public const byte UpdateBattleState = 11;

    public const byte UpdateBattleStateDelay = 13;

    public const byte UpdateGameState = 14;

    /// <summary>
    /// 坦克复活
    /// </summary>
    public const byte PlayerRevive = 12;

    public const byte ReviveNow = 13;

    public const byte StartLoadBattlefield = 15;

    public const byte StartBattle = 16;

    public const byte PropThrowIn = 20;

    public const byte CollectProp = 21;

    public const byte DestroyProp = 22;

    public const byte ClearAllProps = 23;

    public const byte DestroyBroken = 24;

    public const byte DestroyBrokens = 25;

    public const byte PlayDownAnimation = 26;

    public const byte PlayDownAnimations = 27;

    public const byte UseBattleProp = 28;

    /// <summary>
    /// 同步时间戳
    /// </summary>
    public const byte SyncTime = 50;

    /// <summary>
    /// 游戏信息广播
    /// </summary>
    public const byte Broadcast = 60;
    /// <summary>
    /// BroadcastDelay is 62, after ChatMsg at 61, despite its place in the list.
    /// </summary>
    public const byte BroadcastDelay = 62;
    public const byte ChatMsg = 61;

    /// <summary>
    /// 获取时间戳
    /// </summary>
    public const byte FetchTimestamp = 99;

    /// <summary>
    /// GiveUp is 101 and GameOver 100; the order in source does not follow value.
    /// </summary>
    public const byte GiveUp = 101;

    public const byte GameOver = 100;

}
