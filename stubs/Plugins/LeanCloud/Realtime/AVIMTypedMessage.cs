// Stands in for LeanCloud realtime's AVIMTypedMessage: a JSON message holding its type int, its text and every property marked AVIMMessageFieldName.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace LeanCloud.Realtime
{
    public class AVIMTypedMessage : AVIMMessage
    {
        internal const string TypeField = "_lctype";
        private const string TextField = "_lctext";

        public string TextContent { get; set; }

        internal static int TypeIntOf(Type type)
        {
            AVIMTypedMessageTypeIntAttribute attribute = type.GetCustomAttribute<AVIMTypedMessageTypeIntAttribute>(true);
            return attribute == null ? 0 : attribute.TypeInteger;
        }

        public override string Serialize()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream))
                {
                    writer.WriteStartObject();
                    writer.WriteNumber(TypeField, TypeIntOf(GetType()));
                    if (TextContent != null)
                    {
                        writer.WriteString(TextField, TextContent);
                    }
                    foreach (PropertyInfo property in GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
                    {
                        AVIMMessageFieldNameAttribute field = property.GetCustomAttribute<AVIMMessageFieldNameAttribute>(true);
                        if (field != null && property.CanRead)
                        {
                            writer.WritePropertyName(field.FieldName);
                            WriteValue(writer, property.GetValue(this));
                        }
                    }
                    writer.WriteEndObject();
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public override void Deserialize(string msgStr)
        {
            using (JsonDocument document = JsonDocument.Parse(msgStr))
            {
                JsonElement root = document.RootElement;
                JsonElement text;
                if (root.TryGetProperty(TextField, out text) && text.ValueKind == JsonValueKind.String)
                {
                    TextContent = text.GetString();
                }
                foreach (PropertyInfo property in GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
                {
                    AVIMMessageFieldNameAttribute field = property.GetCustomAttribute<AVIMMessageFieldNameAttribute>(true);
                    JsonElement value;
                    if (field != null && property.CanWrite && root.TryGetProperty(field.FieldName, out value))
                    {
                        property.SetValue(this, ReadValue(value, property.PropertyType));
                    }
                }
            }
        }

        private static void WriteValue(Utf8JsonWriter writer, object value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            if (value is Enum)
            {
                value = Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()), CultureInfo.InvariantCulture);
            }
            switch (Type.GetTypeCode(value.GetType()))
            {
                case TypeCode.Boolean:
                    writer.WriteBooleanValue((bool)value);
                    break;
                case TypeCode.Byte:
                case TypeCode.SByte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                    writer.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
                    break;
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                case TypeCode.UInt64:
                    writer.WriteNumberValue(Convert.ToDouble(value, CultureInfo.InvariantCulture));
                    break;
                default:
                    writer.WriteStringValue(Convert.ToString(value, CultureInfo.InvariantCulture));
                    break;
            }
        }

        private static object ReadValue(JsonElement element, Type type)
        {
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            switch (element.ValueKind)
            {
                case JsonValueKind.Null:
                case JsonValueKind.Undefined:
                    return target.IsValueType && target == type ? Activator.CreateInstance(type) : null;
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return Convert.ChangeType(element.GetBoolean(), target, CultureInfo.InvariantCulture);
                case JsonValueKind.Number:
                    long whole;
                    object number = element.TryGetInt64(out whole) ? (object)whole : element.GetDouble();
                    if (target.IsEnum)
                    {
                        return Enum.ToObject(target, Convert.ToInt64(number, CultureInfo.InvariantCulture));
                    }
                    return Convert.ChangeType(number, target, CultureInfo.InvariantCulture);
                case JsonValueKind.String:
                    string text = element.GetString();
                    if (target.IsEnum)
                    {
                        return Enum.Parse(target, text);
                    }
                    return target == typeof(string) ? text : Convert.ChangeType(text, target, CultureInfo.InvariantCulture);
                default:
                    return target == typeof(string) ? element.GetRawText() : null;
            }
        }
    }
}
