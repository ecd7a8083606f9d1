/*
 * Renders dictionaries, lists and arbitrary objects as readable text. DictionaryToString and
 * ListToString call each other, so nested collections print as braces and brackets, with each
 * element optionally prefixed by its runtime type name. ObjectToString(Type) dumps a type's static
 * fields and then its static properties. ObjectToString(object, int) walks instance and static
 * members by reflection. It hands collections and several Unity types to ToStringFull or ToJson
 * extensions, and recurses into other non-System types until the depth budget runs out. Member
 * reads that fail are logged and printed as null, so one bad member does not abort the dump.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Object = System.Object;

namespace Common.Extensions
{
    public static class ExtensionsHelper
    {
        /// <summary>
        /// Produces "{k=v, k2=v2}". Example: {"a":1, "b":null} gives "{a=1, b=null}" without types
        /// and "{(String)a=(Int32)1, (String)b=(Object)null}" with them.
        /// </summary>
        public static string DictionaryToString(IDictionary dictionary, bool includeTypes)
        {
            // A null dictionary yields the same "null" text that null entries get.
            if (dictionary == null)
                return "null";
            var stringBuilder = new StringBuilder();
            stringBuilder.Append("{");
            foreach (var key in dictionary.Keys)
            {
                // The builder holds only "{" before the first entry, so its length exceeds 1
                // exactly when an entry has already been written and needs a separator.
                if (stringBuilder.Length > 1)
                    stringBuilder.Append(", ");
                Type type;
                string value;
                // Null values are reported as type Object, so the typed format still has a type
                // name to print.
                if (dictionary[key] == null)
                {
                    type = typeof (Object);
                    value = "null";
                }
                else
                {
                    type = dictionary[key].GetType();
                    value = dictionary[key].ToString();
                }
                // This runs after the ToString default, so nested dictionaries and lists replace
                // their plain type-name text with recursive rendering. Null matches neither case.
                // A value implementing both interfaces is rendered as a dictionary because that
                // case comes first.
                switch (dictionary[key])
                {
                    case IDictionary _:
                        value = DictionaryToString((IDictionary) dictionary[key], includeTypes);
                        break;
                    case IList _:
                        value = ListToString((IList) dictionary[key], includeTypes);
                        break;
                }

                if (includeTypes)
                    stringBuilder.AppendFormat("({0}){1}=({2}){3}", key.GetType().Name, key, type.Name, value);
                else
                    stringBuilder.AppendFormat("{0}={1}", key, value);
            }
            stringBuilder.Append("}");

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Produces "[a, b]". Example: [1, "x", null] with types gives "[(Int32)1, (String)x,
        /// (Object)null]".
        /// </summary>
        public static string ListToString(IList list, bool includeTypes)
        {
            if (list == null)
                return "null";
            var stringBuilder = new StringBuilder();
            stringBuilder.Append("[");
            foreach (var item in list)
            {
                // The same separator test as the dictionary version, keyed on the lone "[" being
                // the only content before the first item.
                if (stringBuilder.Length > 1)
                    stringBuilder.Append(", ");

                Type type;
                string value;
                if (item == null)
                {
                    type = typeof(Object);
                    value = "null";
                }
                else
                {
                    type = item.GetType();
                    value = item.ToString();
                }
                switch (item)
                {
                    case IDictionary _:
                        value = DictionaryToString((IDictionary)item, includeTypes);
                        break;
                    case IList _:
                        value = ListToString((IList)item, includeTypes);
                        break;
                }
                if (includeTypes)
                    stringBuilder.AppendFormat("({0}){1}", type.Name, value);
                else
                    stringBuilder.Append(value);
            }

            stringBuilder.Append("]");

            return stringBuilder.ToString();
        }
        
        /// <summary>
        /// Only static members are fetched, which is why GetValue can be passed a null instance.
        /// Example: a type Foo with static int Count = 3 gives "Foo\nCount=3\n". There is no
        /// try/catch here, so a throwing static getter propagates to the caller.
        /// </summary>
        public static string ObjectToString(Type type)
        {
            const BindingFlags bindingFlags = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static;
            var fieldInfos = type.GetFields(bindingFlags);
            var propertyInfos = type.GetProperties(bindingFlags);
            var stringBuilder = new StringBuilder();
            stringBuilder.Append(type.Name);
            stringBuilder.Append("\n");
            foreach (var fieldInfo in fieldInfos)
            {
                stringBuilder.Append(fieldInfo.Name);
                stringBuilder.Append("=");
                stringBuilder.Append(fieldInfo.GetValue(null));
                stringBuilder.Append("\n");
            }

            foreach (var propertyInfo in propertyInfos)
            {
                stringBuilder.Append(propertyInfo.Name);
                stringBuilder.Append("=");
                stringBuilder.Append(propertyInfo.GetValue(null,null));
                stringBuilder.Append("\n");
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// depth is a remaining-levels budget. At 0 the object prints through its own ToString.
        /// With depth 2, the members of obj are listed, the members of any nested object are
        /// listed, and third-level objects print by ToString.
        /// </summary>
        public static string ObjectToString(object obj, int depth)
        {
            if (obj == null)
                return "null";
            if (depth > 0)
            {
                depth--;
            }
            else
            {
                return $"{obj}";
            }
            // Static is included, so static members appear in every instance dump at every level.
            // NonPublic also picks up auto-property backing fields, so such data can show once as
            // a field and again as a property.
            const BindingFlags bindingFlags = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance;
            var stringBuilder = new StringBuilder();
            stringBuilder.Append(obj.GetType().Name);
            stringBuilder.Append("\n");
            var fieldInfos = obj.GetType().GetFields(bindingFlags);
            var propertyInfos = obj.GetType().GetProperties(bindingFlags);
            
            foreach (var fieldInfo in fieldInfos)
            {
                // Members marked Obsolete are left out entirely, name included.
                if(fieldInfo.GetCustomAttributes(false).OfType<ObsoleteAttribute>().Any())
                    continue;
                stringBuilder.Append(fieldInfo.Name);
                stringBuilder.Append("=");
                try
                {
                    // Value types are appended as their ToString text and never expanded.
                    // LayerMask is special-cased to print its integer value.
                    if (fieldInfo.FieldType.IsValueType)
                    {
                        if (typeof(LayerMask) == fieldInfo.FieldType)
                        {
                            stringBuilder.Append(((LayerMask) fieldInfo.GetValue(obj)).value);
                        }
                        else
                        {
                            stringBuilder.Append(fieldInfo.GetValue(obj));
                        }
                    }else
                    if (fieldInfo.GetValue(obj) is IList)
                    {
                        stringBuilder.Append(((IList)fieldInfo.GetValue(obj)).ToStringFull());
                    }
                    else
                    if (fieldInfo.GetValue(obj) is IDictionary)
                    {
                        stringBuilder.Append(((IDictionary)fieldInfo.GetValue(obj)).ToStringFull());
                    }
                    else
                    if (typeof(Transform) == fieldInfo.FieldType)
                    {
                        stringBuilder.Append(((Transform)fieldInfo.GetValue(obj)).ToStringFull());
                    }else
                    if (typeof(GameObject) == fieldInfo.FieldType)
                    {
                        stringBuilder.Append(((GameObject) fieldInfo.GetValue(obj)).ToStringFull());
                    }
                    else
                    if (typeof(Camera) == fieldInfo.FieldType)
                    {
                        stringBuilder.Append(((Camera)fieldInfo.GetValue(obj)).ToStringFull());
                    }
                    else
                    if (typeof(Rigidbody) == fieldInfo.FieldType)
                    {
                        stringBuilder.Append(((Rigidbody)fieldInfo.GetValue(obj)).ToStringFull());
                    }
                    else
                    if (typeof(AnimationCurve) == fieldInfo.FieldType)
                    {
                        stringBuilder.Append(((AnimationCurve) fieldInfo.GetValue(obj)).ToJson());
                    }
                    else if (fieldInfo.FieldType.Namespace != null && fieldInfo.FieldType.Namespace.StartsWith("System"))
                    {
                        stringBuilder.Append(fieldInfo.GetValue(obj));
                    }
                    else
                    {
                        // Every other type recurses with the already-decremented depth. A null
                        // value there returns "null" from the check at the top.
                        stringBuilder.Append(ObjectToString(fieldInfo.GetValue(obj), depth));
                    }
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    stringBuilder.Append("null");
                }
                stringBuilder.Append("\n");
            }

            // Properties follow the field rules, read through GetValue(obj, null). An indexer
            // throws a parameter-count exception there, so it lands in the catch and prints as
            // "null".
            foreach (var propertyInfo in propertyInfos)
            {
                if(propertyInfo.GetCustomAttributes(false).OfType<ObsoleteAttribute>().Any())
                    continue;
                stringBuilder.Append(propertyInfo.Name);
                stringBuilder.Append("=");
                try
                {
                    if (propertyInfo.PropertyType.IsValueType)
                    {
                        if (typeof (LayerMask) == propertyInfo.PropertyType)
                        {
                            stringBuilder.Append(((LayerMask) propertyInfo.GetValue(obj, null)).value);
                        }
                        else
                        {
                            stringBuilder.Append(propertyInfo.GetValue(obj, null));
                        }

                    }else
                    if (propertyInfo.GetValue(obj, null) is IDictionary)
                    {
                        stringBuilder.Append(((IDictionary) propertyInfo.GetValue(obj, null)).ToStringFull());
                    }else
                    if (propertyInfo.GetValue(obj, null) is IList)
                    {
                        stringBuilder.Append(((IList) propertyInfo.GetValue(obj, null)).ToStringFull());
                    }
                    else
                    if (typeof(Transform) == propertyInfo.PropertyType)
                    {
                        stringBuilder.Append(((Transform) propertyInfo.GetValue(obj, null)).ToStringFull());
                    }else
                    if (typeof(GameObject) == propertyInfo.PropertyType)
                    {
                        stringBuilder.Append(((GameObject) propertyInfo.GetValue(obj, null)).ToStringFull());
                    }
                    else
                    if (typeof(Camera) == propertyInfo.PropertyType)
                    {
                        stringBuilder.Append(((Camera) propertyInfo.GetValue(obj, null)).ToStringFull());
                    }
                    else
                    if (typeof(Rigidbody) == propertyInfo.PropertyType)
                    {
                        stringBuilder.Append(((Rigidbody)propertyInfo.GetValue(obj, null)).ToStringFull());
                    }else
                    if (typeof(AnimationCurve) == propertyInfo.PropertyType)
                    {
                        stringBuilder.Append(((AnimationCurve) propertyInfo.GetValue(obj, null)).ToJson());
                    }
                    else if (propertyInfo.PropertyType.Namespace != null && propertyInfo.PropertyType.Namespace.StartsWith("System"))
                    {
                        stringBuilder.Append(propertyInfo.GetValue(obj, null));
                    }
                    else
                    {
                        stringBuilder.Append(ObjectToString(propertyInfo.GetValue(obj, null), depth));
                    }

                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    stringBuilder.Append("null");
                }
                stringBuilder.Append("\n");
            }
            return stringBuilder.ToString();
        }
    }
}
