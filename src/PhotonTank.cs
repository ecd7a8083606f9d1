/*
 * Defines the base for one networked tank in a match. Its battle statistics are read-only views
 * over a TankCoreData snapshot and a TankGameData record fetched by actor number. Init loads the
 * game data and configuration. After that, each UpdateBattleState call replaces the snapshot,
 * drives the broken and revived transitions, and broadcasts HP-change messages. Visual work is
 * passed to an optional ITankActionBridge, and every bridge call is skipped while it is null.
 * Subclasses supply identity, firing and instant revive.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class PhotonTank : MonoBehaviour
{
    /// <summary>
    /// 操控器委托执行者，动作被抽离出来

    /// </summary>
    public ITankActionBridge ActionBridge { get; protected set; }

    /// <summary>
    /// 核心数据
    /// </summary>
    public TankCoreData CoreData { get; private set; }
    public TankGameData GameData { get; private set; }

    #region 战局属性

    /// <summary>
    /// These read straight through CoreData or GameData, so they are only usable after Init has
    /// run.
    /// </summary>
    public float TotalHP { get { return CoreData.TotalHP; } }
    public float HP { get { return CoreData.HP; } }
    public int AttackerActorNr { get { return CoreData.AttackerActorNr; } }
    public float Damage { get { return CoreData.Damage; } }
    public float TotalDamage { get { return CoreData.TotalDamage; } }
    public int DieCount { get { return CoreData.DieCount; } }
    public int KillCount { get { return CoreData.KillCount; } }
    public int AssistCount { get { return CoreData.AssistCount; } }
    public int Star { get { return CoreData.Star; } }
    public int Score { get { return CoreData.Score; } }
    /// <summary>
    /// Clamped to 0..1, for example HP 150 of TotalHP 300 gives 0.5.
    /// </summary>
    public float HPProgress { get { return Mathf.Clamp01(CoreData.HP / CoreData.TotalHP); } }
    public float ReloadInterval { get { return CoreData.ReloadInterval; } }
    public float MaxSpeed { get { return CoreData.MaxSpeed; } }
    public int SightRange { get { return GameData.SightRange; } }
    public float HiddenDegree { get { return GameData.HiddenDegree; } }

    #endregion
    #region 对战数据

    /// <summary>
    /// 玩家ID
    /// </summary>
    public int ActorNr { get { return CoreData.ActorNr; } }

    /// <summary>
    /// 是否存活
    /// </summary>
    public bool IsAlive { get { return CoreData.HP > 0; } }

    /// <summary>
    /// 是否无敌
    /// </summary>
    public bool IsInvincible { get { return InvincibleLeftTime > 0; } }

    /// <summary>
    /// 无敌剩余时间（s）
    /// </summary>
    public float InvincibleLeftTime
    {
        get
        {
            // With no server clock offline, a tank is never invincible.
            if (PhotonNetwork.offlineMode)
            {
                return 0;
            }
            // Invincibility, BornTime and ServerTimestamp are milliseconds. For example 3000 +
            // 10000 - 11000 = 2000 gives 2.0 s, and the clamp keeps the result between 0 and the
            // full window.
            var leftTime = Mathf.Clamp(MonoSingleton<GameRoomMgr>.Inst.Invincibility + CoreData.BornTime - PhotonNetwork.ServerTimestamp, 0, MonoSingleton<GameRoomMgr>.Inst.Invincibility);
            return leftTime / 1000.0f;
        }
    }

    /// <summary>
    /// 阵营

    /// </summary>
    public Camp Camp { get { return (Camp)GameData.Camp; } }

    /// <summary>
    /// 等级
    /// </summary>
    public int Level { get { return GameData.Level; } }

    /// <summary>
    /// 出生点
    /// </summary>
    private BirthPoint _birthPoint;
    public BirthPoint BirthPoint { get { return _birthPoint; } }

    /// <summary>
    /// 坦克ID

    /// </summary>
    public byte TankId { get { return GameData.TankId; } }

    /// <summary>
    /// 炮管Index

    /// </summary>
    public byte BarrelIndex { get { return GameData.BarrelIndex; } }

    /// <summary>
    /// 炮塔Index

    /// </summary>
    public byte TurretIndex { get { return GameData.TurretIndex; } }

    /// <summary>
    /// 装甲Index
    /// </summary>
    public byte ArmorIndex { get { return GameData.ArmorIndex; } }

    /// <summary>
    /// 皮肤Id
    /// </summary>
    public byte CoatId { get { return GameData.CoatId; } }

    public int ViewId { get { return GameData.ViewId; } }
    public int AiID { get { return GameData.AiID; } }

    /// <summary>
    /// 是否是AI
    /// </summary>
    public bool IsAI { get { return GameData.IsAI == 1; } }

    /// <summary>
    /// 坦克类型

    /// </summary>
    public TankType TankType { get; private set; }

    /// <summary>
    /// 坦克专精
    /// </summary>
    public TankFeature TankFeature { get; private set; }

    /// <summary>
    /// 战力
    /// </summary>
    public float CombatPower { get; protected set; }

    #endregion

    public abstract string NickName { get; }

    public abstract string Avatar { get; }

    public abstract bool IsMyself { get; }

    public abstract bool IsMirror { get; }

    public abstract bool IsInactive { get; }

    public abstract float BarrelCaliber { get; protected set; }

    /// <summary>
    /// GameData must be assigned first, because TankId, used by the config lookups below, reads
    /// from it.
    /// </summary>
    public virtual void Init(TankCoreData data, BirthPoint birthPoint)
    {
        GameData = MonoSingleton<GameRoomMgr>.Inst.GetTankGameData(data.ActorNr);
        UpdateBattleState(data);
        _birthPoint = birthPoint;

        var tankEtcInfo = CfgDataCollection.GetTankEtcInfoCfgData().GetTankEtcInfo(TankId);
        var tankFixedAttr = CfgDataCollection.GetTankFixedAttrCfgData().GetTankFixedAttr(TankId);
        // Falls back to LT when the tank has no etc-info entry.
        TankType = tankEtcInfo != null ? tankEtcInfo.TankType : TankType.LT;
        TankFeature = tankFixedAttr.Feature;
    }

    /// <summary>
    /// Accepts a snapshot only if it is not older than the current one. An equal timestamp is still
    /// applied.
    /// </summary>
    public void UpdateBattleState(TankCoreData data)
    {
        if (data == null)
        {
            return;
        }

        if (CoreData != null && CoreData.UpdateTimestamp > data.UpdateTimestamp)
        {
            return;
        }

        // The first snapshot gives a delta of 0, so it never raises HP messages. For example, HP
        // 300 then 250 gives -50.
        var deltaHp = CoreData != null ? data.HP - CoreData.HP : 0;

        CoreData = data;
        // Taken from the snapshot while dead, then reset to 0 below once the tank is alive.
        ReviveLeftTime = CoreData.ReviveLeftTime;
        if (!IsAlive)
        {
            Broken();
        }
        else
        {
            // A dead-to-alive transition in a snapshot is the only path that calls Revive here.
            if (IsBroken)//已经报废的需要回归
            {
                Revive(data);
            }

            ReviveLeftTime = 0;
            IsBroken = false;
        }

        if (deltaHp < 0)
        {
            // Only losses raise DecreaseHp. The alive flag tells listeners whether this hit was
            // lethal.
            Messenger<int, int, float, bool>.Broadcast("DecreaseHp", CoreData.ActorNr, CoreData.AttackerActorNr, deltaHp, IsAlive);
        }

        // Any nonzero change, including healing, raises HpModified.
        if (!Mathf.Approximately(deltaHp, 0))
        {
            Messenger<TankCoreData>.Broadcast("HpModified", CoreData);
        }
    }

    /// <summary>
    /// 该状态只从战局出现
    /// </summary>
    protected virtual void Revive(TankCoreData data)
    {
        // Announces the revive before the bridge restores the tank's visuals.
        Messenger<int>.Broadcast("TankRevive", data.ActorNr);
        if (ActionBridge != null)
        {
            ActionBridge.Revive();
        }
    }

    /// <summary>
    /// 更新坦克表现
    /// </summary>
    /// <param name="birthPoint">出生点</param>
    /// <param name="isRevive">是否复活</param>
    public void UpdateActionBridge(BirthPoint birthPoint, bool isRevive)
    {
        if (ActionBridge != null)
        {
            //更新Position
            var pos = isRevive ? TerrainUtils.FindTankBornPos(birthPoint.position) : birthPoint.position;
            ActionBridge.SetTankPositionAndRotation(pos, Quaternion.Euler(birthPoint.angle));
            //更新角度
            ActionBridge.TurretAngle  = birthPoint.turretAngle;
            ActionBridge.BarrelAngle = birthPoint.barrelAngle;
        }
    }

    public float ReviveLeftTime { get; set; }
    /// <summary>
    /// 最后接收到数据的时间
    /// </summary>
    public float LastReceiveStateTime { get; protected set; }

    /// <summary>
    /// 是否被击毁
    /// </summary>
    public bool IsBroken { get; private set; }
    /// <summary>
    /// 击毁
    /// </summary>
    private void Broken()
    {
        // The guard makes repeated dead snapshots call the bridge's Broken only once per death.
        if (!IsBroken)
        {
            IsBroken = true;
            if (ActionBridge != null)
            {
                ActionBridge.Broken();
            }
        }
    }

    public abstract void Fire(Vector3 pos, Quaternion rot, Vector3 forward, Dictionary<byte, object> hitContent);

    /// <summary>
    /// Neutral defaults are returned while no bridge is attached.
    /// </summary>
    public Vector3 TankPosition { get { return ActionBridge == null ? Vector3.zero : ActionBridge.TankPosition; } }
    public Quaternion TankRotation { get { return ActionBridge == null ? Quaternion.identity : ActionBridge.TankRotation; } }
    public GameObject TankGameObject { get { return ActionBridge == null ? null : ActionBridge.TankGameObject; } }
    public Vector3 SmoothMoveVelocity { get; protected set; }

    /// <summary>
    /// 立即复活
    /// </summary>
    public abstract void ReviveNow();

    public override string ToString()
    {
        return string.Format("{0} 杀敌:{1}, 助攻:{2}, 被击毁:{3}", NickName, KillCount, AssistCount, DieCount);
    }
}
