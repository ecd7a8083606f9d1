using UnityEngine;

/// <summary>
/// Attribute values every tank starts from.
/// </summary>
public class BasicAttrData : ScriptableObject
{
    public TankAttrTypeFloatDictionary Data = new TankAttrTypeFloatDictionary();
}
