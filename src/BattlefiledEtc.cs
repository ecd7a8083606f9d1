/*
 * Asset of battlefield tables, mostly keyed by TerrainName and otherwise by object name. The
 * nested classes close the generic SerializableDictionary over concrete types, because Unity
 * serializes fields of concrete classes and not open generic ones. The list-valued ones each pair
 * with a Storage type that holds the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Per-terrain battlefield settings: which objects shells pass through or outlines ignore, where
/// the share camera stands, how broken objects fall, fade and burst.
/// </summary>
public class BattlefiledEtc : ScriptableObject
{
    [Serializable]
    public class TerrainNameStringListDictionary : SerializableDictionary<TerrainName, List<string>, StringListStorage>
    {
    }

    [Serializable]
    public class TerrainNameVector3ListDictionary : SerializableDictionary<TerrainName, List<Vector3>, Vector3ListStorage>
    {
    }

    [Serializable]
    public class ObjBrokenEffectItemListStorage : SerializableDictionary.Storage<List<ObjBrokenEffectItem>>
    {
    }

    [Serializable]
    public class TerrainNameObjBrokenEffectItemListDictionary : SerializableDictionary<TerrainName, List<ObjBrokenEffectItem>, ObjBrokenEffectItemListStorage>
    {
    }

    [Serializable]
    public class StringAnimationCurveDictionary : SerializableDictionary<string, AnimationCurve>
    {
    }

    [Serializable]
    public class StringColorDictionary : SerializableDictionary<string, Color>
    {
    }

    [Serializable]
    public class StringFloatDictionary : SerializableDictionary<string, float>
    {
    }

    /// <summary>
    /// Both prefix tables hold lists of name prefixes per terrain, not full object names.
    /// </summary>
    public TerrainNameStringListDictionary CannonThroughObjPrefixDic = new TerrainNameStringListDictionary();

    public TerrainNameStringListDictionary OutlineIgnoreObjPrefixDic = new TerrainNameStringListDictionary();

    public TerrainNameVector3ListDictionary SharePositionDic = new TerrainNameVector3ListDictionary();

    /// <summary>
    /// Keyed by string rather than by terrain, like the color and brightness tables below.
    /// </summary>
    public StringAnimationCurveDictionary DownAnimationDic = new StringAnimationCurveDictionary();

    public TerrainNameObjBrokenEffectItemListDictionary ObjBrokenEffectItemDict = new TerrainNameObjBrokenEffectItemListDictionary();

    public StringColorDictionary TreeTransparentColors = new StringColorDictionary();

    public StringFloatDictionary BrokenObjBrightness = new StringFloatDictionary();

    public float DefaultBrokenObjBrightness = 1f;
}
