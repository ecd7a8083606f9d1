using System;
using UnityEngine;

/// <summary>
/// Attribute values per tank id, and the largest value of each attribute shown on the bars.
/// </summary>
public class TankAttrData : ScriptableObject
{
    [Serializable]
    public class IntTankEffectDictionary : SerializableDictionary<int, TankEffect>
    {
    }

    public IntTankEffectDictionary TanksAttrDic = new IntTankEffectDictionary();

    public TankAttrTypeFloatDictionary DisplayMaxValueDic = new TankAttrTypeFloatDictionary();
}
