/*
 * A string-to-int dictionary that Unity can serialize, kept as key and value arrays.
 */
using System;

[Serializable]
public class StringIntDictionary : SerializableDictionary<string, int>
{
}
