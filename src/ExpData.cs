using System;
using UnityEngine;

/// <summary>
/// Minimum experience and resource caps of every player level.
/// </summary>
public class ExpData : ScriptableObject
{
    [Serializable]
    public class IntLevelCfgAttrDictionary : SerializableDictionary<int, ExpCfgData.LevelCfgAttr>
    {
    }

    public IntLevelCfgAttrDictionary ExpDataDic = new IntLevelCfgAttrDictionary();
}
