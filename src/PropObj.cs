/*
 * A pickup object in the scene. Init tints it by prop type and shows it. CollectProp, only while
 * active, hides it, raises a reliable network event with collector, prop id, position and server
 * timestamp, and schedules Reproduce to show it again after 30 seconds. Collider, renderer and the
 * _active flag always change together through SetVisible.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PropObj : MonoBehaviour
{
    public Collider Collider;
    public Renderer Renderer;
    [SerializeField]
    private Prop _prop;
    [SerializeField]
    private bool _active = true;

    public void Init(Prop prop)
    {
        _prop = prop;

        var color = Color.black;
        // Types outside 1 to 4 stay black; for example, type 3 gives cyan.
        switch (prop.Type)
        {
            case 1: color = Color.red; break;
            case 2: color = Color.blue; break;
            case 3: color = Color.cyan; break;
            case 4: color = Color.green; break;
        }
        Renderer.material.SetColor("_Color", color);
        name = "Prop_" + prop.Id;

        SetVisible(true);
    }

    public void CollectProp(int actorNr, Vector3 position)
    {
        // While hidden, further collect calls do nothing, so each appearance raises at most one
        // event.
        if (!_active)
        {
            return;
        }

        Debug.Log(String.Format("{2} CollectProp:{0}, At:{1}", _prop.Id, DateTime.Now, actorNr), gameObject);
        SetVisible(false);
        var content = new Dictionary<byte, object> { { (byte)0, actorNr }, { (byte)1, _prop.Id }, { (byte)2, position }, { (byte)3, PhotonNetwork.ServerTimestamp } };
        PhotonNetwork.RaiseEvent(TankEventCode.CollectProp, content, true, RaiseEventOptions.Default);
        Invoke("Reproduce", 30);

        Messenger<string>.Broadcast("RegisterMsg", string.Format("{0} Pick up prop", MonoSingleton<BattlefieldMgr>.Inst.PlayerTank.NickName), MessengerMode.DONT_REQUIRE_LISTENER);
    }

    public void Destory()
    {
        // Cancels a pending Reproduce before the object is destroyed.
        CancelInvoke();
        Destroy(gameObject);
    }

    private void Reproduce()
    {
        SetVisible(true);
    }

    private void SetVisible(bool visible)
    {
        Collider.enabled = visible;
        Renderer.enabled = visible;
        _active = visible;
    }
}
