/*
 * Declares a mostly read-only view of one battle participant, with flags for mirror, self and AI.
 * It exposes a byte tank id, camp, actor number, transform, health and its progress, and combat
 * stats such as sight, hiding, reload, speed and star. It also covers the last state receive time,
 * smoothing velocity and firing. ReviveLeftTime is its only settable member.
 */
using System.Collections.Generic;
using UnityEngine;

public interface NetAgentProxy_Obsolete
{
    bool IsMirror { get; }

    byte TankId { get; }

    int Level { get; }

    Camp Camp { get; }

    int ActorNr { get; }

    bool IsAlive { get; }

    Vector3 TankPosition { get; }

    Quaternion TankRotation { get; }

    float HPProgress { get; }

    bool IsMyself { get; }

    bool IsAI { get; }

    string NickName { get; }

    void Fire(Vector3 pos, Quaternion rot, Vector3 forward, Dictionary<byte, object> hitContent);

    GameObject TankGameObject { get; }

    TankType TankType { get; }

    int AiID { get; }

    float LastReceiveStateTime { get; }

    Vector3 SmoothMoveVelocity { get; }

    float TotalHP { get; }

    float HP { get; }

    float SightRange { get; }
    float HiddenDegree { get; }
    float ReloadInterval { get; }
    float MaxSpeed { get; }
    int Star { get; }
    float ReviveLeftTime { get; set; }
}
