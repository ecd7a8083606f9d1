/*
 * Stores loosely typed values by string key in two scopes: a per-instance scene dictionary reached
 * through the singleton instance, and a static game dictionary that does not belong to any
 * instance. Put, Get and Pop pick the dictionary by scope and then work on the raw object. The
 * typed getters pass that object through the Cast2 helpers, which return the caller's default when
 * the value is missing or of another type. Putting null deletes the key instead of storing it, so
 * a null result cannot tell a missing key from a removed one.
 */
using UnityEngine;
using System.Collections.Generic;

public class SGData : MonoSingletonAC<SGData>
{
	public enum DataScope
	{
		Scene,
		Game
	}
	static Dictionary<string, object> gameScopeDataDic = new Dictionary<string, object>();
	Dictionary<string, object> sceneScopeDataDic = new Dictionary<string, object>();

	/// <summary>
	/// Null means delete, so this helper is the only path that removes keys besides PopVal, and a
	/// null value never sits in either dictionary.
	/// </summary>
	static void PutVal(Dictionary<string, object> dic, string key, object value)
	{
		if (value == null)
		{
			if (dic.ContainsKey(key))
				dic.Remove(key);
		}
		else
			dic[key] = value;
	}
	static object GetVal(Dictionary<string, object> dic, string key)
	{
		if (dic.ContainsKey(key))
			return dic[key];
		return null;
	}
	/// <summary>
	/// Reads and removes in one step, so a second Pop of the same key gets null.
	/// </summary>
	static object PopVal(Dictionary<string, object> dic, string key)
	{
		if (dic.ContainsKey(key))
		{
			object value = dic[key];
			dic.Remove(key);
			return value;
		}
		return null;
	}

	/// <summary>
	/// Scene goes through Inst to the current singleton's dictionary; every other scope value, Game
	/// included, falls to the static one.
	/// </summary>
	static Dictionary<string, object> GetDataDic(DataScope scope)
	{
		if (scope == DataScope.Scene)
			return Inst.sceneScopeDataDic;
		return gameScopeDataDic;
	}
	public static void Put(string key, object value, DataScope scope = DataScope.Scene)
	{
		PutVal(GetDataDic(scope), key, value);
	}
	public static object Get(string key, DataScope scope = DataScope.Scene)
	{
		return GetVal(GetDataDic(scope), key);
	}
	public static object Pop(string key, DataScope scope = DataScope.Scene)
	{
		return PopVal(GetDataDic(scope), key);
	}
	/// <summary>
	/// Unlike Get, this returns false for a null or empty key and for a null dictionary, which is
	/// what Release leaves in the scene slot.
	/// </summary>
	public static bool HasKey(string key, DataScope scope = DataScope.Scene)
	{
		if (string.IsNullOrEmpty(key))
			return false;
		Dictionary<string, object> dic = GetDataDic(scope);
		if (dic == null)
			return false;
		return dic.ContainsKey(key);
	}
	public static bool GetBool(string key, bool defaultValue = false, DataScope scope = DataScope.Scene)
	{
		return Cast2Bool(Get(key, scope), defaultValue);
	}
	public static int GetInt(string key, int defaultValue = 0, DataScope scope = DataScope.Scene)
	{
		return Cast2Int(Get(key, scope), defaultValue);
	}
	public static float GetFloat(string key, float defaultValue = 0, DataScope scope = DataScope.Scene)
	{
		return Cast2Float(Get(key, scope), defaultValue);
	}
	public static string GetString(string key, string defaultValue = null, DataScope scope = DataScope.Scene)
	{
		return Cast2String(Get(key, scope), defaultValue);
	}

	/// <summary>
	/// The key is removed even when the stored type does not match, so the value is gone and only
	/// the default comes back.
	/// </summary>
	public static bool PopBool(string key, bool defaultValue = false, DataScope scope = DataScope.Scene)
	{
		return Cast2Bool(Pop(key, scope), defaultValue);
	}
	public static int PopInt(string key, int defaultValue = 0, DataScope scope = DataScope.Scene)
	{
		return Cast2Int(Pop(key, scope), defaultValue);
	}
	public static float PopFloat(string key, float defaultValue = 0, DataScope scope = DataScope.Scene)
	{
		return Cast2Float(Pop(key, scope), defaultValue);
	}
	public static string PopString(string key, string defaultValue = null, DataScope scope = DataScope.Scene)
	{
		return Cast2String(Pop(key, scope), defaultValue);
	}
	/// <summary>
	/// Matching is by exact boxed type with no conversion: after Put("k", 3), GetFloat("k", 1f)
	/// returns 1 because a boxed int is not a float.
	/// </summary>
	static bool Cast2Bool(object val, bool defaultValue = false)
	{
		if (val != null && val is bool)
			return (bool)val;
		return defaultValue;
	}
	static int Cast2Int(object val, int defaultValue = 0)
	{
		if (val != null && val is int)
			return (int)val;
		return defaultValue;
	}
	static float Cast2Float(object val, float defaultValue = 0)
	{
		if (val != null && val is float)
			return (float)val;
		return defaultValue;
	}
	static string Cast2String(object val, string defaultValue = null)
	{
		if (val != null && val is string)
			return (string)val;
		return defaultValue;
	}
	protected override void Construct()
	{
	}
	/// <summary>
	/// Drops the scene dictionary reference; the static game dictionary is not touched.
	/// </summary>
	protected override void Release()
	{
		this.sceneScopeDataDic = null;
	}
}
