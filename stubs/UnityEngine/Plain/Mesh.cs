// Stand-in for the Unity engine: Mesh, MeshFilter and Font (data holders; nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        private Vector3[] m_Vertices = new Vector3[0];
        private int[] m_Triangles = new int[0];

        public Mesh() { }

        public Vector3[] vertices
        {
            get => (Vector3[])m_Vertices.Clone();
            set
            {
                m_Vertices = value != null ? (Vector3[])value.Clone() : new Vector3[0];
                RecalculateBounds();
            }
        }

        public int[] triangles
        {
            get => (int[])m_Triangles.Clone();
            // Unlike Unity, this setter neither rejects indices that point past the vertex count
            // nor recalculates bounds. Unity recalculates bounds when triangles are assigned, but
            // here only the vertices setter does.
            set => m_Triangles = value != null ? (int[])value.Clone() : new int[0];
        }

        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector4[] tangents { get; set; } = new Vector4[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Vector2[] uv2 { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public Color32[] colors32 { get; set; } = new Color32[0];
        public Bounds bounds { get; set; }

        public void Clear() => Clear(true);

        public void Clear(bool keepVertexLayout)
        {
            m_Vertices = new Vector3[0];
            m_Triangles = new int[0];
            normals = new Vector3[0];
            tangents = new Vector4[0];
            uv = new Vector2[0];
            uv2 = new Vector2[0];
            colors = new Color[0];
            colors32 = new Color32[0];
            bounds = default;
        }

        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0)
            {
                bounds = default;
                return;
            }
            var b = new Bounds(m_Vertices[0], Vector3.zero);
            for (int i = 1; i < m_Vertices.Length; i++)
            {
                b.Encapsulate(m_Vertices[i]);
            }
            bounds = b;
        }
    }

    public class MeshFilter : Component
    {
        private Mesh m_Mesh;

        public Mesh sharedMesh { get; set; }

        // Reading mesh gives this filter its own copy of the shared mesh, as Unity does.
        public Mesh mesh
        {
            get
            {
                if (m_Mesh == null)
                {
                    m_Mesh = new Mesh();
                    if (sharedMesh != null)
                    {
                        // Unity's instance is a full copy of the mesh, but tangents, uv2 and
                        // colors32 are not copied here, so the instance starts with those arrays
                        // empty.
                        m_Mesh.name = sharedMesh.name + " Instance";
                        m_Mesh.vertices = sharedMesh.vertices;
                        m_Mesh.triangles = sharedMesh.triangles;
                        m_Mesh.normals = sharedMesh.normals;
                        m_Mesh.uv = sharedMesh.uv;
                        m_Mesh.colors = sharedMesh.colors;
                        m_Mesh.bounds = sharedMesh.bounds;
                    }
                    sharedMesh = m_Mesh;
                }
                return m_Mesh;
            }
            set
            {
                m_Mesh = value;
                sharedMesh = value;
            }
        }
    }

    public sealed class Font : Object
    {
        public Font(string name) { this.name = name; }
    }
}
