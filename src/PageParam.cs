/*
 * Wraps a string-keyed Dictionary whose indexer returns null for missing keys and overwrites on
 * set. It offers helpers to build it from key/value pairs or from a Hashtable, to merge another
 * instance into it, and to strip null entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A general purpose collection.
/// </summary>

public class PageParam : IEnumerable
{
    /// <summary>
    /// The internal dictionary
    /// </summary>
    private readonly Dictionary<string, object> _hash;

    /// <summary>
    /// Initializes a new instance of the <see cref="PageParam"/> class.
    /// </summary>

    public PageParam(int num)
    {
        _hash = new Dictionary<string, object>(num);
    }
    public PageParam()
    {
        _hash = new Dictionary<string, object>();
    }


    public PageParam StripKeysWithNullValues()
    {
        // The keys are copied first, because removing entries while enumerating the dictionary's
        // Keys would throw.
        string[] keys = new string[this._hash.Count];

        int k = 0;
        foreach (string key in this._hash.Keys)
            keys[k++] = key;

        int i = keys.Length;
        while (i-- > 0)
        {
            if (this._hash[keys[i]] == null)
                this._hash.Remove(keys[i]);
        }
        return this;
    }


    public Dictionary<string, object>.KeyCollection Keys
    {
        get { return _hash.Keys; }
    }

    public void MergeStringKeys(PageParam addHash)
    {
        // Skips null and self-merges. Keys in addHash overwrite matching keys here.
        if (addHash == null || ((object)addHash == (object)this))
            return;

        foreach (string key in addHash.Keys)
            this[key] = addHash[key];
    }
    public bool ContainsKey(string key)
    {
        // A key stored with a null value counts as absent.
        return this[key] != null;
    }

    public int Count
    {
        get { return _hash.Count; }
    }

    /// <summary>
    /// Unlike Dictionary.Add, an existing key is overwritten rather than raising an error.
    /// </summary>
    public void Add(string key, object value)
    {
        this[key] = value;
    }

    public IEnumerator GetEnumerator()
    {
        return _hash.GetEnumerator();
    }




    public bool Remove(string key)
    {
        return _hash.ContainsKey(key) && _hash.Remove(key);
    }
    
    public void Clear()
    {
        _hash.Clear();
    }

    public static PageParam Hash(params object[] args)
    {
        // An odd count logs an error and returns null.
        if (args.Length % 2 != 0)
        {
            Debug.LogError("Hash requires an even number of arguments!");
            return null;
        }
        else
        {
            PageParam hashTable = new PageParam(args.Length / 2);
            // Hash("a", 1, "b", 2) gives two entries, a=1 and b=2. Keys come from ToString, so a
            // null key argument throws.
            for (int i = 0; i < args.Length - 1; i += 2)
                hashTable[args[i].ToString()] = args[i + 1];
            return hashTable;
        }
    }
    /// <summary>
    /// Copies each Hashtable entry, turning its key into a string with ToString.
    /// </summary>
    public static implicit operator PageParam(System.Collections.Hashtable data)
    {
        PageParam d = new PageParam(data.Count);

        foreach (var key in data.Keys)
            d.Add(key.ToString(), data[key]);
        return d;
    }

    public object this[string key]
    {
        get
        {
            if (_hash.ContainsKey(key))
                return _hash[key];
            else return null;
        }

        set { _hash[key] = value; }
    }

}
