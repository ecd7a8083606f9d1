/*
 * Declares concrete, non-generic subclasses of SerializableDictionary and of its Storage wrapper
 * for string keys with array or list values. Unity's serializer cannot store a collection directly
 * inside another collection, so each array or list value is wrapped in a Storage subclass, named
 * by the dictionary's third type argument.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class StringStringArrayDictionary : SerializableDictionary<string, string[], StringArrayStorage> { }

[Serializable]
public class StringStringListDictionary : SerializableDictionary<string, List<string>, StringListStorage> { }

[Serializable]
public class StringIntArrayDictionary : SerializableDictionary<string, int[], IntArrayStorage> { }

[Serializable]
public class StringIntListDictionary : SerializableDictionary<string, List<int>, IntListStorage> { }

#region Storage Implementations

[Serializable]
public class StringArrayStorage : SerializableDictionary.Storage<string[]> { }

[Serializable]
public class StringListStorage : SerializableDictionary.Storage<List<string>> { }

[Serializable]
public class Vector3ListStorage : SerializableDictionary.Storage<List<Vector3>> { }

[Serializable]
public class IntArrayStorage : SerializableDictionary.Storage<int[]> { }

[Serializable]
public class IntListStorage : SerializableDictionary.Storage<List<int>> { }
#endregion
