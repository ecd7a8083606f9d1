// Stand-in for the Unity engine: Instantiate (copies a hierarchy with its components and fields, remapping internal references).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags InstanceFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();
        static readonly Assembly s_engine = typeof(Object).Assembly;

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsDead(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject sourceGo = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceGo == null)
            {
                return CloneAsset(original);
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneTree(sourceGo, map);
            clone.name = sourceGo.name + "(Clone)";
            SceneData scene = parent != null ? null : SceneRegistry.TargetScene;
            CopyAllFields(map);
            Transform t = clone.transform;
            if (parent != null)
            {
                t._parent = parent;
                parent._children.Add(t);
                t.OnTransformParentChangedInternal();
                if (worldSpace && !position.HasValue)
                {
                    Transform src = sourceGo.transform;
                    t.position = src.position;
                    t.rotation = src.rotation;
                }
            }
            else
            {
                SceneRegistry.AddRoot(clone, scene);
                Transform src = sourceGo.transform;
                if (src._parent != null)
                {
                    t.position = src.position;
                    t.rotation = src.rotation;
                    t.localScale = src.lossyScale;
                }
            }
            if (position.HasValue)
            {
                t.position = position.Value;
            }
            if (rotation.HasValue)
            {
                t.rotation = rotation.Value;
            }
            if (clone.activeInHierarchy)
            {
                LifeCycle.ActivationChanged(clone, true);
            }
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name, true);
            go._isAsset = false;
            go._activeSelf = source._activeSelf;
            go.tag = source.tag;
            go.layer = source.layer;
            go.isStatic = source.isStatic;
            go.hideFlags = source.hideFlags;
            map[source] = go;
            Transform srcT = source.transform;
            if (go._transform.GetType() != srcT.GetType())
            {
                go.SwapTransform(srcT.GetType());
            }
            map[srcT] = go._transform;
            go._transform.CopyPlacementFrom(srcT);
            for (int i = 1; i < source._components.Count; i++)
            {
                Component c = source._components[i];
                if (c._destroyed)
                {
                    continue;
                }
                Component copy = go.CreateComponent(c.GetType());
                if (c is Behaviour b)
                {
                    ((Behaviour)copy)._enabled = b._enabled;
                }
                go._components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in srcT._children)
            {
                GameObject childCopy = CloneTree(child._gameObject, map);
                childCopy._transform._parent = go._transform;
                go._transform._children.Add(childCopy._transform);
            }
            return go;
        }

        static void CopyAllFields(Dictionary<object, object> map)
        {
            var pairs = new List<KeyValuePair<object, object>>(map);
            var copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            foreach (KeyValuePair<object, object> pair in pairs)
            {
                if (pair.Key is Component)
                {
                    CopyFields(pair.Key, pair.Value, map, copies);
                }
            }
        }

        static Object CloneAsset(Object original)
        {
            Object copy;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (original is ScriptableObject)
            {
                copy = ScriptableObject.Construct(original.GetType());
                map[original] = copy;
                CopyFields(original, copy, map, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
                copy.name = original.name + "(Clone)";
                ((ScriptableObject)copy).Enable();
                return copy;
            }
            copy = (Object)RuntimeHelpers.GetUninitializedObject(original.GetType());
            map[original] = copy;
            CopyFields(original, copy, map, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
            copy.InitCopy(original.name + "(Clone)");
            return copy;
        }

        /// <summary>The fields copied for a type: all of an engine type's own state; what Unity serializes for a script's.</summary>
        static FieldInfo[] FieldsOf(Type type)
        {
            lock (s_fields)
            {
                if (s_fields.TryGetValue(type, out FieldInfo[] cached))
                {
                    return cached;
                }
                var list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour)
                    && t != typeof(Transform) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(InstanceFields))
                    {
                        if (t.Assembly == s_engine ? !f.IsNotSerialized : IsSerialized(f))
                        {
                            list.Add(f);
                        }
                    }
                }
                FieldInfo[] result = list.ToArray();
                s_fields[type] = result;
                return result;
            }
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsNotSerialized || f.IsLiteral)
            {
                return false;
            }
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
            {
                return false;
            }
            return IsSerializableType(f.FieldType);
        }

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && IsSerializableElement(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializableElement(t.GetGenericArguments()[0]);
            }
            return IsSerializableElement(t);
        }

        static bool IsSerializableElement(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return false;
            }
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract && !t.IsSealed || t.IsGenericTypeDefinition)
            {
                return false;
            }
            if (t.Assembly == s_engine)
            {
                return true;
            }
            return t.IsSerializable && !t.IsGenericType || t.IsSerializable && t.IsValueType;
        }

        static void CopyFields(object source, object target, Dictionary<object, object> map, Dictionary<object, object> copies)
        {
            foreach (FieldInfo f in FieldsOf(source.GetType()))
            {
                f.SetValue(target, CopyValue(f.GetValue(source), map, copies));
            }
        }

        static object CopyValue(object value, Dictionary<object, object> map, Dictionary<object, object> copies)
        {
            // A null field stays null in the copy, whereas Unity's serializer gives a field of a
            // custom serializable class a new instance instead of keeping null.
            if (value == null)
            {
                return null;
            }
            if (value is Object obj)
            {
                return map.TryGetValue(obj, out object mapped) ? mapped : obj;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string)
            {
                return value;
            }
            if (value is Delegate)
            {
                return null;
            }
            // Within one call, an object met twice is copied once and both fields then share that
            // copy, so shared references and cycles survive. Unity's serializer copies each
            // occurrence of a plain serializable class separately.
            if (copies.TryGetValue(value, out object done))
            {
                return done;
            }
            if (type.IsValueType)
            {
                if (!ContainsReferences(type))
                {
                    return value;
                }
                object boxed = RuntimeHelpers.GetUninitializedObject(type);
                CopyStructFields(value, boxed, map, copies);
                return boxed;
            }
            if (value is Array array)
            {
                Array result = Array.CreateInstance(type.GetElementType(), array.Length);
                copies[value] = result;
                for (int i = 0; i < array.Length; i++)
                {
                    result.SetValue(CopyValue(array.GetValue(i), map, copies), i);
                }
                return result;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                copies[value] = list;
                if (!typeof(Delegate).IsAssignableFrom(type.GetGenericArguments()[0]))
                {
                    foreach (object item in (IList)value)
                    {
                        list.Add(CopyValue(item, map, copies));
                    }
                }
                return list;
            }
            // Dictionaries are rebuilt entry by entry here, though Unity's serializer does not
            // copy dictionary fields at all.
            if (value is IDictionary dict && type.GetConstructor(Type.EmptyTypes) != null)
            {
                var result = (IDictionary)Activator.CreateInstance(type);
                copies[value] = result;
                foreach (DictionaryEntry e in dict)
                {
                    result[CopyValue(e.Key, map, copies)] = CopyValue(e.Value, map, copies);
                }
                return result;
            }
            // Every instance field of a serializable class is copied, private and NonSerialized
            // ones included. Unity copies only the fields it serializes and leaves the others as
            // the new object's constructor sets them.
            if (type.Assembly == s_engine || type.IsSerializable)
            {
                object copy = RuntimeHelpers.GetUninitializedObject(type);
                copies[value] = copy;
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(InstanceFields))
                    {
                        f.SetValue(copy, CopyValue(f.GetValue(value), map, copies));
                    }
                }
                return copy;
            }
            return value;
        }

        static void CopyStructFields(object source, object boxedTarget, Dictionary<object, object> map, Dictionary<object, object> copies)
        {
            foreach (FieldInfo f in source.GetType().GetFields(InstanceFields))
            {
                f.SetValue(boxedTarget, CopyValue(f.GetValue(source), map, copies));
            }
        }

        static readonly MethodInfo s_containsReferences = typeof(RuntimeHelpers).GetMethod(nameof(RuntimeHelpers.IsReferenceOrContainsReferences));

        static readonly Dictionary<Type, bool> s_hasReferences = new Dictionary<Type, bool>();

        static bool ContainsReferences(Type type)
        {
            lock (s_hasReferences)
            {
                if (!s_hasReferences.TryGetValue(type, out bool has))
                {
                    has = (bool)s_containsReferences.MakeGenericMethod(type).Invoke(null, null);
                    s_hasReferences[type] = has;
                }
                return has;
            }
        }
    }
}
