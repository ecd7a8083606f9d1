using System.Collections.Generic;
using UnityEngine;

public partial class TankAgent_Online
{
    /// <summary>
    /// Sends this tank's shot as event 10: the shot under keys 0..3, added to the hit content when
    /// there is one. The event goes to the other clients, so a hit is also told to the listeners
    /// here, as the offline agent does.
    /// </summary>
    private void RaiseEvent_Fire(Vector3 pos, Quaternion rot, Vector3 forward, Dictionary<byte, object> hitContent)
    {
        Dictionary<byte, object> content = hitContent ?? new Dictionary<byte, object>(4);
        content[(byte)PhotonEventContent.ActorNr] = ActorNr;
        content[(byte)PhotonEventContent.FirePos] = pos;
        content[(byte)PhotonEventContent.FireRot] = rot;
        content[(byte)PhotonEventContent.FireForce] = forward;
        PhotonNetwork.RaiseEvent(TankEventCode.Fire, content, true, RaiseEventOptions.Default);
        if (hitContent != null)
        {
            MonoSingletonAC<BattlefiledMsgBroadcaster>.Inst.BroadcasterAttackEvent(ActorNr, (int)hitContent[(byte)PhotonEventContent.TargetNo], hitContent);
        }
    }
}
