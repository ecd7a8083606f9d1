// Stands in for ExitGames.Client.Photon.Protocol (Photon3Unity3D): big-endian primitives, custom type registry and a small own binary format for event content.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace ExitGames.Client.Photon
{
    /// <summary>
    /// A value of a registered custom type given as its type code and serialized bytes, as a
    /// server writes one without knowing the client's type; it is read back as that type.
    /// </summary>
    internal sealed class CustomTypeValue
    {
        internal CustomTypeValue(byte code, byte[] data)
        {
            Code = code;
            Data = data;
        }

        internal byte Code { get; private set; }

        internal byte[] Data { get; private set; }
    }

    public static class Protocol
    {
        /// <summary>
        /// These tag bytes belong to this stub's own format, not to Photon's wire protocol, so
        /// bytes from Serialize here differ from the library's output and can only be read back by
        /// this stub's Deserialize.
        /// </summary>
        private const byte TagNull = 0;
        private const byte TagBool = 1;
        private const byte TagByte = 2;
        private const byte TagShort = 3;
        private const byte TagInt = 4;
        private const byte TagLong = 5;
        private const byte TagFloat = 6;
        private const byte TagDouble = 7;
        private const byte TagString = 8;
        private const byte TagByteArray = 9;
        private const byte TagArray = 10;
        private const byte TagObjectArray = 11;
        private const byte TagHashtable = 12;
        private const byte TagDictionary = 13;
        private const byte TagCustom = 14;

        private sealed class CustomType
        {
            internal Type Type;
            internal byte Code;
            internal SerializeStreamMethod Serialize;
            internal DeserializeStreamMethod Deserialize;
        }

        private static readonly object RegistryLock = new object();
        private static readonly Dictionary<Type, CustomType> TypeDict = new Dictionary<Type, CustomType>();
        private static readonly Dictionary<byte, CustomType> CodeDict = new Dictionary<byte, CustomType>();

        static Protocol()
        {
            // The library's Protocol starts with no engine types registered, but this stub
            // registers these three when the class loads, so a later TryRegisterType with one of
            // these types or codes returns false.
            TryRegisterType(typeof(Vector2), (byte)'W', SerializeVector2, DeserializeVector2);
            TryRegisterType(typeof(Vector3), (byte)'V', SerializeVector3, DeserializeVector3);
            TryRegisterType(typeof(Quaternion), (byte)'Q', SerializeQuaternion, DeserializeQuaternion);
        }

        public static bool TryRegisterType(Type type, byte typeCode, SerializeStreamMethod serializeFunction, DeserializeStreamMethod deserializeFunction)
        {
            lock (RegistryLock)
            {
                if (TypeDict.ContainsKey(type) || CodeDict.ContainsKey(typeCode))
                {
                    return false;
                }
                CustomType customType = new CustomType { Type = type, Code = typeCode, Serialize = serializeFunction, Deserialize = deserializeFunction };
                TypeDict.Add(type, customType);
                CodeDict.Add(typeCode, customType);
                return true;
            }
        }

        #region primitives

        public static void Serialize(short value, byte[] target, ref int targetOffset)
        {
            target[targetOffset++] = (byte)(value >> 8);
            target[targetOffset++] = (byte)value;
        }

        public static void Serialize(int value, byte[] target, ref int targetOffset)
        {
            target[targetOffset++] = (byte)(value >> 24);
            target[targetOffset++] = (byte)(value >> 16);
            target[targetOffset++] = (byte)(value >> 8);
            target[targetOffset++] = (byte)value;
        }

        public static void Serialize(float value, byte[] target, ref int targetOffset)
        {
            Serialize(BitConverter.SingleToInt32Bits(value), target, ref targetOffset);
        }

        public static void Deserialize(out short value, byte[] source, ref int offset)
        {
            value = (short)((source[offset] << 8) | source[offset + 1]);
            offset += 2;
        }

        public static void Deserialize(out int value, byte[] source, ref int offset)
        {
            value = (source[offset] << 24) | (source[offset + 1] << 16) | (source[offset + 2] << 8) | source[offset + 3];
            offset += 4;
        }

        public static void Deserialize(out float value, byte[] source, ref int offset)
        {
            int bits;
            Deserialize(out bits, source, ref offset);
            value = BitConverter.Int32BitsToSingle(bits);
        }

        #endregion

        #region objects

        public static byte[] Serialize(object obj)
        {
            StreamBuffer stream = new StreamBuffer(64);
            WriteValue(stream, obj);
            return stream.ToArray();
        }

        public static object Deserialize(byte[] serializedData)
        {
            StreamBuffer stream = new StreamBuffer(serializedData);
            return ReadValue(stream);
        }

        private static CustomType FindCustom(Type type)
        {
            lock (RegistryLock)
            {
                CustomType customType;
                return TypeDict.TryGetValue(type, out customType) ? customType : null;
            }
        }

        private static CustomType FindCustom(byte code)
        {
            lock (RegistryLock)
            {
                CustomType customType;
                if (!CodeDict.TryGetValue(code, out customType))
                {
                    throw new InvalidOperationException("Protocol: no custom type registered for code " + code);
                }
                return customType;
            }
        }

        private static void WriteValue(StreamBuffer stream, object value)
        {
            if (value == null)
            {
                stream.WriteByte(TagNull);
                return;
            }
            Type type = value.GetType();
            if (type.IsEnum)
            {
                WriteValue(stream, Convert.ChangeType(value, Enum.GetUnderlyingType(type)));
                return;
            }
            if (value is CustomTypeValue)
            {
                CustomTypeValue raw = (CustomTypeValue)value;
                stream.WriteByte(TagCustom);
                stream.WriteByte(raw.Code);
                WriteShort(stream, (short)raw.Data.Length);
                stream.Write(raw.Data, 0, raw.Data.Length);
                return;
            }
            if (value is CustomTypeValue[])
            {
                CustomTypeValue[] items = (CustomTypeValue[])value;
                stream.WriteByte(TagArray);
                stream.WriteByte(TagCustom);
                stream.WriteByte(items.Length > 0 ? items[0].Code : (byte)0);
                WriteInt(stream, items.Length);
                foreach (CustomTypeValue item in items)
                {
                    WriteValue(stream, item);
                }
                return;
            }
            CustomType customType = FindCustom(type);
            if (customType != null)
            {
                stream.WriteByte(TagCustom);
                stream.WriteByte(customType.Code);
                StreamBuffer payload = new StreamBuffer(32);
                short length = customType.Serialize(payload, value);
                WriteShort(stream, length);
                stream.Write(payload.ToArray(), 0, length);
                return;
            }
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean:
                    stream.WriteByte(TagBool);
                    stream.WriteByte((bool)value ? (byte)1 : (byte)0);
                    return;
                case TypeCode.Byte:
                    stream.WriteByte(TagByte);
                    stream.WriteByte((byte)value);
                    return;
                case TypeCode.Int16:
                    stream.WriteByte(TagShort);
                    WriteShort(stream, (short)value);
                    return;
                case TypeCode.Int32:
                    stream.WriteByte(TagInt);
                    WriteInt(stream, (int)value);
                    return;
                case TypeCode.Int64:
                    stream.WriteByte(TagLong);
                    WriteLong(stream, (long)value);
                    return;
                case TypeCode.Single:
                    stream.WriteByte(TagFloat);
                    WriteInt(stream, BitConverter.SingleToInt32Bits((float)value));
                    return;
                case TypeCode.Double:
                    stream.WriteByte(TagDouble);
                    WriteLong(stream, BitConverter.DoubleToInt64Bits((double)value));
                    return;
                case TypeCode.String:
                    stream.WriteByte(TagString);
                    byte[] text = Encoding.UTF8.GetBytes((string)value);
                    WriteInt(stream, text.Length);
                    stream.Write(text, 0, text.Length);
                    return;
            }
            if (value is byte[])
            {
                byte[] bytes = (byte[])value;
                stream.WriteByte(TagByteArray);
                WriteInt(stream, bytes.Length);
                stream.Write(bytes, 0, bytes.Length);
                return;
            }
            if (type == typeof(object[]))
            {
                object[] items = (object[])value;
                stream.WriteByte(TagObjectArray);
                WriteInt(stream, items.Length);
                foreach (object item in items)
                {
                    WriteValue(stream, item);
                }
                return;
            }
            if (value is Array)
            {
                Array array = (Array)value;
                stream.WriteByte(TagArray);
                WriteTypeDesc(stream, type.GetElementType());
                WriteInt(stream, array.Length);
                foreach (object item in array)
                {
                    WriteValue(stream, item);
                }
                return;
            }
            if (value is Hashtable)
            {
                Hashtable table = (Hashtable)value;
                stream.WriteByte(TagHashtable);
                WriteInt(stream, table.Count);
                foreach (KeyValuePair<object, object> pair in table)
                {
                    WriteValue(stream, pair.Key);
                    WriteValue(stream, pair.Value);
                }
                return;
            }
            if (value is IDictionary && type.IsGenericType)
            {
                IDictionary dictionary = (IDictionary)value;
                Type[] args = type.GetGenericArguments();
                stream.WriteByte(TagDictionary);
                WriteTypeDesc(stream, args[0]);
                WriteTypeDesc(stream, args[1]);
                WriteInt(stream, dictionary.Count);
                foreach (DictionaryEntry entry in dictionary)
                {
                    WriteValue(stream, entry.Key);
                    WriteValue(stream, entry.Value);
                }
                return;
            }
            throw new ArgumentException("Protocol: cannot serialize type " + type.FullName);
        }

        private static object ReadValue(StreamBuffer stream)
        {
            byte tag = stream.ReadByte();
            switch (tag)
            {
                case TagNull:
                    return null;
                case TagBool:
                    return stream.ReadByte() != 0;
                case TagByte:
                    return stream.ReadByte();
                case TagShort:
                    return ReadShort(stream);
                case TagInt:
                    return ReadInt(stream);
                case TagLong:
                    return ReadLong(stream);
                case TagFloat:
                    return BitConverter.Int32BitsToSingle(ReadInt(stream));
                case TagDouble:
                    return BitConverter.Int64BitsToDouble(ReadLong(stream));
                case TagString:
                    return Encoding.UTF8.GetString(ReadBytes(stream, ReadInt(stream)));
                case TagByteArray:
                    return ReadBytes(stream, ReadInt(stream));
                case TagObjectArray:
                {
                    object[] items = new object[ReadInt(stream)];
                    for (int i = 0; i < items.Length; i++)
                    {
                        items[i] = ReadValue(stream);
                    }
                    return items;
                }
                case TagArray:
                {
                    Type elementType = ReadTypeDesc(stream);
                    Array array = Array.CreateInstance(elementType, ReadInt(stream));
                    for (int i = 0; i < array.Length; i++)
                    {
                        array.SetValue(ReadValue(stream), i);
                    }
                    return array;
                }
                case TagHashtable:
                {
                    int count = ReadInt(stream);
                    Hashtable table = new Hashtable(count);
                    for (int i = 0; i < count; i++)
                    {
                        object key = ReadValue(stream);
                        table[key] = ReadValue(stream);
                    }
                    return table;
                }
                case TagDictionary:
                {
                    Type keyType = ReadTypeDesc(stream);
                    Type valueType = ReadTypeDesc(stream);
                    IDictionary dictionary = (IDictionary)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(keyType, valueType));
                    int count = ReadInt(stream);
                    for (int i = 0; i < count; i++)
                    {
                        object key = ReadValue(stream);
                        dictionary[key] = ReadValue(stream);
                    }
                    return dictionary;
                }
                case TagCustom:
                {
                    CustomType customType = FindCustom(stream.ReadByte());
                    short length = ReadShort(stream);
                    StreamBuffer payload = new StreamBuffer(ReadBytes(stream, length));
                    return customType.Deserialize(payload, length);
                }
            }
            throw new InvalidOperationException("Protocol: unknown type tag " + tag);
        }

        private static void WriteTypeDesc(StreamBuffer stream, Type type)
        {
            if (type.IsEnum)
            {
                type = Enum.GetUnderlyingType(type);
            }
            CustomType customType = FindCustom(type);
            if (customType != null)
            {
                stream.WriteByte(TagCustom);
                stream.WriteByte(customType.Code);
                return;
            }
            if (type == typeof(object)) { stream.WriteByte(TagNull); return; }
            if (type == typeof(bool)) { stream.WriteByte(TagBool); return; }
            if (type == typeof(byte)) { stream.WriteByte(TagByte); return; }
            if (type == typeof(short)) { stream.WriteByte(TagShort); return; }
            if (type == typeof(int)) { stream.WriteByte(TagInt); return; }
            if (type == typeof(long)) { stream.WriteByte(TagLong); return; }
            if (type == typeof(float)) { stream.WriteByte(TagFloat); return; }
            if (type == typeof(double)) { stream.WriteByte(TagDouble); return; }
            if (type == typeof(string)) { stream.WriteByte(TagString); return; }
            if (type == typeof(byte[])) { stream.WriteByte(TagByteArray); return; }
            if (type == typeof(object[])) { stream.WriteByte(TagObjectArray); return; }
            if (type == typeof(Hashtable)) { stream.WriteByte(TagHashtable); return; }
            if (type.IsArray)
            {
                stream.WriteByte(TagArray);
                WriteTypeDesc(stream, type.GetElementType());
                return;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                Type[] args = type.GetGenericArguments();
                stream.WriteByte(TagDictionary);
                WriteTypeDesc(stream, args[0]);
                WriteTypeDesc(stream, args[1]);
                return;
            }
            throw new ArgumentException("Protocol: cannot serialize type " + type.FullName);
        }

        private static Type ReadTypeDesc(StreamBuffer stream)
        {
            byte tag = stream.ReadByte();
            switch (tag)
            {
                case TagNull: return typeof(object);
                case TagBool: return typeof(bool);
                case TagByte: return typeof(byte);
                case TagShort: return typeof(short);
                case TagInt: return typeof(int);
                case TagLong: return typeof(long);
                case TagFloat: return typeof(float);
                case TagDouble: return typeof(double);
                case TagString: return typeof(string);
                case TagByteArray: return typeof(byte[]);
                case TagObjectArray: return typeof(object[]);
                case TagHashtable: return typeof(Hashtable);
                case TagArray: return ReadTypeDesc(stream).MakeArrayType();
                case TagDictionary:
                    Type keyType = ReadTypeDesc(stream);
                    return typeof(Dictionary<,>).MakeGenericType(keyType, ReadTypeDesc(stream));
                case TagCustom: return FindCustom(stream.ReadByte()).Type;
            }
            throw new InvalidOperationException("Protocol: unknown type tag " + tag);
        }

        private static void WriteShort(StreamBuffer stream, short value)
        {
            byte[] bytes = new byte[2];
            int offset = 0;
            Serialize(value, bytes, ref offset);
            stream.Write(bytes, 0, 2);
        }

        private static void WriteInt(StreamBuffer stream, int value)
        {
            byte[] bytes = new byte[4];
            int offset = 0;
            Serialize(value, bytes, ref offset);
            stream.Write(bytes, 0, 4);
        }

        private static void WriteLong(StreamBuffer stream, long value)
        {
            WriteInt(stream, (int)(value >> 32));
            WriteInt(stream, (int)value);
        }

        private static short ReadShort(StreamBuffer stream)
        {
            short value;
            int offset = 0;
            Deserialize(out value, ReadBytes(stream, 2), ref offset);
            return value;
        }

        private static int ReadInt(StreamBuffer stream)
        {
            int value;
            int offset = 0;
            Deserialize(out value, ReadBytes(stream, 4), ref offset);
            return value;
        }

        private static long ReadLong(StreamBuffer stream)
        {
            long high = ReadInt(stream);
            long low = (uint)ReadInt(stream);
            return (high << 32) | low;
        }

        private static byte[] ReadBytes(StreamBuffer stream, int count)
        {
            byte[] bytes = new byte[count];
            if (stream.Read(bytes, 0, count) != count)
            {
                throw new InvalidOperationException("Protocol: data ends early");
            }
            return bytes;
        }

        #endregion

        #region engine types

        private static short SerializeFloats(StreamBuffer outStream, params float[] values)
        {
            byte[] bytes = new byte[values.Length * 4];
            int offset = 0;
            foreach (float value in values)
            {
                Serialize(value, bytes, ref offset);
            }
            outStream.Write(bytes, 0, bytes.Length);
            return (short)bytes.Length;
        }

        private static float[] DeserializeFloats(StreamBuffer inStream, int count)
        {
            byte[] bytes = ReadBytes(inStream, count * 4);
            float[] values = new float[count];
            int offset = 0;
            for (int i = 0; i < count; i++)
            {
                Deserialize(out values[i], bytes, ref offset);
            }
            return values;
        }

        private static short SerializeVector2(StreamBuffer outStream, object customObject)
        {
            Vector2 v = (Vector2)customObject;
            return SerializeFloats(outStream, v.x, v.y);
        }

        private static object DeserializeVector2(StreamBuffer inStream, short length)
        {
            float[] f = DeserializeFloats(inStream, 2);
            return new Vector2(f[0], f[1]);
        }

        private static short SerializeVector3(StreamBuffer outStream, object customObject)
        {
            Vector3 v = (Vector3)customObject;
            return SerializeFloats(outStream, v.x, v.y, v.z);
        }

        private static object DeserializeVector3(StreamBuffer inStream, short length)
        {
            float[] f = DeserializeFloats(inStream, 3);
            return new Vector3(f[0], f[1], f[2]);
        }

        private static short SerializeQuaternion(StreamBuffer outStream, object customObject)
        {
            Quaternion q = (Quaternion)customObject;
            return SerializeFloats(outStream, q.w, q.x, q.y, q.z);
        }

        private static object DeserializeQuaternion(StreamBuffer inStream, short length)
        {
            float[] f = DeserializeFloats(inStream, 4);
            return new Quaternion(f[1], f[2], f[3], f[0]);
        }

        #endregion
    }
}
