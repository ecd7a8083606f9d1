using UnityEngine;

/// <summary>
/// Attribute values of every bot, by AI id.
/// </summary>
public class AITankAttrData : ScriptableObject
{
    public IntDictionaryTankAttrDictionary TanksAttr = new IntDictionaryTankAttrDictionary();
}
