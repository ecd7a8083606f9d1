/*
 * Closed, Serializable form of SerializableDictionary mapping int to float.
 */
using System;

[Serializable]
public class IntFloatDictionary : SerializableDictionary<int, float>
{
}
