/*
 * Holds config values in private underscore fields that start with defaults. LoadConfig overwrites
 * them from the XML text that ConfigDataHelper returns for "SampleParam". Each child of the XML
 * root names a field without its underscore and carries a type attribute. SetData finds the field
 * by reflection and parses the element text by that type. DataTest logs every public property
 * value.
 */
using System;
using System.Reflection;
using UnityEngine;
using System.Xml.Linq;

/**
 * 使用说明：
 * 1.配置表支持： int、float、string、bool、Vector3
 */
public class SampleParam : DataMgrSingleton<SampleParam>
{
	private string _Name = "John";
	private int _Age = 26;
	private string _Address = "Hunan Changsha";

	public string Name
	{
		get{ return _Name; }
	}

	public int Age
	{
		get{ return _Age; }
	}

	public string Address
	{
		get{ return _Address; }
	}

	protected override void LoadConfig ()
	{
		SetData(this);//设置全局配置变量
	}

	private static void SetData(SampleParam tempInst)
	{
		string config = ConfigDataHelper.ReadFileContent ("SampleParam");

		XDocument xdoc = XDocument.Parse (config);
		Type configType = typeof(SampleParam);

		foreach (XElement subElement in xdoc.Root.Elements()) {
			string value = subElement.Value;
			// Example: <Age type="int">30</Age> sets _Age to 30. An element with no matching
			// instance field is logged and skipped.
			string name = "_" + subElement.Name;
			// The type attribute is required. Attribute returns null when it is absent, and
			// reading Value then throws.
			string type = subElement.Attribute ("type").Value;

			FieldInfo field_change = null;
			field_change = configType.GetField(name, BindingFlags.Instance |
				BindingFlags.Public | BindingFlags.NonPublic);

			if (field_change != null) {
				switch (type) {
				case "int":
					// The parsed value must match the field's declared type, or SetValue throws.
					field_change.SetValue (tempInst, int.Parse (value));
					break;
				case "float":
					field_change.SetValue (tempInst, Convert.ToSingle (value));
					break;
				case "string":
					field_change.SetValue (tempInst, value);
					break;
				case "bool":
					field_change.SetValue (tempInst, bool.Parse (value));
					break;
				case "Vector3":
					// Accepts "(1,2,3)" or "1,2,3". Surrounding parentheses are trimmed, and the
					// first three comma-separated parts are parsed as floats; fewer than three
					// parts throw.
					if (value[0] == '(')
						value = value.Trim(new char[]{'(', ')'});
					
					string[] parts = value.Split(',');
					Vector3 temp = new Vector3(float.Parse(parts[0]), float.Parse(parts[1]), float.Parse(parts[2]));
					
					field_change.SetValue (tempInst, temp);
					break;
				default :
					Debug.LogError (type + " invalid type");
					break;
				}
			} else {
				Debug.LogError (name + " did not config");
			}
		}
	}

	public void DataTest()
	{
		Type type = typeof(SampleParam);
		// GetProperties returns public instance and static properties, inherited ones included, so
		// the log can list more than Name, Age and Address.
		PropertyInfo[] fields = type.GetProperties();   
		foreach (PropertyInfo field in fields)   
		{   
			Debug.Log(field.Name+"  value:"+field.GetValue(this, null));   
		} 
	}
}
