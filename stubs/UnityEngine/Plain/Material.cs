// Stand-in for the Unity engine: Shader, Material and MaterialPropertyBlock (property stores; nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        private static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();
        private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        public Shader() { }

        /// <summary>
        /// Fixed at 2000 for every shader in this stub, unlike Unity, which takes the queue from
        /// the shader's own tags.
        /// </summary>
        public int renderQueue => 2000;

        public static int PropertyToID(string name)
        {
            lock (s_Ids)
            {
                if (!s_Ids.TryGetValue(name ?? string.Empty, out int id))
                {
                    id = s_Ids.Count + 1;
                    s_Ids[name ?? string.Empty] = id;
                }
                return id;
            }
        }

        // Every name resolves to one shader object of that name.
        public static Shader Find(string name)
        {
            // Only a null or empty name gives null in this stub; Unity also returns null for a
            // name that matches no shader, while any other name here makes a new shader.
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            lock (s_Shaders)
            {
                if (!s_Shaders.TryGetValue(name, out Shader shader) || shader == null)
                {
                    shader = new Shader { name = name };
                    s_Shaders[name] = shader;
                }
                return shader;
            }
        }
    }

    // Values by property id, as materials and property blocks keep them.
    internal sealed class PropertyStore
    {
        public readonly Dictionary<int, object> Values = new Dictionary<int, object>();
        public readonly HashSet<string> Keywords = new HashSet<string>();

        public void Set(int id, object value) => Values[id] = value;

        public T Get<T>(int id, T fallback) => Values.TryGetValue(id, out object v) && v is T t ? t : fallback;

        public void CopyFrom(PropertyStore other)
        {
            Values.Clear();
            foreach (KeyValuePair<int, object> kv in other.Values)
            {
                Values[kv.Key] = kv.Value;
            }
            Keywords.Clear();
            Keywords.UnionWith(other.Keywords);
        }
    }

    public class Material : Object
    {
        internal readonly PropertyStore m_Props = new PropertyStore();
        private static readonly int s_Color = Shader.PropertyToID("_Color");
        private static readonly int s_MainTex = Shader.PropertyToID("_MainTex");

        public Material() { }

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : string.Empty;
        }

        public Material(Material source)
        {
            if (source != null)
            {
                shader = source.shader;
                name = source.name;
                m_RenderQueue = source.m_RenderQueue;
                m_Props.CopyFrom(source.m_Props);
            }
        }

        public Shader shader { get; set; }

        private int m_RenderQueue = -1;

        public int renderQueue
        {
            get => m_RenderQueue >= 0 ? m_RenderQueue : shader != null ? shader.renderQueue : 2000;
            set => m_RenderQueue = value;
        }

        public Color color
        {
            get => GetColor(s_Color);
            set => SetColor(s_Color, value);
        }

        public Texture mainTexture
        {
            get => GetTexture(s_MainTex);
            set => SetTexture(s_MainTex, value);
        }

        public Vector2 mainTextureOffset
        {
            get => GetTextureOffset("_MainTex");
            set => SetTextureOffset("_MainTex", value);
        }

        public Vector2 mainTextureScale
        {
            get => GetTextureScale("_MainTex");
            set => SetTextureScale("_MainTex", value);
        }

        public string[] shaderKeywords
        {
            get => new List<string>(m_Props.Keywords).ToArray();
            set
            {
                m_Props.Keywords.Clear();
                if (value != null)
                {
                    m_Props.Keywords.UnionWith(value);
                }
            }
        }

        public void EnableKeyword(string keyword) => m_Props.Keywords.Add(keyword);
        public void DisableKeyword(string keyword) => m_Props.Keywords.Remove(keyword);

        /// <summary>
        /// Always true in this stub, unlike Unity, which returns false when the material's shader
        /// has no property of that name.
        /// </summary>
        public bool HasProperty(string name) => true;
        public bool HasProperty(int nameID) => true;

        public void SetColor(string name, Color value) => m_Props.Set(Shader.PropertyToID(name), value);
        public void SetColor(int nameID, Color value) => m_Props.Set(nameID, value);
        public Color GetColor(string name) => GetColor(Shader.PropertyToID(name));
        public Color GetColor(int nameID) => m_Props.Get(nameID, nameID == s_Color ? Color.white : default(Color));

        public void SetFloat(string name, float value) => m_Props.Set(Shader.PropertyToID(name), value);
        public void SetFloat(int nameID, float value) => m_Props.Set(nameID, value);
        public float GetFloat(string name) => m_Props.Get(Shader.PropertyToID(name), 0f);
        public float GetFloat(int nameID) => m_Props.Get(nameID, 0f);

        public void SetVector(string name, Vector4 value) => m_Props.Set(Shader.PropertyToID(name), value);
        public void SetVector(int nameID, Vector4 value) => m_Props.Set(nameID, value);

        public void SetTexture(string name, Texture value) => m_Props.Set(Shader.PropertyToID(name), value);
        public void SetTexture(int nameID, Texture value) => m_Props.Set(nameID, value);
        public Texture GetTexture(string name) => m_Props.Get<Texture>(Shader.PropertyToID(name), null);
        public Texture GetTexture(int nameID) => m_Props.Get<Texture>(nameID, null);

        public void SetTextureOffset(string name, Vector2 value) => SetTextureOffset(Shader.PropertyToID(name), value);
        public void SetTextureOffset(int nameID, Vector2 value) => m_Props.Set(Shader.PropertyToID(nameID + "_ST_Offset"), value);
        public Vector2 GetTextureOffset(string name) => m_Props.Get(Shader.PropertyToID(Shader.PropertyToID(name) + "_ST_Offset"), Vector2.zero);
        public void SetTextureScale(string name, Vector2 value) => m_Props.Set(Shader.PropertyToID(name + "_ST_Scale"), value);
        public Vector2 GetTextureScale(string name) => m_Props.Get(Shader.PropertyToID(name + "_ST_Scale"), Vector2.one);

        public void Lerp(Material start, Material end, float t)
        {
            foreach (KeyValuePair<int, object> kv in start.m_Props.Values)
            {
                if (kv.Value is float a && end.m_Props.Values.TryGetValue(kv.Key, out object bo) && bo is float b)
                {
                    m_Props.Set(kv.Key, Mathf.Lerp(a, b, t));
                }
                else if (kv.Value is Color ca && end.m_Props.Values.TryGetValue(kv.Key, out object cbo) && cbo is Color cb)
                {
                    m_Props.Set(kv.Key, Color.Lerp(ca, cb, t));
                }
            }
        }
    }

    public sealed class MaterialPropertyBlock
    {
        internal readonly PropertyStore m_Props = new PropertyStore();

        public void Clear() => m_Props.Values.Clear();

        public void SetColor(string name, Color value) => m_Props.Set(Shader.PropertyToID(name), value);
        public void SetColor(int nameID, Color value) => m_Props.Set(nameID, value);
        public Color GetColor(string name) => m_Props.Get(Shader.PropertyToID(name), default(Color));
        public Color GetColor(int nameID) => m_Props.Get(nameID, default(Color));
        public void SetFloat(string name, float value) => m_Props.Set(Shader.PropertyToID(name), value);
        public void SetFloat(int nameID, float value) => m_Props.Set(nameID, value);
        public float GetFloat(string name) => m_Props.Get(Shader.PropertyToID(name), 0f);
        public float GetFloat(int nameID) => m_Props.Get(nameID, 0f);
        public void SetVector(string name, Vector4 value) => m_Props.Set(Shader.PropertyToID(name), value);
        public void SetVector(int nameID, Vector4 value) => m_Props.Set(nameID, value);
        public void SetTexture(string name, Texture value) => m_Props.Set(Shader.PropertyToID(name), value);
        public void SetTexture(int nameID, Texture value) => m_Props.Set(nameID, value);
        public Texture GetTexture(string name) => m_Props.Get<Texture>(Shader.PropertyToID(name), null);
        public Texture GetTexture(int nameID) => m_Props.Get<Texture>(nameID, null);
    }
}
