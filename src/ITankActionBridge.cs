/*
 * Declares the link between tank logic and its scene object. It covers transform queries, turret
 * and barrel angles, and a movement check. It separates setting the local pose from syncing a
 * remote tank's pose and handles firing with hit data as well as the broken and revived
 * transitions.
 */
using System.Collections.Generic;
using UnityEngine;

public interface ITankActionBridge
{
    GameObject TankGameObject { get; }

    Vector3 TankPosition { get; }

    Quaternion TankRotation { get; }

    Vector3 TankEulerAngles { get; }

    /// <summary>
    /// 炮台角度
    /// </summary>
    float TurretAngle { get;  set; }

    /// <summary>
    /// 炮管角度
    /// </summary>
    float BarrelAngle { get; set; }

    bool IsMoving();

    void SetTankPositionAndRotation(Vector3 position, Quaternion rotation);
    
    void SyncRemoteTankPosAndRot(Vector3 position, Quaternion rotation);

    void Fire(Vector3 pos, Quaternion rot, Vector3 force, Dictionary<byte, object> hitContent);

    /// <summary>
    /// 坦克损坏（血量为0）
    /// </summary>
    void Broken();

    /// <summary>
    /// 坦克复活
    /// </summary>
    void Revive();
}
