using System;
using System.Collections.Generic;
using System.Reflection;

namespace UIBinding
{
    /// <summary>
    /// Walks binding paths through contexts and finds the members they name.
    /// </summary>
    public static class BindingCore
    {
        private const BindingFlags InstanceMembers = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>
        /// The property (or collection, or nested context) at path; null when the last node names
        /// nothing.
        /// </summary>
        public static object FindProperty(IContext context, string path)
        {
            string name;
            var owner = FindOwner(context, path, out name);
            return owner.FindProperty(name);
        }

        /// <summary>
        /// Walks every node of path but the last, then lets nodeConverter turn the last node of
        /// the context reached into a T.
        /// </summary>
        public static T Find<T>(IContext context, string path, Func<IContext, string, T> nodeConverter)
        {
            string name;
            var owner = FindOwner(context, path, out name);
            return nodeConverter(owner, name);
        }

        /// <summary>
        /// A parameterless instance method of the context, public or not, e.g. OnTapClose.
        /// </summary>
        public static Action NodeToAction(IContext context, string name)
        {
            var method = context.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return method == null ? null : (Action)Delegate.CreateDelegate(typeof(Action), context, method);
        }

        /// <summary>
        /// An instance method of the context taking object[], public or not, e.g. OnTapTab(object[] param).
        /// </summary>
        public static Action<object[]> NodeToParamsAction(IContext context, string name)
        {
            var method = context.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(object[]) }, null);
            return method == null ? null : (Action<object[]>)Delegate.CreateDelegate(typeof(Action<object[]>), context, method);
        }

        public static Collection NodeToCollection(IContext context, string name)
        {
            return context.FindProperty(name) as Collection;
        }

        /// <summary>
        /// Path format: [/]node[/node]/name. Every node before the last must lead to a context,
        /// either directly or as the value of a property; otherwise the path is an error.
        /// </summary>
        private static IContext FindOwner(IContext context, string path, out string name)
        {
            var nodes = (path ?? string.Empty).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (nodes.Length == 0)
            {
                throw new ArgumentException("Empty binding path");
            }
            for (var i = 0; i < nodes.Length - 1; i++)
            {
                var node = context.FindProperty(nodes[i]);
                var property = node as Property;
                var next = (property != null ? property.GetObject() : node) as IContext;
                if (next == null)
                {
                    throw new ArgumentException("Path node " + nodes[i] + " of " + path + " is not a context");
                }
                context = next;
            }
            name = nodes[nodes.Length - 1];
            return context;
        }

        /// <summary>
        /// Finds what a context publishes under name, in this order: a property added at run time;
        /// the field _private{name}Property; a field marked [Bind(name)]; the field behind a
        /// property marked [Binding(name)] or [UIBinding(name)]; a field or property named name,
        /// {name}Property or _private{name} holding a Property, Collection or context.
        /// </summary>
        internal static object FindMember(object context, string name, Dictionary<string, Property> runtimeProperties)
        {
            Property runtime;
            if (runtimeProperties != null && runtimeProperties.TryGetValue(name, out runtime))
            {
                return runtime;
            }
            for (var type = context.GetType(); type != null && type != typeof(object); type = type.BaseType)
            {
                var field = type.GetField("_private" + name + "Property", InstanceMembers);
                if (field != null && typeof(Property).IsAssignableFrom(field.FieldType))
                {
                    return field.GetValue(context);
                }
            }
            for (var type = context.GetType(); type != null && type != typeof(object); type = type.BaseType)
            {
                foreach (var field in type.GetFields(InstanceMembers))
                {
                    var bind = (BindAttribute)Attribute.GetCustomAttribute(field, typeof(BindAttribute));
                    if (bind != null && bind.Name == name)
                    {
                        return field.GetValue(context);
                    }
                }
                foreach (var property in type.GetProperties(InstanceMembers))
                {
                    if (HasBindingName(property, name) && property.Name != name)
                    {
                        return FindMember(context, property.Name, null);
                    }
                }
            }
            foreach (var memberName in new[] { name, name + "Property", "_private" + name })
            {
                var value = GetBindable(context, memberName);
                if (value != null)
                {
                    return value;
                }
            }
            return null;
        }

        private static bool HasBindingName(PropertyInfo property, string name)
        {
            var binding = (BindingAttribute)Attribute.GetCustomAttribute(property, typeof(BindingAttribute));
            if (binding != null && binding.Name == name)
            {
                return true;
            }
            var uiBinding = (UIBindingAttribute)Attribute.GetCustomAttribute(property, typeof(UIBindingAttribute));
            return uiBinding != null && uiBinding.Name == name;
        }

        private static object GetBindable(object context, string memberName)
        {
            for (var type = context.GetType(); type != null && type != typeof(object); type = type.BaseType)
            {
                object value = null;
                var property = type.GetProperty(memberName, InstanceMembers);
                if (property != null && property.GetIndexParameters().Length == 0 && property.CanRead)
                {
                    value = property.GetValue(context, null);
                }
                else
                {
                    var field = type.GetField(memberName, InstanceMembers);
                    if (field != null)
                    {
                        value = field.GetValue(context);
                    }
                }
                if (value is Property || value is Collection || value is IContext)
                {
                    return value;
                }
            }
            return null;
        }

        internal static void SetPropertyValue(IContext context, string propertyName, object value)
        {
            var property = context.FindProperty(propertyName) as Property;
            if (property == null)
            {
                throw new ArgumentException("No property " + propertyName + " in " + context.GetType().Name);
            }
            property.SetObject(value);
        }

        internal static void AddProperty(ref Dictionary<string, Property> runtimeProperties, string propertyName, Type type)
        {
            if (runtimeProperties == null)
            {
                runtimeProperties = new Dictionary<string, Property>();
            }
            runtimeProperties[propertyName] = (Property)Activator.CreateInstance(typeof(Property<>).MakeGenericType(type));
        }
    }
}
