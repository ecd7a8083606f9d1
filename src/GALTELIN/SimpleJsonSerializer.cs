/*
 * Converts an object's public fields to and from a flat JSON object through MiniJSON. Serialize
 * reads each field by reflection and stores it under the field name as a string "type^value".
 * Deserialize splits each such string at '^' and uses the tag to parse the text and set the
 * matching public instance field. Only int, float, bool, string and Vector3 are written, and any
 * other field type is logged and left out.
 */
using System.Collections.Generic;
using System;
using System.Reflection;
using System.Globalization;
using UnityEngine;
using MiniJSON;
namespace GALTELIN
{
    /// <summary>
    /// 简单的Json序列化或反序列化工具
    /// </summary>
    public class SimpleJsonSerializer
    {
        /// <summary>
        /// 目前只支持如下的类型，用法为将需要序列化的字段用 public 权限修饰
        /// </summary>
        public static string Serialize(object obj)
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();
            Type t = obj.GetType();
            // GetFields() with no flags returns public fields, static ones included. Deserialize,
            // however, only looks up instance fields.
            FieldInfo[] fields = t.GetFields();
            foreach (FieldInfo f in fields)
            {
                Type fieldType = f.FieldType;
                string key = f.Name;
                object fieldValue = f.GetValue(obj);
                if (fieldType == typeof(int))
                {
                    dict[key] = "int^" + fieldValue.ToString();
                }
                else if (fieldType == typeof(float))
                {
                    dict[key] = "float^" + fieldValue.ToString();
                }
                else if (fieldType == typeof(bool))
                {
                    // bool.ToString() yields "True" or "False", and bool.Parse reads these back.
                    dict[key] = "bool^" + fieldValue.ToString();
                }
                else if (fieldType == typeof(string))
                {
                    // A null string concatenates to just "string^", so after Deserialize the field
                    // holds "" rather than null.
                    dict[key] = "string^" + fieldValue;
                }
                else if (fieldType == typeof(Vector3))
                {
                    Vector3 tempVect3 = (Vector3)fieldValue;
                    // Components use the invariant culture and are joined by commas. For example,
                    // (1, 2.5, 0) becomes "Vector3^1,2.5,0".
                    dict[key] = "Vector3^" + tempVect3.x.ToString(CultureInfo.InvariantCulture) + "," + tempVect3.y.ToString(CultureInfo.InvariantCulture) + "," + tempVect3.z.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    Debug.LogError(fieldType + " not support");
                }
            }
            // Every value in the dictionary is a string, so the JSON output is one object of
            // string members.
            return Json.Serialize(dict);
        }
        /// <summary>
        /// 目前只支持如下的类型，用法为将需要序列化的字段用 public 权限修饰
        /// </summary>
        public static void Deserialize(string json, object obj)
        {
            // The JSON must have an object at its top level, and each value is read back through
            // ToString().
            Dictionary<string, object> dict = Json.Deserialize(json) as Dictionary<string, object>;
            Type t = obj.GetType();
            foreach (KeyValuePair<string, object> kvp in dict)
            {
                string key = kvp.Key;
                string val = kvp.Value.ToString();
                // Keys with no matching public instance field are skipped.
                FieldInfo field = t.GetField(key, BindingFlags.Public | BindingFlags.Instance);
                if (field != null)
                {
                    // The type tag is the text before the first '^', and the value is the text
                    // after it.
                    string[] tempArr = val.Split('^');
                    string tempType = tempArr[0];
                    string tempVal = tempArr[1];
                    // An unrecognised tag leaves the field unchanged.
                    switch (tempType)
                    {
                        case "int":
                            field.SetValue(obj, int.Parse(tempVal));
                            break;
                        case "float":
                            field.SetValue(obj, float.Parse(tempVal));
                            break;
                        case "bool":
                            field.SetValue(obj, bool.Parse(tempVal));
                            break;
                        case "string":
                            field.SetValue(obj, tempVal);
                            break;
                        case "Vector3":
                            Vector3 tempVect3;
                            // The component order is x, y, z, the order Serialize wrote them in.
                            string[] tempDiv = tempVal.Split(',');
                            tempVect3.x = float.Parse(tempDiv[0], CultureInfo.InvariantCulture);
                            tempVect3.y = float.Parse(tempDiv[1], CultureInfo.InvariantCulture);
                            tempVect3.z = float.Parse(tempDiv[2], CultureInfo.InvariantCulture);
                            field.SetValue(obj, tempVect3);
                            break;
                    }
                }
            }
        }
    }
}
