/*
 * Gives this GameObject an NpcTankEffectCtrl for the tank id; it is created only on the first
 * Startup call.
 */
using UnityEngine;


public class MirrorTankControl:MonoBehaviour
{
    private NpcTankEffectCtrl _effectCtrl;
    
    public void Startup(int tankId)
    {
        if (_effectCtrl == null)
            _effectCtrl = new NpcTankEffectCtrl(gameObject, tankId);
    }
}
