/*
 * Presents a networked tank agent through the older proxy shape. Nearly every property, Fire and
 * the ReviveLeftTime setter are forwarded to the wrapped agent. Only TankType is resolved here,
 * once, in the constructor from tank config. IsAlive puts a GameObject check in front of the
 * agent's own answer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 在线坦克对手的代理。
/// </summary>
[Obsolete("「离线坦克」是通过PhotonTank统一抽象的，已弃用； 2019年2月17日，IxdaRia.")]
public class NetAgentProxy_Online_Obsolete : NetAgentProxy_Obsolete
{
    /// <summary>
    /// Every forwarded member reads this agent live, so its values track the agent after
    /// construction.
    /// </summary>
    private readonly TankAgent_Online photonTank;

    public NetAgentProxy_Online_Obsolete(TankAgent_Online photonTank)
    {
        this.photonTank = photonTank;
        
        var tankTypeInfo = CfgDataCollection.GetTankEtcInfoCfgData(true).GetTankEtcInfo(TankId);
        // Unknown tank ids fall back to TankType.LT. The result is stored, so later config lookups
        // are not repeated.
        TankType = tankTypeInfo != null ? tankTypeInfo.TankType : TankType.LT;
    }


    #region 属性.

    public bool IsMirror => photonTank.IsMirror;
    public byte TankId => photonTank.TankId;
    public int Level => photonTank.Level;
    public Camp Camp => photonTank.Camp;
    public int ActorNr => photonTank.ActorNr;
    public Vector3 TankPosition => photonTank.TankPosition;
    public Quaternion TankRotation => photonTank.TankRotation;
    public Vector3 SmoothMoveVelocity => photonTank.SmoothMoveVelocity;

    public bool IsAlive
    {
        get
        {
            // A missing or inactive tank GameObject reports dead even when the agent itself still
            // says alive.
            if (TankGameObject == null || !TankGameObject.activeSelf)
            {
                return false;
            }

            return photonTank.IsAlive;
        }
    }

    public float TotalHP => photonTank.TotalHP;
    public float HP => photonTank.HP;

    public bool IsMyself => photonTank.IsMyself;

    public bool IsAI => photonTank.IsAI;
    public float HPProgress => photonTank.HPProgress;
    public string NickName => photonTank.NickName;
    public GameObject TankGameObject => photonTank.TankGameObject;




    public void Fire(Vector3 pos, Quaternion rot, Vector3 forward, Dictionary<byte, object> hitContent)
    {
        photonTank.Fire(pos, rot, forward, hitContent);
    }

    public TankType TankType { get; private set; }
    /// <summary>
    /// Read through the agent's GameData rather than from a property on the agent.
    /// </summary>
    public int AiID => photonTank.GameData.AiID;
    public float SightRange => photonTank.SightRange;
    public float ReloadInterval => photonTank.ReloadInterval;
    public float MaxSpeed => photonTank.MaxSpeed;
    public float HiddenDegree => photonTank.HiddenDegree;
    public float LastReceiveStateTime => photonTank.LastReceiveStateTime;
    public int Star => photonTank.Star;

    public float ReviveLeftTime
    {
        get { return photonTank.ReviveLeftTime; }
        // Writes go straight to the agent, so both objects always share one revive countdown.
        set { photonTank.ReviveLeftTime = value; }
    }

    #endregion
}
