/*
 * Holds inspector-set values: a radius, twenty point slots and a terrain.
 */
using UnityEngine;

public class PropPointsMgr : MonoBehaviour {
    public float Radius = 8.0f;
    public Vector3[] Points = new Vector3[20];
    public TerrainName terrain = TerrainName.GK;
}
