/*
 * ScriptableObject holding three string-keyed tables: blueprint counts and gold and metal value
 * ranges.
 */
using System;
using UnityEngine;

/// <summary>
/// Contents of the supply boxes, keyed "leagueLevel_boxId".
/// </summary>
public class LeagueSupplyBoxData : ScriptableObject
{
    /// <summary>
    /// Closed subclass so the range tables can be declared as Serializable fields.
    /// </summary>
    [Serializable]
    public class StringIntValueRangeDictionary : SerializableDictionary<string, IntValueRange>
    {
    }

    public StringIntDictionary Blueprint = new StringIntDictionary();

    public StringIntValueRangeDictionary Gold = new StringIntValueRangeDictionary();

    public StringIntValueRangeDictionary Metal = new StringIntValueRangeDictionary();
}
