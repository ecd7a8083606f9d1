using System;
using UnityEngine;

/// <summary>
/// Fixed handling values of every tank, by tank id.
/// </summary>
public class TankFixedAttrData : ScriptableObject
{
    [Serializable]
    public class IntTankFixedAttrDictionary : SerializableDictionary<int, TankFixedAttr>
    {
    }

    public IntTankFixedAttrDictionary Data = new IntTankFixedAttrDictionary();
}
