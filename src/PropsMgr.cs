/*
 * Spawns one Prefab instance per prop id under this object and tracks it by id, so props can be
 * destroyed one at a time or all together.
 */
using System.Collections.Generic;
using UnityEngine;

public class PropsMgr : MonoSingleton<PropsMgr> {
    public GameObject Prefab;

    private Dictionary<byte, PropObj> gos = new Dictionary<byte, PropObj>();

    protected override void Construct() {
    }

    protected override void Release() {
    }

    public void UpdateProps(object[] datas) {
        foreach (object td in datas) {
            Prop p = (Prop) td;
            // Ids already present are skipped, so repeated updates neither duplicate nor move
            // existing props.
            if (!gos.ContainsKey(p.Id)) {
                var go = (GameObject) GameObject.Instantiate(this.Prefab, p.Position, Quaternion.identity);
                go.transform.parent = transform;

                var obj = go.GetComponent<PropObj>();
                obj.Init(p);

                gos.Add(p.Id, obj);
            }
        }
    }

    public void DestroyProp(byte id) {
        if (gos.ContainsKey(id)) {
            gos[id].Destory();
        }

        // Remove also runs for unknown ids, where it does nothing.
        gos.Remove(id);
    }

    public void ClearAllProps() {
        foreach (KeyValuePair<byte, PropObj> de in gos) {
            de.Value.Destory();
        }

        gos.Clear();
    }
}
