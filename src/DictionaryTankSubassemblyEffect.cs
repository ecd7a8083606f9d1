using System;

/// <summary>
/// What one subassembly level gives, by subassembly effect.
/// </summary>
[Serializable]
public class DictionaryTankSubassemblyEffect
{
    [Serializable]
    public class TankSubassemblyEffectFloatDictionary : SerializableDictionary<TankSubassemblyEffect, float>
    {
    }

    public TankSubassemblyEffectFloatDictionary Attrs = new TankSubassemblyEffectFloatDictionary();
}
