/*
 * Static helpers that turn config strings and JSON-style dictionaries into typed values, plus a
 * reflection-based field filler. Most TryGet methods share one pattern: a missing key gives the
 * default, a value already boxed as the target type is used directly, and anything else goes
 * through ToString and TryParse. The parse helpers split delimited strings. Some of them catch and
 * log errors and return a fallback, while the list parsers let parse exceptions reach the caller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Reflection;

///<summary>
///解析配置数据相关方法
///</summary>
public class DataUtil
{
	
	/// <summary>
	/// Expects a CostType name, the separator and an integer amount; the type name matches
	/// case-insensitively. Any malformed part is logged and Cost.None is returned.
	/// </summary>
	public	static	Cost			ParseCost(string str, char split = '|')
	{
		try
		{
			string []datas = str.Split(split);
			
			CostType ct	= (CostType)Enum.Parse(typeof(CostType), datas[0], true);
			int val		= int.Parse(datas[1]);
			
			return new Cost(ct, val);
		}
		catch (Exception e)
		{
			Debug.LogError("数据:"+str+" 格式错误,需要处理."+e);
		}
		return Cost.None;
	}
	
	/// <summary>
	/// There is no catch here: an empty piece, such as the middle of "1||2", makes int.Parse throw
	/// to the caller.
	/// </summary>
	public	static	List<int>		ParseIntList(string str, char split = '|')
	{
		List<int> intList =  new List<int>();
		string []datas  = str.Split(split);
		for (int i = 0; i < datas.Length; i++) {
			int val = int.Parse(datas[i]);
			intList.Add(val);

		}

		return intList;
	}
	
	public	static	List<float>		ParseFloatList(string str, char split = '|')
	{
		List<float> floatList =  new List<float>();
		string []datas  = str.Split(split);
		for (int i = 0; i < datas.Length; i++) {
			float val = float.Parse(datas[i]);
			floatList.Add(val);
			
		}
		
		return floatList;
	}

	public	static	List<string>		ParseStringList(string str, char split = ',')
	{
		List<string> stringList =  new List<string>();
		string []datas  = str.Split(split);
		for (int i = 0; i < datas.Length; i++) {
			stringList.Add(datas[i]);
			
		}
		return stringList;
	}

	public static CostType ParseCostType(string strVal)
	{
		return (CostType)Enum.Parse(typeof(CostType), strVal, true);
	}
	
	public	static	List<CostType>		ParseCostTypeList(string str, char split = '|')
	{
		List<CostType> ctList =  new List<CostType>();
		string []datas  = str.Split(split);
		for (int i = 0; i < datas.Length; i++) {
			ctList.Add(ParseCostType(datas[i]));
		}
		return ctList;
	}

	/// <summary>
	/// Only a boxed int is unboxed directly. Other values, such as a boxed long or a string, are
	/// converted via ToString, and an unparsable one gives defaultVal. dic itself must not be null.
	/// </summary>
	public	static	int 			TryGetInt(Dictionary<string, object> dic, string key, int defaultVal = 0)
	{
		int val = defaultVal;
		
		if (dic.ContainsKey(key))
		{
			var obj = dic[key];
			if (obj is int)
			{
				val = (int)obj;
			}
			else
			{
				if (!int.TryParse(obj.ToString(), out val))
				{
					val = defaultVal;
				}
			}
		}
		
		return val;
	}

	public	static	long 			TryGetLong(IDictionary<string, object> dic, string key, long defaultVal = 0)
	{
		long val = defaultVal;
		
		if (dic.ContainsKey(key))
		{
			var obj = dic[key];
			if (obj is int)
			{
				val = (int)obj;
			}
			else
			{
				if (!long.TryParse(obj.ToString(), out val))
				{
					val = defaultVal;
				}
			}
		}
		
		return val;
	}

	public	static	float 			TryGetFloat(Dictionary<string, object> dic, string key, float defaultVal = 0)
	{
		float val = defaultVal;
		
		if (dic.ContainsKey(key))
		{
			var obj = dic[key];
			// A boxed double fails this test and is converted through its string form instead.
			if (obj is float)
			{
				val = (float)obj;
			}
			else
			{
				if(!float.TryParse(obj.ToString(), out val))
				{
					val = defaultVal;
				}
			}
		}
		
		return val;
	}

	public	static	double 			TryGetDouble(Dictionary<string, object> dic, string key, double defaultVal = 0)
	{
		double val = defaultVal;
		
		if (dic.ContainsKey(key))
		{
			var obj = dic[key];
			if (obj is double)
			{
				val = (double)obj;
			}
			else
			{
				if(!double.TryParse(obj.ToString(), out val))
				{
					val = defaultVal;
				}
			}
		}
		
		return val;
	}

	/// <summary>
	/// A non-string value comes back as its ToString text; for example, a boxed 5 gives "5".
	/// </summary>
	public	static	string 			TryGetString(Dictionary<string, object> dic, string key, string defaultVal = "")
	{
		string val = defaultVal;

		if (dic.ContainsKey(key))
		{
			var obj = dic[key];
			if (obj is string)
			{
				val = (string)obj;
			}
			else
			{
				val = obj.ToString();
			}
		}

		return val;
	}
	
	/// <summary>
	/// Unlike the other getters, this one accepts a null dic, and it returns null when the value is
	/// not a dictionary.
	/// </summary>
	public static   Dictionary<string, object>    TryGetDictionary(Dictionary<string, object> dic, string key)
	{
		Dictionary<string, object> val = null; 
		if(dic!= null && dic.ContainsKey(key))
		{
			val = dic[key] as Dictionary<string,object>;
		}
		return val;
	}

	public	static	Vector3 		TryGetVector3(Dictionary<string, object> dic, string key, Vector3 defaultVal)
	{
		if (dic.ContainsKey(key))
		{
			return ParseVector3(dic[key].ToString());
		}

		return defaultVal;
	}
	
	public	static	Vector3 		TryGetVector2(Dictionary<string, object> dic, string key, Vector2 defaultVal)
	{
		if (dic.ContainsKey(key))
		{
			return ParseVector2(dic[key].ToString());
		}
		
		return defaultVal;
	}

	/// <summary>
	/// Null or empty input gives 0. A value containing '%' has the sign replaced and the parsed
	/// number divided by 100. Other values are parsed as plain floats and throw on bad text.
	/// </summary>
	public	static	float		ParseFloat(string _value)
	{
		float val = 0;
		if (!string.IsNullOrEmpty(_value)) {
			if(_value.Contains("%")){
				val = float.Parse (_value.Replace('%','\0')) / 100;
			} else{
				val = float.Parse(_value);
			}
		}

		return val;
	}

	/// <summary>
	/// There is no catch: an unrecognised type name throws from Enum.Parse, unlike in TryGetEnum.
	/// </summary>
	public		static	CostType		TryGetCostType(Dictionary<string, object> dic, string key, CostType defaultVal = CostType.none)
	{
		var val = defaultVal;
		if (dic.ContainsKey(key))
		{
			var obj = dic[key];
			val = ParseCostType(obj.ToString());
		}
		return val;
	}

	/// <summary>
	/// Name matching is case-sensitive here. A missing key or a failed parse gives default(T), and
	/// a failure is logged with its stack trace.
	/// </summary>
	public static T	TryGetEnum<T>(Dictionary<string, object> dic, string key)
	{
		try
		{
			if (dic.ContainsKey(key))
			{
				var obj = dic[key];
				var e = (T)Enum.Parse(typeof(T), obj.ToString());
				return e;
			}
			else
			{
				return default(T);
			}
		}
		catch (System.Exception e)
		{
			UnityEngine.Debug.LogError(e.StackTrace);
			return default(T);
		}
	}
	
	/// <summary>
	/// Null or empty input gives an empty list. Pieces whose ID ends up empty, such as the blank
	/// middle of "a:1,,b:2", are dropped.
	/// </summary>
	public	static	List<ActivityRes>	ParseActivityResList(string str, char split1 = ',', char split2 = ':')
	{
		var resultList = new List<ActivityRes>();
		
		if (string.IsNullOrEmpty(str))
		{
			return resultList;
		}
		
		string [] resStrList = str.Split(split1);
		
		for (int i = 0; i < resStrList.Length; i++)
		{
			var res = ParseActivityRes(resStrList[i], split2);
			if (!string.IsNullOrEmpty(res.ID))
			{
				resultList.Add(res);
			}
		}
		
		return resultList;
	}
	
	/// <summary>
	/// The ID is assigned before the amount is parsed, so a piece such as "c" keeps ID "c" after
	/// the parse error is logged.
	/// </summary>
	public	static	ActivityRes			ParseActivityRes(string str, char split = ':')
	{
		ActivityRes res = new ActivityRes();
		
		try
		{
			string []datas = str.Split(split);
			
			res.ID		= datas[0];
			res.Amount	= int.Parse(datas[1]);
		}
		catch (Exception e)
		{
			Debug.LogError("数据:"+str+" 格式错误,需要处理."+e);
		}
		
		return res;
	}

	// 需要参数把前后的'('')'去掉
	public	static	Vector3	ParseVector3(string valStr)
	{
		try
		{
			// Only a leading '(' triggers the trim, which then strips parentheses from both ends,
			// so "(1,2,3)" becomes 1,2,3. An empty string or too few parts is logged and yields
			// Vector3.zero.
			if (valStr[0] == '(')
			{
				valStr = valStr.Trim('(',')');
			}

			string []vals = valStr.Split(',');

			return new Vector3(float.Parse(vals[0]), float.Parse(vals[1]), float.Parse(vals[2]));

		}
		catch
		{
			Debug.LogError ("ParseVector3 error :"+valStr);
			return Vector3.zero;
		}
	}

	public		static		Vector2	ParseVector2(string valStr)
	{
		try
		{
			if (valStr[0] == '(')
			{
				valStr = valStr.Trim('(',')');
			}
			
			string []vals = valStr.Split(',');
			
			return new Vector3(float.Parse(vals[0]), float.Parse(vals[1]));
			
		}
		catch
		{
			Debug.LogError ("ParseVector2 error :"+valStr);
			return Vector3.zero;
		}
	}
	
	/// <summary>
	/// Finds the first "BX", then collects the first run of decimal digits after it and stops at
	/// the next non-digit: "xBX12a3" gives 12. A string with no "BX", no digits after it, or any
	/// error gives 0.
	/// </summary>
	public	static		int		ExtractChestId(string cfgStr)
	{
		int id = 0;
		try
		{
			int subIndex = cfgStr.IndexOf("BX", StringComparison.Ordinal);
			
			bool startNumber = false;
			
			var sb = new System.Text.StringBuilder();
			if (subIndex >= 0)
			{
				for (int i = subIndex; i < cfgStr.Length; i++)
				{
					int convertNum = Convert.ToInt32(cfgStr[i]);
					// 48 to 57 are the character codes of '0' to '9'.
					if (convertNum >= 48 && convertNum <= 57)
					{
						sb.Append(cfgStr[i]);
						startNumber = true;
					}
					else
					{
						if (startNumber)
						{
							break;
						}
					}
				}
				
			}
			
			int.TryParse(sb.ToString(), out id);
		}
		catch (Exception)
		{
		}
		
		return id;
	}
	
	/// <summary>
	/// VS2010不支持lambda到C#3委托的隐士转换，主要目的是制造一个显示转换代理
	/// </summary>
	/// <returns>显式转换的匿名委托</returns>
	/// <param name="action">Action.</param>
	public static Action WrapLambdaAction(Action action)
	{
		return action;
	}
	
	/// <summary>
	/// VS2010不支持lambda到C#3委托的隐士转换，主要目的是制造一个显示转换代理
	/// </summary>
	/// <returns>显式转换的匿名委托</returns>
	/// <param name="callback">Callback.</param>
	public static GetChestContentCallback WrapLambdaGetChestContentCallback(GetChestContentCallback callback)
	{
		return callback;
	}
	
	/// <summary>
	/// Each content key is matched to an instance field of the same name, public or not. When no
	/// such field exists and an adapter is given, the adapter's mapped name is tried. Keys that
	/// match no field are skipped silently. Each value is converted to the field's type by
	/// CYBEVIO.Utils.ReadType; a failure is logged, and the remaining keys are still applied.
	/// </summary>
	public static void FillInstanceLite(object instance, Dictionary<string, object> content, Dictionary<string, string> fieldNameAdapter = null)
	{
		if (instance == null || content == null)
			return;
		Type instanceType = instance.GetType();
		foreach (KeyValuePair<string, object> contentItem in content)
		{
			string fieldName = contentItem.Key;
			FieldInfo fieldInfo = instanceType.GetField(fieldName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if(fieldInfo == null && fieldNameAdapter != null)
			{
				string adaptedFieldName = null;
				if(fieldNameAdapter.TryGetValue(fieldName, out adaptedFieldName))
				{
					fieldInfo = instanceType.GetField(adaptedFieldName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
				}
			}
			if (fieldInfo != null)
			{
				try
				{
					object val = CYBEVIO.Utils.ReadType(contentItem.Value, fieldInfo.FieldType);
					fieldInfo.SetValue(instance, val);
				}
				catch (Exception e)
				{
					Debug.LogError(string.Format("字段解析错误 {0} => {1} ", fieldName, contentItem.Value));
					Debug.LogError(e.StackTrace);
				}
			}
		}
	}
	
	/// <summary>
	/// Returns only the runtime type name, with no field values.
	/// </summary>
	public static string ToString(object instance)
	{
		return instance.GetType().Name;
	}

}
