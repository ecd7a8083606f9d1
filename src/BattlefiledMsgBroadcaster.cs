/*
 * Forwards attacker id, victim id and byte-keyed hit data to AttackEvent subscribers; nothing is
 * invoked without subscribers, and Release drops them all.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BattlefiledMsgBroadcaster : MonoSingletonAC<BattlefiledMsgBroadcaster>
{
    public Action<int, int, Dictionary<byte, object>> AttackEvent;

    public void BroadcasterAttackEvent(int attackerId, int sufferId, Dictionary<byte, object> hitContent)
    {
        if (AttackEvent != null)
        {
            AttackEvent(attackerId, sufferId, hitContent);
        }
    }

    protected override void Construct() { }

    protected override void Release()
    {
        AttackEvent = null;
    }

}
