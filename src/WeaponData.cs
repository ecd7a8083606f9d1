using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The weapons each tank type can carry: their ids in shop order and each weapon's data.
/// </summary>
public class WeaponData : ScriptableObject
{
    [Serializable]
    public class TankTypeIntListDictionary : SerializableDictionary<TankType, List<int>, IntListStorage>
    {
    }

    [Serializable]
    public class TankTypeWeaponDataDictionary : SerializableDictionary<TankType, DictionaryIntWeaponDataItem>
    {
    }

    public TankTypeIntListDictionary WeaponIdDic = new TankTypeIntListDictionary();

    public TankTypeWeaponDataDictionary RootDic = new TankTypeWeaponDataDictionary();
}
