// Stand-in for the Unity engine: renderers (keep their materials and settings; draw nothing).
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material[] m_SharedMaterials = new Material[0];
        private bool m_Instanced;
        private MaterialPropertyBlock m_Block;

        public bool enabled { get; set; } = true;
        /// <summary>
        /// In this stub, isVisible is true whenever the renderer is enabled and its object is
        /// active. In Unity, isVisible is true only while some camera, including the scene view,
        /// can see the renderer.
        /// </summary>
        public bool isVisible => enabled && gameObject != null && gameObject.activeInHierarchy;
        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
        public bool receiveShadows { get; set; } = true;
        public LightProbeUsage lightProbeUsage { get; set; } = LightProbeUsage.BlendProbes;
        public ReflectionProbeUsage reflectionProbeUsage { get; set; } = ReflectionProbeUsage.BlendProbes;
        public bool useLightProbes
        {
            get => lightProbeUsage != LightProbeUsage.Off;
            set => lightProbeUsage = value ? LightProbeUsage.BlendProbes : LightProbeUsage.Off;
        }

        public int lightmapIndex { get; set; } = -1;
        public Vector4 lightmapScaleOffset { get; set; } = new Vector4(1f, 1f, 0f, 0f);
        public Matrix4x4 localToWorldMatrix => transform != null ? transform.localToWorldMatrix : Matrix4x4.identity;
        public Matrix4x4 worldToLocalMatrix => transform != null ? transform.worldToLocalMatrix : Matrix4x4.identity;

        internal virtual Bounds LocalBounds => new Bounds(Vector3.zero, Vector3.zero);

        public Bounds bounds
        {
            get
            {
                Transform t = transform;
                Bounds local = LocalBounds;
                if (t == null)
                {
                    return local;
                }
                Vector3 h = local.extents;
                var b = new Bounds(t.TransformPoint(local.center), Vector3.zero);
                for (int i = 0; i < 8; i++)
                {
                    b.Encapsulate(t.TransformPoint(local.center + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z)));
                }
                return b;
            }
        }

        public Material sharedMaterial
        {
            get => m_SharedMaterials.Length > 0 ? m_SharedMaterials[0] : null;
            set
            {
                if (m_SharedMaterials.Length == 0)
                {
                    m_SharedMaterials = new Material[1];
                }
                m_SharedMaterials[0] = value;
            }
        }

        public Material[] sharedMaterials
        {
            get => (Material[])m_SharedMaterials.Clone();
            set => m_SharedMaterials = value != null ? (Material[])value.Clone() : new Material[0];
        }

        // The first read gives this renderer its own copies of the shared materials, as Unity does.
        private void InstantiateMaterials()
        {
            if (m_Instanced)
            {
                return;
            }
            m_Instanced = true;
            for (int i = 0; i < m_SharedMaterials.Length; i++)
            {
                Material src = m_SharedMaterials[i];
                if (src != null)
                {
                    m_SharedMaterials[i] = new Material(src) { name = src.name + " (Instance)" };
                }
            }
        }

        public Material material
        {
            get
            {
                InstantiateMaterials();
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                m_Instanced = true;
            }
        }

        public Material[] materials
        {
            get
            {
                InstantiateMaterials();
                return sharedMaterials;
            }
            set
            {
                sharedMaterials = value;
                m_Instanced = true;
            }
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            if (properties == null)
            {
                m_Block = null;
                return;
            }
            m_Block = new MaterialPropertyBlock();
            m_Block.m_Props.CopyFrom(properties.m_Props);
        }

        public void GetPropertyBlock(MaterialPropertyBlock dest)
        {
            if (m_Block != null)
            {
                dest.m_Props.CopyFrom(m_Block.m_Props);
            }
            else
            {
                dest.Clear();
            }
        }
    }

    public class MeshRenderer : Renderer
    {
        internal override Bounds LocalBounds
        {
            get
            {
                MeshFilter f = gameObject != null ? gameObject.GetComponent<MeshFilter>() : null;
                return f != null && f.sharedMesh != null ? f.sharedMesh.bounds : base.LocalBounds;
            }
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public Vector2 size { get; set; }

        internal override Bounds LocalBounds => sprite != null ? sprite.bounds : base.LocalBounds;
    }

    public sealed class TrailRenderer : Renderer
    {
        /// <summary>
        /// No point is ever added in this stub, so Clear has nothing to remove and nothing is
        /// drawn. Unity's trail records positions as its object moves.
        /// </summary>
        private readonly List<Vector3> m_Points = new List<Vector3>();

        public float time { get; set; } = 5f;
        public Color startColor { get; set; } = Color.white;

        public void Clear() => m_Points.Clear();
    }
}
