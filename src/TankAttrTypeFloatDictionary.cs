/*
 * Non-generic [Serializable] TankAttrType-to-float dictionary; one constructor passes a key
 * comparer to the base.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class TankAttrTypeFloatDictionary : SerializableDictionary<TankAttrType, float>
{
    public TankAttrTypeFloatDictionary()
    {
    }

    public TankAttrTypeFloatDictionary(IEqualityComparer<TankAttrType> comparer) : base(comparer)
    {
    }
}
