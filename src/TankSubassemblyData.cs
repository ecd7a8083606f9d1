using System;
using UnityEngine;

/// <summary>
/// Subassembly tables keyed by subassembly type plus level (max level by type alone).
/// </summary>
public class TankSubassemblyData : ScriptableObject
{
    [Serializable]
    public class IntDictionaryTankSubassemblyEffectDictionary : SerializableDictionary<int, DictionaryTankSubassemblyEffect>
    {
    }

    public IntCostDictionary PriceDic = new IntCostDictionary();

    public IntIntDictionary ExpDic = new IntIntDictionary();

    public IntDictionaryTankSubassemblyEffectDictionary AttrDic = new IntDictionaryTankSubassemblyEffectDictionary();

    public IntIntDictionary MaxLeveDic = new IntIntDictionary();
}
