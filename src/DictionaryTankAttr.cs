using System;

/// <summary>
/// Attribute values of one barrel or one bot.
/// </summary>
[Serializable]
public class DictionaryTankAttr
{
    public TankAttrTypeFloatDictionary Attrs = new TankAttrTypeFloatDictionary();
}
