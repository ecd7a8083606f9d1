/*
 * Asset of barrel lookup tables for price, attributes, cannon level, match factor and caliber.
 * With the tankId * 100 + barrelId key, tank 12 with barrel 3 is 1203. Barrel ids above 99 would
 * therefore collide with the next tank's keys.
 */
using UnityEngine;

/// <summary>
/// Barrel tables keyed by tankId * 100 + barrelId.
/// </summary>
public class BarrelAttrData : ScriptableObject
{
    public IntCostDictionary PriceDic = new IntCostDictionary();

    public IntDictionaryTankAttrDictionary BarrelAttrDic = new IntDictionaryTankAttrDictionary();

    public IntIntDictionary CannonLevelDic = new IntIntDictionary();

    public IntFloatDictionary MatchFactorDic = new IntFloatDictionary();

    public IntFloatDictionary CaliberDic = new IntFloatDictionary();
}
