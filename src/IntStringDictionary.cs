/*
 * Closed, Serializable form of SerializableDictionary mapping int to string.
 */
using System;

[Serializable]
public class IntStringDictionary : SerializableDictionary<int, string>
{
}
