// Stand-in for the Unity engine: builds a prefab from its plain JSON view file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// A prefab file is a node: {"components": {"Type": {"field": value}}, "children": [node],
    /// "name", "active", "position": [x, y, z], "tag", "layer" (number or name)}; the root takes
    /// the file's name.
    /// A reference field's value is "/path" (an object of this prefab, "/" being its root), "@Name"
    /// (another prefab of the same bundle or folder) or, for art, any name (a blank placeholder);
    /// lists and arrays take JSON arrays, serializable classes JSON objects, enums their names.
    /// An event (a Button's m_OnClick, an InputField's m_OnValueChanged) takes the listeners the
    /// prefab saves with it: [{"target": "/path", "method": "Component.Method"}].
    /// </summary>
    internal static class PrefabReader
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        sealed class Context
        {
            internal GameObject Root;
            internal Func<string, Object> LoadPrefab;
            internal readonly List<(Component component, JsonElement fields)> Pending = new List<(Component, JsonElement)>();
        }

        internal static GameObject Read(string file, string name, Func<string, Object> loadPrefab)
        {
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
            {
                var context = new Context { LoadPrefab = loadPrefab };
                context.Root = Build(doc.RootElement, name, null, context);
                foreach (var (component, fields) in context.Pending)
                {
                    foreach (JsonProperty field in fields.EnumerateObject())
                    {
                        FieldInfo info = FindField(component.GetType(), field.Name);
                        if (info == null)
                        {
                            Debug.LogError($"Prefab {name}: {component.GetType().Name} has no field {field.Name}");
                            continue;
                        }
                        info.SetValue(component, Value(field.Value, info.FieldType, info.GetValue(component), context));
                    }
                }
                return context.Root;
            }
        }

        static GameObject Build(JsonElement node, string name, Transform parent, Context context)
        {
            GameObject go = GameObject.CreateAsset(node.TryGetProperty("name", out JsonElement n) ? n.GetString() : name);
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            if (node.TryGetProperty("components", out JsonElement components))
            {
                foreach (JsonProperty entry in components.EnumerateObject())
                {
                    Type type = TypeFinder.Find(entry.Name, typeof(Component));
                    if (type == null)
                    {
                        Debug.LogError($"Prefab {name}: no component type {entry.Name}");
                        continue;
                    }
                    Component c = go.GetComponent(type) is Component existing && existing.GetType() == type ? existing : go.AddComponent(type);
                    if (c != null && entry.Value.ValueKind == JsonValueKind.Object)
                    {
                        context.Pending.Add((c, entry.Value.Clone()));
                    }
                }
            }
            if (node.TryGetProperty("position", out JsonElement position))
            {
                go.transform.localPosition = (Vector3)Value(position, typeof(Vector3), null, context);
            }
            if (node.TryGetProperty("tag", out JsonElement tag))
            {
                go.tag = tag.GetString();
            }
            if (node.TryGetProperty("layer", out JsonElement layer))
            {
                go.layer = layer.ValueKind == JsonValueKind.String ? LayerMask.NameToLayer(layer.GetString()) : layer.GetInt32();
            }
            if (node.TryGetProperty("children", out JsonElement children))
            {
                foreach (JsonElement child in children.EnumerateArray())
                {
                    Build(child, "GameObject", go.transform, context);
                }
            }
            if (node.TryGetProperty("active", out JsonElement active) && !active.GetBoolean())
            {
                go.SetActive(false);
            }
            return go;
        }

        static FieldInfo FindField(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Fields);
                if (f != null)
                {
                    return f;
                }
            }
            return null;
        }

        static object Value(JsonElement e, Type type, object current, Context context)
        {
            if (e.ValueKind == JsonValueKind.Null)
            {
                return null;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                return Reference(e.GetString(), type, context);
            }
            if (typeof(Events.UnityEventBase).IsAssignableFrom(type))
            {
                var unityEvent = (Events.UnityEventBase)(current ?? Activator.CreateInstance(type));
                foreach (JsonElement call in e.EnumerateArray())
                {
                    string method = call.GetProperty("method").GetString();
                    int dot = method.LastIndexOf('.');
                    Type target = TypeFinder.Find(method.Substring(0, dot), typeof(Component));
                    unityEvent.AddPersistentListener(Reference(call.GetProperty("target").GetString(), target, context), method.Substring(dot + 1));
                }
                return unityEvent;
            }
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = e.EnumerateArray().Select(item => Value(item, element, null, context)).ToList();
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
                items.ForEach(item => list.Add(item));
                return list;
            }
            if (type.IsEnum)
            {
                return e.ValueKind == JsonValueKind.String ? Enum.Parse(type, e.GetString()) : Enum.ToObject(type, e.GetInt64());
            }
            if (type == typeof(Vector3) || type == typeof(Vector2))
            {
                float[] v = e.EnumerateArray().Select(x => x.GetSingle()).ToArray();
                return type == typeof(Vector2) ? (object)new Vector2(v[0], v[1]) : new Vector3(v[0], v[1], v[2]);
            }
            if (e.ValueKind == JsonValueKind.Object)
            {
                object target = current ?? Activator.CreateInstance(type, true);
                foreach (JsonProperty field in e.EnumerateObject())
                {
                    FieldInfo info = FindField(type, field.Name);
                    info.SetValue(target, Value(field.Value, info.FieldType, info.GetValue(target), context));
                }
                return target;
            }
            if (type == typeof(string))
            {
                return e.GetString();
            }
            if (type == typeof(bool))
            {
                return e.GetBoolean();
            }
            return Convert.ChangeType(e.GetDouble(), type, System.Globalization.CultureInfo.InvariantCulture);
        }

        static Object Reference(string value, Type type, Context context)
        {
            GameObject go;
            if (value.StartsWith("/"))
            {
                string path = value.Trim('/');
                Transform t = path.Length == 0 ? context.Root.transform : context.Root.transform.Find(path);
                if (t == null)
                {
                    Debug.LogError($"Prefab {context.Root.name}: no child {path}");
                    return null;
                }
                go = t.gameObject;
            }
            else if (value.StartsWith("@"))
            {
                go = context.LoadPrefab(value.Substring(1)) as GameObject;
            }
            else
            {
                return AssetReader.Read(null, value, type);
            }
            if (go == null || type == typeof(GameObject) || type == typeof(Object))
            {
                return go;
            }
            return go.GetComponent(type);
        }
    }
}
