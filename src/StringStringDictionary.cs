/*
 * A string-to-string dictionary that Unity can serialize, kept as key and value arrays.
 */
using System;

[Serializable]
public class StringStringDictionary : SerializableDictionary<string, string>
{
}
