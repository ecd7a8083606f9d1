using System;

/// <summary>
/// The weapons of one tank type, by weapon id.
/// </summary>
[Serializable]
public class DictionaryIntWeaponDataItem
{
    [Serializable]
    public class IntWeaponDataItemDictionary : SerializableDictionary<int, WeaponDataItem>
    {
    }

    public IntWeaponDataItemDictionary WeaponData = new IntWeaponDataItemDictionary();
}
