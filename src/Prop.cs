/*
 * A prop record with a byte id, a byte type and a world position, sent through Photon.
 */
using System;
using UnityEngine;

[Serializable]
public class Prop {
    public byte Id;
    public byte Type;
    public Vector3 Position;

    public override string ToString() {
        return string.Format("Id:{0}, Type:{1}, Position:{2}", this.Id, this.Type, this.Position.ToString("F4"));
    }
}
