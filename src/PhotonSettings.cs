using UnityEngine;
using System;

/// <summary>
/// Adjusts the Photon send rates according to the current ping.
/// </summary>
public class PhotonSettings : MonoBehaviour
{
    #region PhotonParam

    private PhotonParams _photonParams;

    /// <summary>
    /// 按照时间速率
    /// </summary>
    [LimitAttribute(5f, 30)]
    public int SendRateOnSerialize=10;
    /// <summary>
    /// 开启自动是否关闭
    /// </summary>
    [SerializeField]
    private bool _autoAdjust = true;
    private void Awake()
    {
        UpdatePhotonParam();
        // Checks once a second after a one-second delay; CancelInvoke stops it for good once
        // auto-adjust is off.
        InvokeRepeating("CheckNetworkHealth",1f,1f);
    }

	#endregion

    void CheckNetworkHealth()
    {
        if (!_autoAdjust)
        {
            CancelInvoke();
            return;
        }

        // Ping is only sampled while connected and inside a room, so the rate stays the same in
        // menus.
        if (!PhotonNetwork.connected) { return; }
        if (!PhotonNetwork.inRoom) { return; }
        var ping = PhotonNetwork.GetPing();

        SendRateOnSerialize = GetSendRateOnSerialize(ping);

        UpdatePhotonParam();
    }

    /// <summary>
    /// Starts at the configured maximum and takes the lowest rate whose ping threshold is at or
    /// above the ping. For example, with thresholds {100:20, 200:10}, ping 150 gives 10 and ping 50
    /// gives 10 as well; a ping above every threshold keeps the maximum.
    /// </summary>
    public static int GetSendRateOnSerialize(int ping)
    {
        int rate = CfgDataCollection.GetPhotonCfgData().MaxSendRateSerialize;

        IntIntDictionary config = CfgDataCollection.GetPhotonCfgData().SendRateSerializeOfPing;
        foreach (var kv in config)
        {
            if (ping <= kv.Key && rate > kv.Value)
            {
                rate = kv.Value;
            }
        }

        return rate;
    }

    /// <summary>
    /// A manual rate turns auto-adjust off, and the next health check then cancels the repeating
    /// invoke.
    /// </summary>
    public void SetSendRateOnSerialize(int rate)
    {
        _autoAdjust = false;
        SendRateOnSerialize = rate;

        UpdatePhotonParam();
    }

    [InspectorButton(InspectorDiplayMode.Runtime)]
    void UpdatePhotonParam()
    {
        // Only the serialize rate adapts to ping; the general send rate always comes from config.
        PhotonNetwork.sendRateOnSerialize = SendRateOnSerialize;
        PhotonNetwork.sendRate = CfgDataCollection.GetPhotonCfgData().SendRate;
    }
}

/// <summary>
/// 坦克数据
/// </summary>
[Serializable]
public class TankCoreData
{
    public int ActorNr;                     //玩家的ID

    /// <summary>
    /// 上次击中自己的玩家ID
    /// </summary>
    public int AttackerActorNr;             



    public float HP;                        //当前血量
    public float TotalHP;                   //总血量

    /// <summary>
    /// 从开始到目前的伤害
    /// </summary>
    public float Damage;

    /// <summary>
    /// 总伤害
    /// </summary>
    public float TotalDamage;

    /// <summary>
    /// 玩家当前最大行驶速度
    /// </summary>
    public float MaxSpeed;

    public byte KillCount;                  //总击杀人数
    public byte ContinuousKillCount;        //连续击杀人数
    public byte DieCount;                   //死亡次数
    public byte AssistCount;                //助攻次数
    public byte Star;                       //本玩家击杀的星级和

    /// <summary>
    /// 本玩家能够获得的分数
    /// </summary>
    public byte Score;

    /// <summary>
    /// 当前武器换弹间隔
    /// </summary>
    public float ReloadInterval;

    /// <summary>
    /// 当前时间戳 用作插值计算每个坦克位置
    /// </summary>
    public int UpdateTimestamp;


    /// <summary>
    /// 出生的时间
    /// </summary>
    public int BornTime;

    /// <summary>
    /// 还有多少秒复活
    /// </summary>
    public byte ReviveLeftTime;

    /// <summary>
    /// 是与否自己
    /// </summary>
    public bool IsMyself
    {
        // Offline, the local tank is identified by ActorNr 0; online, the check is left to
        // TankAgent_Online.
        get
        {
            if (BattleSetting.IsOnlineMode)
                return TankAgent_Online.CheckIsMyself(ActorNr);
            else
                return ActorNr == 0;
        }
    }

    public override string ToString()
    {
        return DataUtil.ToString(this);
    }
}

/// <summary>
/// 玩家进入游戏 收集的信息
/// </summary>
[Serializable]
public class TankGameData
{
    public int ActorNr;     //玩家ID号

    public byte TankId;     //坦克ID
    public byte TurretIndex;
    public byte BarrelIndex;
    public byte ArmorIndex;
    public byte CoatId;
    public byte Camp;       //阵营
    public byte IsAI;       //是否是AI
    public byte IsAgreeStart;   //同意点击开始
    public byte IsAllLoaded;    //玩家是否全部资源都已经加载
    public int RandomSeed;      //坦克使用的随机数种子

    public int ViewId;      //玩家的ViewId

    public byte Level;      //玩家等级

    public int SightRange;  //可见度
    public float HiddenDegree; //隐身能力
    public int AiID;

    /// <summary>
    /// 检查是否是自己
    /// </summary>
    public bool IsMyself
    {
        get
        {
            if (BattleSetting.IsOnlineMode)
                return TankAgent_Online.CheckIsMyself(ActorNr);
            else
                return ActorNr == 0;
        }
    }

    /// <summary>
    /// The name the player's Photon client joined with; empty for AI tanks.
    /// </summary>
    public string NickName
    {
        get
        {
            PhotonPlayer player = PhotonPlayer.Find(ActorNr);
            return player != null ? player.NickName : string.Empty;
        }
    }

    /// <summary>
    /// The avatar id the player's client published as "AID".
    /// </summary>
    public string Avatar
    {
        get
        {
            PhotonPlayer player = PhotonPlayer.Find(ActorNr);
            return player != null ? player.CustomProperties["AID"] as string : string.Empty;
        }
    }

    /// <summary>
    /// The local player's tank level comes from the profile, everyone else's from the room data.
    /// </summary>
    public int GetTankLevel()
    {
        return IsMyself ? ProfileMgr.TankLevelProfile.GetTankLevel(TankId) : Level;
    }

    public override string ToString()
    {
        return DataUtil.ToString(this);
    }
}
