using System;
using UnityEngine;

/// <summary>
/// Per tank type, the module at each technology position: key subassembly type plus position,
/// value module type plus max level.
/// </summary>
public class TankTechnology : ScriptableObject
{
    [Serializable]
    public class IntIntIntDictionary : SerializableDictionary<int, IntIntDictionary>
    {
    }

    public IntIntIntDictionary InfoDic = new IntIntIntDictionary();
}
