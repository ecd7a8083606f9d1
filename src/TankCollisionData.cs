using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Collision forces by tank type for the three classes of objects a tank can hit; each terrain
/// names which object prefixes belong to which class.
/// </summary>
public class TankCollisionData : ScriptableObject
{
    [Serializable]
    public class ClassNames
    {
        public List<string> AClassName = new List<string>();

        public List<string> BClassName = new List<string>();

        public List<string> CClassName = new List<string>();
    }

    [Serializable]
    public class TerrainNameClassNamesDictionary : SerializableDictionary<TerrainName, ClassNames>
    {
    }

    [Serializable]
    public class TankTypeFloatDictionary : SerializableDictionary<TankType, float>
    {
    }

    public TerrainNameClassNamesDictionary TerrainClassNames = new TerrainNameClassNamesDictionary();

    public TankTypeFloatDictionary AClassForce = new TankTypeFloatDictionary();

    public TankTypeFloatDictionary BClassForce = new TankTypeFloatDictionary();

    public TankTypeFloatDictionary CClassForce = new TankTypeFloatDictionary();

    public float DefaultForce;
}
