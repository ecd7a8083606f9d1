// Stand-in for the Unity engine: ScriptableObject (data assets made by CreateInstance or read from json).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        internal static readonly List<ScriptableObject> Live = new List<ScriptableObject>();

        /// <summary>
        /// Calling new here makes a plain instance that is not added to Live and logs nothing,
        /// unlike Unity, which warns that the object must be made with
        /// ScriptableObject.CreateInstance.
        /// </summary>
        public ScriptableObject()
        {
        }

        internal static ScriptableObject Construct(Type type)
        {
            try
            {
                var so = (ScriptableObject)Activator.CreateInstance(type, true);
                so.name = string.Empty;
                Live.Add(so);
                return so;
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException ?? e;
            }
        }

        /// <summary>Sends Awake and OnEnable, as Unity does when the instance is made or loaded.</summary>
        internal void Enable()
        {
            Messages.Call(this, "Awake");
            Messages.Call(this, "OnEnable");
        }

        internal override void OnDestroyNow()
        {
            base.OnDestroyNow();
            Live.RemoveAll(o => ReferenceEquals(o, this));
        }
    }

    /// <summary>Finds script types of the loaded assemblies by name.</summary>
    internal static class TypeFinder
    {
        static readonly Dictionary<(string, Type), Type> s_cache = new Dictionary<(string, Type), Type>();

        internal static Type Find(string name, Type baseType)
        {
            lock (s_cache)
            {
                if (s_cache.TryGetValue((name, baseType), out Type cached))
                {
                    return cached;
                }
                Type found = null;
                foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (asm.IsDynamic)
                    {
                        continue;
                    }
                    Type[] types;
                    try
                    {
                        types = asm.GetTypes();
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        types = e.Types;
                    }
                    foreach (Type t in types)
                    {
                        if (t != null && (t.Name == name || t.FullName == name) && baseType.IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition)
                        {
                            found = t;
                            break;
                        }
                    }
                    if (found != null)
                    {
                        break;
                    }
                }
                s_cache[(name, baseType)] = found;
                return found;
            }
        }
    }
}
