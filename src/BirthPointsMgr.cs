/*
 * Serializable spawn-point data: BirthPoint holds an id, position, Euler angle and tag, while its
 * turret and barrel angles are NonSerialized and not saved. BirthPointsMgr holds ten such slots, a
 * radius and a terrain.
 */
using System;
using UnityEngine;

[Serializable]
public class BirthPoint
{
    public int id;

    public Vector3 position;

    public Vector3 angle;

    [NonSerialized]
    public float turretAngle;

    [NonSerialized]
    public float barrelAngle;


    public byte tag = 0;

    public override string ToString()
    {
        return string.Format("[BirthPoint: id={0}, position={1}, angle={2}, tag={3}]", id, position, angle, tag);
    }
}

public class BirthPointsMgr : MonoBehaviour
{
#pragma warning disable 0414
    private const int num = 10;
#pragma warning restore 0414

    public float Radius = 8;
    public BirthPoint[] Points = new BirthPoint[num];
    public TerrainName terrain = TerrainName.GK;
}
