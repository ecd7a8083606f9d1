// Stands in for the base classes of the SerializableDictionary plug-in (a Dictionary that Unity's serializer can store), beside its Storage file.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class SerializableDictionaryBase
{
    /// <summary>
    /// Base of the wrappers that hold a value Unity cannot serialize directly, such as an array.
    /// </summary>
    public abstract class Storage
    {
    }
}

/// <summary>
/// Keeps its entries as a key array and a value array for the serializer: they are filled before
/// serialization and read back into the dictionary after deserialization; without them the
/// entries stay as they are.
/// </summary>
[Serializable]
public abstract class SerializableDictionaryBase<TKey, TValue, TValueStorage> : Dictionary<TKey, TValue>, ISerializationCallbackReceiver
{
    [SerializeField]
    private TKey[] _keys;

    [SerializeField]
    private TValueStorage[] _values;

    protected SerializableDictionaryBase()
    {
    }

    protected SerializableDictionaryBase(IEqualityComparer<TKey> comparer) : base(comparer)
    {
    }

    protected abstract TValue GetValue(TValueStorage storage);

    protected abstract TValueStorage SetValue(TValue value);

    public void OnAfterDeserialize()
    {
        if (_keys == null || _values == null)
        {
            return;
        }
        Clear();
        for (int i = 0; i < _keys.Length; i++)
        {
            this[_keys[i]] = GetValue(_values[i]);
        }
        _keys = null;
        _values = null;
    }

    public void OnBeforeSerialize()
    {
        _keys = new TKey[Count];
        _values = new TValueStorage[Count];
        int i = 0;
        foreach (var pair in this)
        {
            _keys[i] = pair.Key;
            _values[i] = SetValue(pair.Value);
            i++;
        }
    }
}

[Serializable]
public class SerializableDictionary<TKey, TValue> : SerializableDictionaryBase<TKey, TValue, TValue>
{
    public SerializableDictionary()
    {
    }

    public SerializableDictionary(IEqualityComparer<TKey> comparer) : base(comparer)
    {
    }

    protected override TValue GetValue(TValue storage)
    {
        return storage;
    }

    protected override TValue SetValue(TValue value)
    {
        return value;
    }
}

/// <summary>
/// For values such as arrays and lists, each held in a Storage object.
/// </summary>
[Serializable]
public class SerializableDictionary<TKey, TValue, TValueStorage> : SerializableDictionaryBase<TKey, TValue, TValueStorage>
    where TValueStorage : SerializableDictionary.Storage<TValue>, new()
{
    protected override TValue GetValue(TValueStorage storage)
    {
        return storage.Data;
    }

    protected override TValueStorage SetValue(TValue value)
    {
        return new TValueStorage { Data = value };
    }
}
