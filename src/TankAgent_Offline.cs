/*
 * Runs a single-player battle participant through the shared networked-tank base class. Init
 * builds either the local player tank or an AI tank, connects it to an entity booter and an action
 * bridge, and places it at its birth point. Fire does the damage bookkeeping, keyed by fixed slots
 * in the hit dictionary. LateUpdate derives a smoothed velocity from frame-to-frame movement.
 */
using System.Collections.Generic;
using UnityEngine;

public class TankAgent_Offline : PhotonTank
{
    public const int PlayerActorID = 0;
    private Vector3 lastPosition;

    /// <summary>
    /// 首位，玩家ID值为零，其他参与者号码依次累加，使用GetOfflineNpcActorID获取下一个参与者实例号.
    /// </summary>
    private static int offlineNpcActorID = 1000;


    #region 方法.

    /// <summary>
    /// Increments before returning, so the first call yields 1001; the counter is static and shared
    /// by every agent.
    /// </summary>
    public static int GetOfflineNpcActorID()
    {
        // 一场战斗的AI个数最多几个都增加这么多也不会越界
        offlineNpcActorID++;
        return offlineNpcActorID;
    }

    #endregion

    #region 属性.


    public override bool IsMirror { get { return false; } }
    public override bool IsInactive { get { return false; } }
    public override bool IsMyself => !IsAI;

    private string nickName;

    public override string NickName { get { return nickName; } }

    private string avatar;

    public override string Avatar { get { return avatar; } }

    public override float BarrelCaliber
    {
        get;
        protected set;
    }

    #endregion


    #region 方法.

    public override void Init(TankCoreData data, BirthPoint birthPoint)
    {
        base.Init(data, birthPoint);
        name = string.Format("NetAgent({0})", ActorNr);
        // IsMyself is simply not IsAI, so the AI flag alone decides which tank is built.
        if (IsMyself)
        {
            InitBoot_Player();
            nickName = ProfileMgr.PrimeProfile.UserAlias;
            avatar = ProfileMgr.PrimeProfile.UserAvatar;
        }
        else
        {
            InitBoot_AI();
            nickName = LanguageManager.GetValue("TTR_Enemy");
            avatar = "101";
        }

        // The spawn position is the birth point adjusted by TerrainUtils; the turret and barrel
        // angles come from the birthPoint argument.
        if (ActionBridge != null)
        {
            //坦克出生点
            ActionBridge.SetTankPositionAndRotation(TerrainUtils.FindTankBornPos(BirthPoint.position), Quaternion.Euler(BirthPoint.angle));
            ActionBridge.TurretAngle = birthPoint.turretAngle;
            ActionBridge.BarrelAngle = birthPoint.barrelAngle;

        }

        // Starting lastPosition at the spawn pose keeps the first LateUpdate velocity from
        // counting the jump to the birth point.
        lastPosition = ActionBridge.TankPosition;
        SmoothMoveVelocity = Vector3.zero;

        BarrelCaliber = CfgDataCollection.GetBarrelCfgData(true).GetCaliber(TankId, BarrelIndex);
    }

    private void InitBoot_AI()
    {
        GameObject go = TankFactory.CreateTank_RichAI(TankId, BirthPoint.position);
        go.name = "Npc_" + ActorNr + "(" + NickName + ")[" + Camp + "]";
        TankHierarchyKeeper keeper = go.GetComponent<TankHierarchyKeeper>();
        keeper.SetTurretAndBarrelIndexAndArmor(TurretIndex, BarrelIndex, ArmorIndex, CoatId);

        EntityBooter boot = go.GetComponent<EntityBooter>();
        // The booter receives this agent, and the bridge wraps the same GameObject.
        boot.InitMember("Npc", this);
        ActionBridge = new TankActionBridge_AI(go, keeper);
    }

    private void InitBoot_Player()
    {
        GameObject go = TankFactory.CreateLocalPlayer(TankId, BirthPoint);
        go.name = "LocalTank_" + ActorNr + "(" + NickName + ")[" + Camp + "]";
        TankHierarchyKeeper keeper = go.GetComponent<TankHierarchyKeeper>();
        keeper.SetTurretAndBarrelIndexAndArmor(TurretIndex, BarrelIndex, ArmorIndex, CoatId);

        EntityBooter boot = go.GetComponent<EntityBooter>();
        boot.InitMember("Player", this);
        ActionBridge = new TankActionBridge_LocalTank(go, keeper);

        var console = MonoSingleton<TankConsole>.Inst;
        // The singleton console is given this tank's keeper before it boots its systems for the
        // tank id.
        console.HierarchyKeeper = (PlayerTankHierarchyKeeper)keeper;
        console.BootSystems(TankId);
    }

    public override void Fire(Vector3 pos, Quaternion rot, Vector3 forward, Dictionary<byte, object> hitContent)
    {
        // 攻击物体为空：离线网络坦克对象没有攻击了谁.
        if (null == hitContent)
        {
            return;
        }

        // Slot 4 holds the target's client id, boxed as an int; slot 11 below holds a float HP
        // that is passed on as lastHp.
        int targetClientId = (int)hitContent[(byte)4]; // 与离线伤害处理接口对应

        // 广播攻击事件.
        MonoSingletonAC<BattlefiledMsgBroadcaster>.Inst.BroadcasterAttackEvent(
            ActorNr, targetClientId, hitContent);

        // In a tutorial the attack is still broadcast, but no damage is applied.
        if (TutorialMgr.Inst.IsWork)
        {
            // 处于教学关卡演示中，敌对方不销毁以确保坦克等对手图标依旧存在.
            return;
        }

        // 可能在复活过程，目标实体已经返回null.
        ObjectEntity target = MonoSingleton<BattlefieldUnitsMgr>.Inst.GetAliveEntity(targetClientId);
        if (target != null)
        {
            TankCoreData targetData = target.Proxy.CoreData;
            TankCoreData selfData = CoreData;
            float lastHp = (float)hitContent[(byte)11]; // 与离线伤害处理接口对应
            float damage = selfData.Damage;

            // Credit is capped at the HP left. A target at 30 HP hit for 50 adds 30 to TotalDamage
            // and ends at -20. A target already at 0 or below adds nothing but still loses HP.
            if (targetData.HP > 0)
                selfData.TotalDamage += Mathf.Min(targetData.HP, damage);

            targetData.HP -= damage;
            MonoSingleton<BattlefieldMgr>.Inst.UpdateBattleStateDelay(new TankCoreData[]{selfData, targetData}, lastHp);
         
        }
    }

    public override void ReviveNow()
    {
    }

    #endregion

    #region 生命周期

    private void LateUpdate()
    {
        if (null != ActionBridge)
        {
            //顿时下降速度
            Vector3 velocity = (ActionBridge.TankPosition - lastPosition) / Time.deltaTime;  
            // Easing moves halfway each frame: from 0 toward 10 gives 5, then 7.5.
            SmoothMoveVelocity = Vector3.Lerp(SmoothMoveVelocity, velocity, 0.5f);
        }
        else
        {
            SmoothMoveVelocity = Vector3.zero;
        }

        // Recorded after the velocity update, so the next frame measures only its own movement.
        if (null != ActionBridge)
            lastPosition = ActionBridge.TankPosition;
    }

    #endregion
}
