/*
 * Closed, Serializable form of SerializableDictionary mapping int to DictionaryTankAttr.
 */
using System;

[Serializable]
public class IntDictionaryTankAttrDictionary : SerializableDictionary<int, DictionaryTankAttr>
{
}
