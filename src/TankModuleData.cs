using System;
using UnityEngine;

/// <summary>
/// Module tables keyed by module type plus level (max level and attribute type by module type
/// alone).
/// </summary>
public class TankModuleData : ScriptableObject
{
    [Serializable]
    public class IntTankAttrTypeDictionary : SerializableDictionary<int, TankAttrType>
    {
    }

    [Serializable]
    public class IntTankModuleAttrDictionary : SerializableDictionary<int, TankModuleAttr>
    {
    }

    public IntCostDictionary PriceDic = new IntCostDictionary();

    public IntIntDictionary ExpDic = new IntIntDictionary();

    public IntIntDictionary MaxLeveDic = new IntIntDictionary();

    public IntTankAttrTypeDictionary AttrEffectTypeDic = new IntTankAttrTypeDictionary();

    public IntTankModuleAttrDictionary AttrDic = new IntTankModuleAttrDictionary();
}
