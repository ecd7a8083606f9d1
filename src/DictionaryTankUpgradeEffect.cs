using System;

/// <summary>
/// What one tank level adds, by upgrade effect.
/// </summary>
[Serializable]
public class DictionaryTankUpgradeEffect
{
    [Serializable]
    public class TankUpgradeEffectFloatDictionary : SerializableDictionary<TankUpgradeEffect, float>
    {
    }

    public TankUpgradeEffectFloatDictionary Attr = new TankUpgradeEffectFloatDictionary();
}
