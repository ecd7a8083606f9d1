/*
 * Adapts a plain scene tank GameObject to the proxy shape used by networked opponents, so code
 * written for online tanks can read and damage a tank that has no network sync. The constructor
 * fixes every stat once. Health and damage are constants, the type comes from tank config, and
 * sight, reload, speed and concealment come from the tank attribute manager. Properties then
 * return those stored values or read the GameObject's transform. After construction, ApplyDamage
 * is the only code here that changes HP.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 离线坦克网络对手代理。
/// 离线坦克是一个适配在线坦克外壳，用于复用在线坦克接口的类。
/// </summary>
[Obsolete("「离线坦克」是没有网络同步的坦克实例，已弃用； 2019年2月17日，IxdaRia.")]
public class NetAgentProxy_Offline_Obsolete : NetAgentProxy_Obsolete
{
    private byte tankId;
    private int level;
    private Camp camp;
    private string neckName;

    public NetAgentProxy_Offline_Obsolete(GameObject tankObj, byte tankId, int level, Camp camp, bool isAI)
    {
        IsAI = isAI;
        this.tankId = tankId;
        ActorNr = tankObj.GetInstanceID();
        this.level = level;
        this.camp = camp;
        TankGameObject = tankObj;

        TotalHP = 100;
        HP = TotalHP;
        Damage = 10;

        // AI tanks are labelled from their GameObject name, so an object named Tank3 gives
        // AI_Tank3; the human player is always Player.
        neckName = isAI ? "AI_" + tankObj.name : "Player";

        var tankTypeInfo = CfgDataCollection.GetTankEtcInfoCfgData(true).GetTankEtcInfo(TankId);
        // A tank id missing from config falls back to TankType.LT.
        TankType = tankTypeInfo != null ? tankTypeInfo.TankType : TankType.LT;

        var tankAttr = TankAttrMgr.Inst.CalcTankBasicAttr(TankId, -1);
        SightRange = tankAttr.SightRange;
        // Converts rounds per minute into seconds per shot: a RateOfFire of 6 gives 1 / 0.1 = 10
        // seconds.
        ReloadInterval = 1 / (tankAttr.RateOfFire / 60f);
        MaxSpeed = tankAttr.MaxSpeed;
        HiddenDegree = tankAttr.HiddenDegree;
        AiID = 0;
        ReviveLeftTime = 10f;
    }


    #region 属性.

    public bool IsMirror => false;
    public byte TankId => tankId;
    public int Level => level;
    public Camp Camp => camp;
    public int ActorNr { get; private set; }

    public bool IsAlive
    {
        get
        {
            // A missing or deactivated GameObject counts as dead, whatever HP says.
            if (TankGameObject == null || !TankGameObject.activeSelf)
            {
                return false;
            }

            return HP > 0;
        }
    }

    public Vector3 TankPosition => TankGameObject.transform.position;
    public Quaternion TankRotation => TankGameObject.transform.rotation;
    public float TotalHP { get; private set; }
    public float HP { get; private set; }
    public bool IsMyself => !IsAI;
    public bool IsAI { get; private set; }
    /// <summary>
    /// Clamped to 0..1, so overkill shows as empty: HP -20 of 100 gives 0, and HP 30 gives 0.3.
    /// </summary>
    public float HPProgress => Mathf.Clamp01(HP / TotalHP);
    public string NickName => neckName;
    public float Damage { get; private set; }
    public GameObject TankGameObject { get; private set; }

    public TankType TankType { get; private set; }
    public float SightRange { get; private set; }
    public float ReloadInterval { get; private set; }
    public float MaxSpeed { get; private set; }
    public float HiddenDegree { get; private set; }
    public int AiID { get; private set; }
    public int Star => 1;
    public float ReviveLeftTime { get; set; }
    public float LastReceiveStateTime => 0;
    public Vector3 SmoothMoveVelocity => Vector3.zero;

    #endregion


    #region 方法.

    public void Fire(Vector3 pos, Quaternion rot, Vector3 forward, Dictionary<byte, object> hitContent)
    {
    }

    public void ApplyDamage(float damage)
    {
        // Hits on a dead tank are ignored. Once HP has reached 0, IsAlive is false, so teardown
        // runs at most once.
        if (!IsAlive)
        {
            return;
        }

        HP -= damage;
        if (HP <= 0)
        {
            // The entity is destroyed through its booter first, then the GameObject itself is
            // destroyed.
            TankGameObject.GetComponent<EntityBooter>().DestroyEntity();
            UnityEngine.Object.Destroy(TankGameObject);
        }
    }

    #endregion
}
