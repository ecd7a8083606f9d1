using System;
using UnityEngine;

/// <summary>
/// What each tank level adds, keyed by rarity plus level.
/// </summary>
public class TankUpgradeAttrData : ScriptableObject
{
    [Serializable]
    public class IntDictionaryTankUpgradeEffectDictionary : SerializableDictionary<int, DictionaryTankUpgradeEffect>
    {
    }

    public IntDictionaryTankUpgradeEffectDictionary AttrDic = new IntDictionaryTankUpgradeEffectDictionary();
}
