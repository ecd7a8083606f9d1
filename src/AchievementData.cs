using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The achievements of every tag, in the order each tag's steps are reached.
/// </summary>
public class AchievementData : ScriptableObject
{
    [Serializable]
    public class AchievementListStorage : SerializableDictionary.Storage<List<Achievement>>
    {
    }

    [Serializable]
    public class StringAchievementListDictionary : SerializableDictionary<string, List<Achievement>, AchievementListStorage>
    {
    }

    public StringAchievementListDictionary Data = new StringAchievementListDictionary();
}
