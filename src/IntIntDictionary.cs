/*
 * Closed, Serializable form of SerializableDictionary mapping int to int.
 */
using System;

[Serializable]
public class IntIntDictionary : SerializableDictionary<int, int>
{
}
