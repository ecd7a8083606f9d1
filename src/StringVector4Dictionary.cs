/*
 * A string-to-Vector4 dictionary that Unity can serialize, kept as key and value arrays.
 */
using System;
using UnityEngine;

[Serializable]
public class StringVector4Dictionary : SerializableDictionary<string, Vector4>
{
}
