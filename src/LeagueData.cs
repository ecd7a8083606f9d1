using System;
using UnityEngine;

/// <summary>
/// Minimum medals of every league level, and named values of each level such as "showLevel".
/// </summary>
public class LeagueData : ScriptableObject
{
    [Serializable]
    public class IntStringIntDictionaryDictionary : SerializableDictionary<int, StringIntDictionary>
    {
    }

    public IntIntDictionary MedalDataDic = new IntIntDictionary();

    public IntStringIntDictionaryDictionary LeagueDonationDict = new IntStringIntDictionaryDictionary();
}
