// Stand-in for the Unity engine: Texture, Texture2D, RenderTexture and Sprite (pixels kept in memory; nothing is drawn).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Texture : Object
    {
        public Texture() { }

        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        private Color32[] m_Pixels;
        private int m_Width;
        private int m_Height;

        // A placeholder texture: 4x4 white.
        public Texture2D() : this(4, 4)
        {
            Fill(new Color32(255, 255, 255, 255));
        }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height, textureFormat, mipChain, false) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
        {
            m_Width = Math.Max(0, width);
            m_Height = Math.Max(0, height);
            format = textureFormat;
            m_Pixels = new Color32[m_Width * m_Height];
        }

        public override int width { get => m_Width; set { } }
        public override int height { get => m_Height; set { } }
        public TextureFormat format { get; private set; }

        public static Texture2D whiteTexture => Solid(new Color32(255, 255, 255, 255));

        private static Texture2D Solid(Color32 c)
        {
            var t = new Texture2D(4, 4);
            t.Fill(c);
            return t;
        }

        private void Fill(Color32 c)
        {
            for (int i = 0; i < m_Pixels.Length; i++)
            {
                m_Pixels[i] = c;
            }
        }

        public bool Resize(int width, int height)
        {
            m_Width = width;
            m_Height = height;
            m_Pixels = new Color32[width * height];
            return true;
        }

        public bool Resize(int width, int height, TextureFormat format, bool hasMipMap)
        {
            this.format = format;
            return Resize(width, height);
        }

        /// <summary>
        /// Apply does nothing here because pixels live only in memory. Unity uploads the changed
        /// pixels to the GPU.
        /// </summary>
        public void Apply() { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

        public void SetPixel(int x, int y, Color color)
        {
            // Coordinates outside the texture are ignored here. Unity clamps or repeats them
            // according to the texture's wrap mode.
            if (x >= 0 && y >= 0 && x < m_Width && y < m_Height)
            {
                m_Pixels[y * m_Width + x] = color;
            }
        }

        public Color32[] GetPixels32() => (Color32[])m_Pixels.Clone();

        public void SetPixels32(Color32[] colors)
        {
            int n = Math.Min(colors.Length, m_Pixels.Length);
            Array.Copy(colors, m_Pixels, n);
        }

        // Copies from RenderTexture.active (what the cameras drew there; the stand-in draws nothing, so its clear colour).
        public void ReadPixels(Rect source, int destX, int destY) => ReadPixels(source, destX, destY, true);

        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            RenderTexture rt = RenderTexture.active;
            for (int j = 0; j < (int)source.height; j++)
            {
                for (int i = 0; i < (int)source.width; i++)
                {
                    // With no active render texture, this stub writes opaque black. Unity reads
                    // from the screen instead.
                    Color32 c = rt != null ? rt.GetPixel((int)source.x + i, (int)source.y + j) : new Color32(0, 0, 0, 255);
                    SetPixel(destX + i, destY + j, c);
                }
            }
        }

        // Reads the size from a PNG or JPEG header; the pixels stay blank (no decoder here).
        public bool LoadImage(byte[] data) => LoadImage(data, false);

        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            if (!ImageCodec.TryReadSize(data, out int w, out int h))
            {
                return false;
            }
            Resize(w, h);
            // Every pixel becomes opaque white, whereas Unity decodes the image into the texture.
            Fill(new Color32(255, 255, 255, 255));
            return true;
        }

        public byte[] EncodeToJPG() => EncodeToJPG(75);
        public byte[] EncodeToJPG(int quality) => ImageCodec.EncodeJpg(m_Pixels, m_Width, m_Height, quality);
    }

    public class RenderTexture : Texture
    {
        private static readonly List<RenderTexture> s_Pool = new List<RenderTexture>();

        public RenderTexture() : this(256, 256, 0) { }

        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            base.width = width;
            base.height = height;
            this.depth = depth;
            this.format = format;
        }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite)
            : this(width, height, depth, format) { }

        public static RenderTexture active { get; set; }

        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public Color clearColor { get; set; } = new Color(0f, 0f, 0f, 1f);

        private bool m_Created;

        /// <summary>
        /// Only sets a flag here, whereas Unity allocates the texture on the GPU.
        /// </summary>
        public bool Create() => m_Created = true;

        internal Color32 GetPixel(int x, int y) => clearColor;

        public static RenderTexture GetTemporary(int width, int height) => GetTemporary(width, height, 0);

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer) =>
            GetTemporary(width, height, depthBuffer, RenderTextureFormat.Default);

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
        {
            lock (s_Pool)
            {
                for (int i = 0; i < s_Pool.Count; i++)
                {
                    RenderTexture rt = s_Pool[i];
                    if (rt != null && rt.width == width && rt.height == height && rt.depth == depthBuffer && rt.format == format)
                    {
                        s_Pool.RemoveAt(i);
                        return rt;
                    }
                }
            }
            var created = new RenderTexture(width, height, depthBuffer, format);
            created.Create();
            return created;
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (temp == null)
            {
                return;
            }
            lock (s_Pool)
            {
                if (!s_Pool.Contains(temp))
                {
                    // Released textures stay pooled for good in this stub. Unity frees temporaries
                    // that are left unused for a few frames.
                    s_Pool.Add(temp);
                }
            }
        }
    }

    public sealed class Sprite : Object
    {
        // A placeholder sprite over a 4x4 white texture.
        public Sprite()
        {
            texture = new Texture2D();
            rect = new Rect(0f, 0f, texture.width, texture.height);
            pivot = rect.size * 0.5f;
            pixelsPerUnit = 100f;
        }

        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }
        public Vector4 border { get; private set; }

        public Bounds bounds => new Bounds(
            new Vector3((rect.width * 0.5f - pivot.x) / pixelsPerUnit, (rect.height * 0.5f - pivot.y) / pixelsPerUnit, 0f),
            new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0.2f));

        public Vector2[] vertices
        {
            get
            {
                Bounds b = bounds;
                return new[] { new Vector2(b.min.x, b.min.y), new Vector2(b.min.x, b.max.y), new Vector2(b.max.x, b.max.y), new Vector2(b.max.x, b.min.y) };
            }
        }

        public Vector2[] uv
        {
            get
            {
                float w = texture != null && texture.width > 0 ? texture.width : 1f;
                float h = texture != null && texture.height > 0 ? texture.height : 1f;
                return new[]
                {
                    new Vector2(rect.xMin / w, rect.yMin / h), new Vector2(rect.xMin / w, rect.yMax / h),
                    new Vector2(rect.xMax / w, rect.yMax / h), new Vector2(rect.xMax / w, rect.yMin / h)
                };
            }
        }

        // pivot is given normalized (0..1) like Unity's Sprite.Create, and kept in pixels.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f, 0, SpriteMeshType.Tight, Vector4.zero);

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            Create(texture, rect, pivot, pixelsPerUnit, 0, SpriteMeshType.Tight, Vector4.zero);

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude) =>
            Create(texture, rect, pivot, pixelsPerUnit, extrude, SpriteMeshType.Tight, Vector4.zero);

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType) =>
            Create(texture, rect, pivot, pixelsPerUnit, extrude, meshType, Vector4.zero);

        /// <summary>
        /// meshType and extrude are ignored here, so vertices are always the rect's four corners.
        /// Unity's Tight mesh follows the sprite's opaque outline.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border)
        {
            if (texture == null)
            {
                return null;
            }
            var sprite = new Sprite();
            sprite.texture = texture;
            sprite.rect = rect;
            sprite.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            sprite.pixelsPerUnit = pixelsPerUnit;
            sprite.border = border;
            return sprite;
        }
    }
}
