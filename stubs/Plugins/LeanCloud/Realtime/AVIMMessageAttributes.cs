// Stands in for LeanCloud realtime's message attributes: a typed message's class name (only marked), type int and field names.
using System;

namespace LeanCloud.Realtime
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AVIMMessageClassNameAttribute : Attribute
    {
        public AVIMMessageClassNameAttribute(string className)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AVIMTypedMessageTypeIntAttribute : Attribute
    {
        public AVIMTypedMessageTypeIntAttribute(int typeInt)
        {
            TypeInteger = typeInt;
        }

        public int TypeInteger { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class AVIMMessageFieldNameAttribute : Attribute
    {
        public AVIMMessageFieldNameAttribute(string fieldName)
        {
            FieldName = fieldName;
        }

        public string FieldName { get; private set; }
    }
}
