/*
 * Converts loosely typed server values, such as boxed scalars, List<object>, object[] and
 * Dictionary<string, object>, into concrete typed values, and switches the active account.
 * ReadType is the single entry point: it returns values that already match, sends arrays, lists
 * and dictionaries to the matching reader, and passes anything else to Convert.ChangeType. The
 * dictionary reader calls ReadType again for nested values, so one recursion handles shapes such
 * as a dictionary of dictionaries of string lists. A collection shape the readers do not support
 * gives null, not an exception.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;


namespace CYBEVIO
{
	public static partial class Utils
	{
		/// <summary>
		/// Runs its steps in a fixed order: game function state is reset, the stored user id is
		/// replaced, the user is logged out, and the first level is loaded.
		/// </summary>
		public static void SwitchAccount(string newUserId)
		{
			GameFuncMgr.Reset();

			IdentifysHelper.SetIdentifysUserId(newUserId);
			AV.Logout();
			LevelManager.LoadToLevel1();
		}

		/// <summary>
		/// Turns a loosely typed server value into type t: lists, arrays and dictionaries through
		/// the readers below, anything else through Convert. A null value gives null.
		/// </summary>
		public static object ReadType(object obj, Type t)
		{
			// A value that already has the target type (or a subtype of it) comes back as the same
			// reference. For example, a List<string> asked for as List<string> is returned without
			// being rebuilt.
			if (obj == null || t.IsInstanceOfType(obj)) return obj;
			if (t.IsArray)
			{
				// The array source may be a List<object> (copied with ToArray) or an object[].
				// Anything else becomes null through the as casts, and ReadArrayType then returns
				// null.
				List<object> list = obj as List<object>;
				return ReadArrayType(list != null ? list.ToArray() : obj as object[], t);
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return ReadListType(obj as List<object>, t);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
				return ReadDictType(obj as Dictionary<string, object>, t);
			// Scalars only. Convert.ChangeType turns a long 5 into an int 5. It throws
			// InvalidCastException for a non-IConvertible value, FormatException for text such as
			// "abc" read as int, and OverflowException when the value is out of range.
			return Convert.ChangeType(obj, t);
		}

		/// <summary>
		/// Handles only string, int, float and bool elements; any other element type returns null.
		/// A null element throws on ToString in the string case but becomes 0 or false through
		/// Convert. Convert.ToInt32 rounds doubles to even, so 2.6 gives 3 and 2.5 gives 2.
		/// </summary>
		static object ReadListType(List<object> obj, Type t)
		{
			if (obj == null) return null;
			if (t == typeof(List<string>))
			{
				List<string> list = new List<string>();
				foreach (object o in obj)
					list.Add(o.ToString());
				return list;
			}
			else if (t == typeof(List<int>))
			{
				List<int> list = new List<int>();
				foreach (object o in obj)
					list.Add(Convert.ToInt32(o));
				return list;
			}
			else if (t == typeof(List<float>))
			{
				List<float> list = new List<float>();
				foreach (object o in obj)
					list.Add(Convert.ToSingle(o));
				return list;
			}
			else if (t == typeof(List<bool>))
			{
				List<bool> list = new List<bool>();
				foreach (object o in obj)
					list.Add(Convert.ToBoolean(o));
				return list;
			}
			return null;
		}

		/// <summary>
		/// The source keys are unique, so Add cannot meet a duplicate. A null value throws in the
		/// string case, because ToString is called on it.
		/// </summary>
		static object ReadDictType(Dictionary<string, object> obj, Type t)
		{
			if (obj == null) return null;
			if (t == typeof(Dictionary<string, string>))
			{
				Dictionary<string, string> dict = new Dictionary<string, string>();
				foreach (KeyValuePair<string, object> kvp in obj)
					dict.Add(kvp.Key, kvp.Value.ToString());
				return dict;
			}
			else if (t == typeof(Dictionary<string, int>))
			{
				Dictionary<string, int> dict = new Dictionary<string, int>();
				foreach (KeyValuePair<string, object> kvp in obj)
					dict.Add(kvp.Key, Convert.ToInt32(kvp.Value));
				return dict;
			}
			else if (t == typeof(Dictionary<string, float>))
			{
				Dictionary<string, float> dict = new Dictionary<string, float>();
				foreach (KeyValuePair<string, object> kvp in obj)
					dict.Add(kvp.Key, Convert.ToSingle(kvp.Value));
				return dict;
			}
			else if (t == typeof(Dictionary<string, bool>))
			{
				Dictionary<string, bool> dict = new Dictionary<string, bool>();
				foreach (KeyValuePair<string, object> kvp in obj)
					dict.Add(kvp.Key, Convert.ToBoolean(kvp.Value));
				return dict;
			}
			else if (t == typeof(Dictionary<string, Dictionary<string, string>>))
			{
				// Inner values go back through ReadType, so an inner value that is neither already
				// typed nor a Dictionary<string, object> is stored as a null entry under its key.
				Dictionary<string, Dictionary<string, string>> dict = new Dictionary<string, Dictionary<string, string>>();
				foreach (KeyValuePair<string, object> kvp in obj)
					dict.Add(kvp.Key, (Dictionary<string, string>)ReadType(kvp.Value, typeof(Dictionary<string, string>)));
				return dict;
			}
			else if (t == typeof(Dictionary<string, Dictionary<string, int>>))
			{
				Dictionary<string, Dictionary<string, int>> dict = new Dictionary<string, Dictionary<string, int>>();
				foreach (KeyValuePair<string, object> kvp in obj)
					dict.Add(kvp.Key, (Dictionary<string, int>)ReadType(kvp.Value, typeof(Dictionary<string, int>)));
				return dict;
			}
			else if (t == typeof(Dictionary<string, Dictionary<string, float>>))
			{
				Dictionary<string, Dictionary<string, float>> dict = new Dictionary<string, Dictionary<string, float>>();
				foreach (KeyValuePair<string, object> kvp in obj)
					dict.Add(kvp.Key, (Dictionary<string, float>)ReadType(kvp.Value, typeof(Dictionary<string, float>)));
				return dict;
			}
			else if (t == typeof(Dictionary<string, Dictionary<string, bool>>))
			{
				Dictionary<string, Dictionary<string, bool>> dict = new Dictionary<string, Dictionary<string, bool>>();
				foreach (KeyValuePair<string, object> kvp in obj)
					dict.Add(kvp.Key, (Dictionary<string, bool>)ReadType(kvp.Value, typeof(Dictionary<string, bool>)));
				return dict;
			}
			else if (t == typeof(Dictionary<string, Dictionary<string, List<string>>>))
			{
				// Three levels deep: ReadType, then ReadDictType for the inner dictionary, then
				// ReadListType for each string list.
				Dictionary<string, Dictionary<string, List<string>>> dict = new Dictionary<string, Dictionary<string, List<string>>>();
				foreach (KeyValuePair<string, object> kvp in obj)
					dict.Add(kvp.Key, (Dictionary<string, List<string>>)ReadType(kvp.Value, typeof(Dictionary<string, List<string>>)));
				return dict;
			}
			else if (t == typeof(Dictionary<string, List<string>>))
			{
				// Each inner value must be a List<object> or an already typed list; otherwise its
				// key maps to null.
				Dictionary<string, List<string>> dict = new Dictionary<string, List<string>>();
				foreach (KeyValuePair<string, object> kvp in obj)
					dict.Add(kvp.Key, (List<string>)ReadType(kvp.Value, typeof(List<string>)));
				return dict;
			}
			else if (t == typeof(Dictionary<string, List<int>>))
			{
				Dictionary<string, List<int>> dict = new Dictionary<string, List<int>>();
				foreach (KeyValuePair<string, object> kvp in obj)
					dict.Add(kvp.Key, (List<int>)ReadType(kvp.Value, typeof(List<int>)));
				return dict;
			}
			else if (t == typeof(Dictionary<string, List<float>>))
			{
				Dictionary<string, List<float>> dict = new Dictionary<string, List<float>>();
				foreach (KeyValuePair<string, object> kvp in obj)
					dict.Add(kvp.Key, (List<float>)ReadType(kvp.Value, typeof(List<float>)));
				return dict;
			}
			else if (t == typeof(Dictionary<string, List<bool>>))
			{
				Dictionary<string, List<bool>> dict = new Dictionary<string, List<bool>>();
				foreach (KeyValuePair<string, object> kvp in obj)
					dict.Add(kvp.Key, (List<bool>)ReadType(kvp.Value, typeof(List<bool>)));
				return dict;
			}
			return null;
		}

		/// <summary>
		/// Convert.ToBoolean accepts "true" or "False" and numbers, where any nonzero value, such
		/// as 2, gives true. The text "1" throws FormatException.
		/// </summary>
		static object ReadArrayType(object[] obj, Type t)
		{
			if (obj == null) return null;
			if (t == typeof(string[]))
			{
				string[] arr = new string[obj.Length];
				for (int i = 0; i < obj.Length; i++)
					arr[i] = obj[i].ToString();
				return arr;
			}
			else if (t == typeof(int[]))
			{
				int[] arr = new int[obj.Length];
				for (int i = 0; i < obj.Length; i++)
					arr[i] = Convert.ToInt32(obj[i]);
				return arr;
			}
			else if (t == typeof(float[]))
			{
				float[] arr = new float[obj.Length];
				for (int i = 0; i < obj.Length; i++)
					arr[i] = Convert.ToSingle(obj[i]);
				return arr;
			}
			else if (t == typeof(bool[]))
			{
				bool[] arr = new bool[obj.Length];
				for (int i = 0; i < obj.Length; i++)
					arr[i] = Convert.ToBoolean(obj[i]);
				return arr;
			}
			// Arrays of any other element type give null.
			return null;
		}
	}
}
