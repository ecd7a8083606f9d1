/*
 * Closed, Serializable form of SerializableDictionary mapping int to Cost.
 */
using System;

[Serializable]
public class IntCostDictionary : SerializableDictionary<int, Cost>
{
}
