// Stand-in for the Unity engine: JsonUtility (Unity's serialization rules over System.Text.Json).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();

        void OnAfterDeserialize();
    }

    public static class JsonUtility
    {
        const BindingFlags InstanceFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly string[] StructProperties = { "x", "y", "width", "height" };
        static readonly Dictionary<Type, MemberInfo[]> s_members = new Dictionary<Type, MemberInfo[]>();

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
            {
                return string.Empty;
            }
            Type type = obj.GetType();
            // Only primitives, strings, arrays and lists are refused here; Unity does not throw
            // for these but instead throws ArgumentException for engine objects other than
            // MonoBehaviour and ScriptableObject, which this stub serializes like any other class.
            if (type.IsPrimitive || type == typeof(string) || type.IsArray || typeof(IList).IsAssignableFrom(type))
            {
                throw new ArgumentException("JsonUtility.ToJson does not support engine types, primitives or collections at the top level.");
            }
            var options = new JsonWriterOptions { Indented = prettyPrint, IndentSize = 4, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            using (var stream = new MemoryStream())
            {
                using (var writer = new Utf8JsonWriter(stream, options))
                {
                    WriteObject(writer, obj, 0);
                }
                return System.Text.Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            // Unity also throws ArgumentNullException for a null type and rejects abstract types
            // with this same ArgumentException, while this stub checks for neither.
            if (typeof(Object).IsAssignableFrom(type))
            {
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + "'. Use FromJsonOverwrite instead.");
            }
            object target = NewInstance(type);
            using (JsonDocument doc = Parse(json))
            {
                return ReadObject(doc.RootElement, target, type, 0);
            }
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            // A null objectToOverwrite returns silently in this stub, whereas Unity throws
            // ArgumentNullException. Unity also refuses to overwrite engine objects other than
            // MonoBehaviour and ScriptableObject, which this stub overwrites.
            if (string.IsNullOrEmpty(json) || objectToOverwrite == null)
            {
                return;
            }
            if (objectToOverwrite.GetType().IsValueType)
            {
                throw new ArgumentException("FromJsonOverwrite needs an object of a class, not a struct.");
            }
            using (JsonDocument doc = Parse(json))
            {
                ReadObject(doc.RootElement, objectToOverwrite, objectToOverwrite.GetType(), 0);
            }
        }

        static JsonDocument Parse(string json)
        {
            try
            {
                return JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }

        static object NewInstance(Type type)
        {
            if (type.IsValueType)
            {
                return Activator.CreateInstance(type);
            }
            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                return Activator.CreateInstance(type, true);
            }
            return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
        }

        /// <summary>The fields (and, for engine structs without public fields, the x/y/width/height properties) Unity would serialize.</summary>
        static MemberInfo[] MembersOf(Type type)
        {
            lock (s_members)
            {
                if (s_members.TryGetValue(type, out MemberInfo[] cached))
                {
                    return cached;
                }
                var chain = new List<Type>();
                for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(ValueType)
                    && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                {
                    chain.Insert(0, t);
                }
                var members = new List<MemberInfo>();
                bool engineStruct = type.IsValueType && type.Assembly == typeof(Object).Assembly;
                foreach (Type t in chain)
                {
                    foreach (FieldInfo f in t.GetFields(InstanceFields))
                    {
                        if (engineStruct ? f.IsPublic : Cloner.IsSerialized(f))
                        {
                            members.Add(f);
                        }
                    }
                }
                if (engineStruct && members.Count == 0)
                {
                    foreach (string name in StructProperties)
                    {
                        PropertyInfo p = type.GetProperty(name);
                        if (p != null && p.CanRead && p.CanWrite)
                        {
                            members.Add(p);
                        }
                    }
                }
                MemberInfo[] result = members.ToArray();
                s_members[type] = result;
                return result;
            }
        }

        static Type TypeOf(MemberInfo m) => m is FieldInfo f ? f.FieldType : ((PropertyInfo)m).PropertyType;

        static object Get(MemberInfo m, object target) => m is FieldInfo f ? f.GetValue(target) : ((PropertyInfo)m).GetValue(target);

        static void Set(MemberInfo m, object target, object value)
        {
            if (m is FieldInfo f)
            {
                f.SetValue(target, value);
            }
            else
            {
                ((PropertyInfo)m).SetValue(target, value);
            }
        }

        #region Writing

        static void WriteObject(Utf8JsonWriter writer, object obj, int depth)
        {
            if (obj is ISerializationCallbackReceiver receiver)
            {
                receiver.OnBeforeSerialize();
            }
            writer.WriteStartObject();
            if (depth < 10)
            {
                foreach (MemberInfo m in MembersOf(obj.GetType()))
                {
                    writer.WritePropertyName(m.Name);
                    WriteValue(writer, Get(m, obj), TypeOf(m), depth + 1);
                }
            }
            writer.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter writer, object value, Type type, int depth)
        {
            if (typeof(Object).IsAssignableFrom(type))
            {
                writer.WriteStartObject();
                writer.WriteNumber("instanceID", Object.IsDead(value as Object) ? 0 : ((Object)value).GetInstanceID());
                writer.WriteEndObject();
                return;
            }
            if (type.IsEnum)
            {
                writer.WriteNumberValue(Convert.ToInt64(value ?? 0, CultureInfo.InvariantCulture));
                return;
            }
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean:
                    writer.WriteBooleanValue((bool)value);
                    return;
                case TypeCode.String:
                    writer.WriteStringValue((string)value ?? string.Empty);
                    return;
                case TypeCode.Char:
                    writer.WriteNumberValue((char)value);
                    return;
                case TypeCode.Single:
                    writer.WriteNumberValue((float)value);
                    return;
                case TypeCode.Double:
                    writer.WriteNumberValue((double)value);
                    return;
                case TypeCode.Decimal:
                    writer.WriteNumberValue((decimal)value);
                    return;
                case TypeCode.UInt64:
                    writer.WriteNumberValue((ulong)value);
                    return;
                case TypeCode.SByte:
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                    writer.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
                    return;
            }
            Type element = ElementType(type);
            if (element != null)
            {
                writer.WriteStartArray();
                if (value != null)
                {
                    foreach (object item in (IEnumerable)value)
                    {
                        WriteValue(writer, item, element, depth);
                    }
                }
                writer.WriteEndArray();
                return;
            }
            WriteObject(writer, value ?? NewInstance(type), depth);
        }

        static Type ElementType(Type type)
        {
            if (type.IsArray)
            {
                return type.GetElementType();
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return type.GetGenericArguments()[0];
            }
            return null;
        }

        #endregion

        #region Reading

        static object ReadObject(JsonElement element, object target, Type type, int depth)
        {
            if (element.ValueKind != JsonValueKind.Object)
            {
                throw new ArgumentException("JSON must represent an object type.");
            }
            foreach (MemberInfo m in MembersOf(type))
            {
                JsonElement value;
                if (!element.TryGetProperty(m.Name, out value) && !TryFormerName(element, m, out value))
                {
                    continue;
                }
                Type memberType = TypeOf(m);
                if (typeof(Object).IsAssignableFrom(memberType))
                {
                    continue;
                }
                object current = Get(m, target);
                Set(m, target, ReadValue(value, memberType, current, depth + 1));
            }
            if (target is ISerializationCallbackReceiver receiver)
            {
                receiver.OnAfterDeserialize();
            }
            return target;
        }

        static bool TryFormerName(JsonElement element, MemberInfo m, out JsonElement value)
        {
            foreach (Serialization.FormerlySerializedAsAttribute former in m.GetCustomAttributes<Serialization.FormerlySerializedAsAttribute>())
            {
                if (element.TryGetProperty(former.oldName, out value))
                {
                    return true;
                }
            }
            value = default;
            return false;
        }

        static object ReadValue(JsonElement e, Type type, object current, int depth)
        {
            if (type.IsEnum)
            {
                if (e.ValueKind == JsonValueKind.String)
                {
                    return Enum.Parse(type, e.GetString(), true);
                }
                return Enum.ToObject(type, e.GetInt64());
            }
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean:
                    return e.ValueKind == JsonValueKind.True || e.ValueKind == JsonValueKind.Number && e.GetDouble() != 0;
                case TypeCode.String:
                    return e.ValueKind == JsonValueKind.String ? e.GetString() : e.ValueKind == JsonValueKind.Null ? string.Empty : e.GetRawText();
                case TypeCode.Char:
                    return e.ValueKind == JsonValueKind.String ? (e.GetString() + "\0")[0] : (char)e.GetInt32();
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                case TypeCode.SByte:
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                    return ReadNumber(e, type, current);
            }
            if (type == typeof(AnimationCurve))
            {
                return ReadCurve(e, current);
            }
            Type element = ElementType(type);
            if (element != null)
            {
                if (e.ValueKind != JsonValueKind.Array)
                {
                    return current;
                }
                var items = new List<object>();
                foreach (JsonElement item in e.EnumerateArray())
                {
                    items.Add(typeof(Object).IsAssignableFrom(element) ? null : ReadValue(item, element, null, depth));
                }
                if (type.IsArray)
                {
                    Array array = Array.CreateInstance(element, items.Count);
                    for (int i = 0; i < items.Count; i++)
                    {
                        array.SetValue(items[i], i);
                    }
                    return array;
                }
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in items)
                {
                    list.Add(item);
                }
                return list;
            }
            if (e.ValueKind != JsonValueKind.Object)
            {
                return current;
            }
            object target = current ?? NewInstance(type);
            return ReadObject(e, target, type, depth);
        }

        /// <summary>A curve as Unity writes it: its keys in "m_Curve", each with time, value, inSlope and outSlope.</summary>
        static object ReadCurve(JsonElement e, object current)
        {
            JsonElement keys;
            if (e.ValueKind != JsonValueKind.Object || !e.TryGetProperty("m_Curve", out keys) || keys.ValueKind != JsonValueKind.Array)
            {
                return current;
            }
            var frames = new List<Keyframe>();
            foreach (JsonElement key in keys.EnumerateArray())
            {
                // Only time, value and the two slopes of each key are read, so key weights,
                // tangent and weighted modes, and the curve's pre- and post-wrap modes in the JSON
                // are dropped, whereas Unity restores them.
                frames.Add(new Keyframe(CurveNumber(key, "time"), CurveNumber(key, "value"), CurveNumber(key, "inSlope"), CurveNumber(key, "outSlope")));
            }
            return new AnimationCurve(frames.ToArray());
        }

        static float CurveNumber(JsonElement key, string name) => key.TryGetProperty(name, out JsonElement v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : 0f;

        static object ReadNumber(JsonElement e, Type type, object current)
        {
            double d;
            if (e.ValueKind == JsonValueKind.Number)
            {
                if (type == typeof(long) && e.TryGetInt64(out long l))
                {
                    return l;
                }
                if (type == typeof(ulong) && e.TryGetUInt64(out ulong ul))
                {
                    return ul;
                }
                if (type == typeof(decimal))
                {
                    return e.GetDecimal();
                }
                d = e.GetDouble();
            }
            else if (e.ValueKind == JsonValueKind.String && double.TryParse(e.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture, out d))
            {
            }
            else if (e.ValueKind == JsonValueKind.True || e.ValueKind == JsonValueKind.False)
            {
                d = e.ValueKind == JsonValueKind.True ? 1 : 0;
            }
            else
            {
                return current ?? Activator.CreateInstance(type);
            }
            if (type == typeof(float))
            {
                return (float)d;
            }
            if (type == typeof(double))
            {
                return d;
            }
            return Convert.ChangeType(Math.Truncate(d), type, CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
