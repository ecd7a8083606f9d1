/*
 * Keeps a single string-keyed object store that survives scene loads, because Construct marks its
 * GameObject DontDestroyOnLoad. Put stores a value, or removes the key when the value is null. Get
 * reads without removing, while Pop reads and removes, which suits one-time handoff. Release sets
 * the dictionary to null; Get, Pop and Has then report an empty store, and Put creates a new
 * dictionary.
 */
using UnityEngine;
using PelraRix;
using System.Collections.Generic;

/// <summary>
/// 临时数据类
/// </summary>
public class TempData : MonoSingletonAC<TempData>
{
	Dictionary<string, object> _dict = new Dictionary<string, object> (10);
	
	/// <summary>
	/// 存放临时数据
	/// </summary>
	/// <param name="key">关键值</param>
	/// <param name="value">物体实例</param>
	public void Put(string key, object value) 
	{
        if (_dict == null)
        {
            _dict = new Dictionary<string, object>(10);
        }
        // Storing null removes the key, so Get and Pop return null both for a missing key and for
        // a cleared one.
        if (value == null)
        {
            if (_dict.ContainsKey(key))
            {
                _dict.Remove(key);
            }
        }
        else
        {
            _dict[key] = value;
        }
	}

    public object Get(string key)
    {
        if (_dict == null)
        {
            return null;
        }
        return _dict.ContainsKey(key) ? _dict[key] : null;
    }
	
	/// <summary>
	/// 弹出临时数据
	/// </summary>
	/// <returns>The pop.</returns>
	/// <param name="key">关键值</param> 
	public object Pop(string key) 
	{
        if (_dict == null)
        {
            return null;
        }
		// The entry is removed after being read, so a second Pop with the same key returns null.
		if( _dict.ContainsKey( key ) )
		{
			object data = _dict [key];
			_dict.Remove (key);
			return data;
		} else 
		{
            return null;
		}
	}
	
	/// <summary>
	/// 检查是否存在对应关键词的数据
	/// </summary>
	/// <returns><c>true</c>, if has was cointained, <c>false</c> otherwise.</returns>
	/// <param name="key">Key.</param>
	public bool Has(string key) 
	{
        if (_dict == null)
        {
            return false;
        }
		return _dict.ContainsKey (key);
	}

    protected override void Construct()
    {
        DontDestroyOnLoad(gameObject);
    }
	
	protected override void Release()
	{
		// Later Get, Pop and Has calls see the null dictionary and return null or false.
		_dict = null;
	}
}
