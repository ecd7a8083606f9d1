using System;

/// <summary>
/// The attribute values of one tank.
/// </summary>
[Serializable]
public class TankEffect
{
    public TankAttrTypeFloatDictionary Attr = new TankAttrTypeFloatDictionary();
}
