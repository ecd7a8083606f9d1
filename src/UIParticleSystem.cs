/*
 * Draws a ParticleSystem's live particles as quads in a UI Graphic mesh, so they render and mask
 * like other canvas elements while the system's own renderer stays off. Enabled instances join a
 * static table keyed by Id, which lets the static calls play or stop every active instance that
 * shares an Id. Initialize caches the modules, caps the particle count, picks the texture and
 * precomputes texture-sheet tiles; it runs in Awake, in Play and after each mesh rebuild. While
 * playing, Update marks the graphic dirty when its widget point lies inside the canvas rect, and
 * OnPopulateMesh then builds one coloured, sized, rotated quad per particle. Play either restarts
 * the system or starts a coroutine that emits Count particles every Intervals seconds, and Stop
 * halts emission.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using XLua;

[DisallowMultipleComponent]
[RequireComponent(typeof(ParticleSystem),typeof(RectTransform),typeof(CanvasRenderer))]
[ExecuteInEditMode]
[Hotfix]
public class UIParticleSystem: MaskableGraphic
{
    #region UICustomPropertiesManage
    /// <summary>
    /// Holds every registered instance under its Id. Enabling adds an instance and disabling
    /// removes it. Keys are never deleted here, so a list may stay empty.
    /// </summary>
    static Dictionary<string, List<UIParticleSystem>> UIParticles = new Dictionary<string, List<UIParticleSystem>>();

    static UIParticleSystem()
    {
        UIParticles.Clear();
    }

    [SerializeField]
    string m_Id;
    public string Id
    {
        get { return m_Id; }
        set
        {
            if (m_Id == value)
                return;
            // Leaves the old Id's list before the Id changes, and joins the new list only while
            // active and enabled, which matches what OnEnable and OnDisable do.
            UnRegister();
            m_Id = value;
            if (isActiveAndEnabled)
                Register();
        }
    }

    /// <summary>
    /// 将物体添加到物体管理器中
    /// </summary>
    public void Register()
    {
        // A null or empty Id leaves the instance untracked. A second call adds a second entry,
        // because List.Add does not check for duplicates.
        if (!string.IsNullOrEmpty(m_Id))
        {
            if (!UIParticles.ContainsKey(m_Id))
            {
                List<UIParticleSystem> objs = new List<UIParticleSystem>();
                objs.Add(this);
                UIParticles.Add(m_Id, objs);
            }
            else
            {
                UIParticles[m_Id].Add(this);
            }
        }
    }

    public void UnRegister()
    {
        if (!string.IsNullOrEmpty(m_Id) && UIParticles.ContainsKey(m_Id))
        {
            // List.Remove drops only the first matching entry.
            UIParticles[m_Id].Remove(this);
        }
    }

    /// <summary>
    /// 按ID播放特效
    /// </summary>
    public static bool PlayByID(string ID)
    {
        if (string.IsNullOrEmpty(ID))
        {
            return false;
        }
        if (UIParticles.ContainsKey(ID))
        {
            foreach (var item in UIParticles[ID])
            {
                // Only instances that are active and enabled when the call is made are played.
                // Others under the same Id are left alone.
                if (item.isActiveAndEnabled)
                {
                    item.Play();
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 根据ID暂停播放特效
    /// </summary>
    public static bool StopByID(string ID)
    {
        if (string.IsNullOrEmpty(ID))
        {
            return false;
        }
        if (UIParticles.ContainsKey(ID))
        {
            foreach (var item in UIParticles[ID])
            {
                if (item.isActiveAndEnabled)
                {
                    item.Stop();
                }
            }
        }
        return false;
    }
    #endregion

    /// <summary>
    /// OnEnable reads this flag: true calls Play and false calls Stop.
    /// </summary>
    [SerializeField]
    bool m_AutoPlay = true;
    /// <summary>
    /// UI上是否自动播放特效
    /// </summary>
    public bool AutoPlay
    {
        get { return m_AutoPlay; }
        set { m_AutoPlay = value; }
    }

    /// <summary>
    /// An assigned system is kept. When the field is empty, Initialize falls back to the
    /// ParticleSystem on this object.
    /// </summary>
    [SerializeField]
    private ParticleSystem m_pSystem;

    [System.NonSerialized]
    private ParticleSystemRenderer m_pRenderer;

    /// <summary>
    /// GetParticles fills this buffer. It is allocated once, sized from maxParticles after the cap
    /// is applied.
    /// </summary>
    [System.NonSerialized]
    private ParticleSystem.Particle[] m_Particles;

    [System.NonSerialized]
    private ParticleSystem.MainModule m_MainModule;

    [System.NonSerialized]
    private ParticleSystem.TextureSheetAnimationModule m_TextureSheetAnimation;

    /// <summary>
    /// In Customize mode, Emit passes this many particles to ParticleSystem.Emit on each tick.
    /// </summary>
    [SerializeField]
    [Range(1, 15f)]
    int m_Count = 1;

    /// <summary>
    /// 每次发射粒子显示的数目
    /// </summary>
    public int Count
    {
        get { return m_Count; }
        set { m_Count = value; }
    }

    /// <summary>
    /// Emit reads this again on every loop, so a change takes effect at the next wait.
    /// </summary>
    [SerializeField]
    [Range(0.1f, 2f)]
    float m_Intervals = 0.3f;
    /// <summary>
    /// 每隔多少秒发射一次粒子
    /// </summary>
    public float Intervals
    {
        get { return m_Intervals; }
        set { m_Intervals = value; }
    }

    /// <summary>
    /// A single quad buffer, refilled for each particle before it is handed to the VertexHelper.
    /// </summary>
    UIVertex[] m_Quad = new UIVertex[4];

    Coroutine m_EmitCoroutine;

    /// <summary>
    /// UV rectangle stored as (xMin, yMin, xMax, yMax). Initialize resets it to the full texture,
    /// (0,0,1,1).
    /// </summary>
    Vector4 m_ImageUV = Vector4.zero;

    /// <summary>
    /// Set only when texture sheet animation is enabled. For example, 4 by 2 tiles give 8 frames
    /// and a tile UV size of (0.25, 0.5).
    /// </summary>
    int m_TextureSheetAnimationFrames;

    Vector2 m_TextureSheetAnimationFrameSize;

    Material m_CurrentMaterial;

    /// <summary>
    /// Returned by mainTexture, so the canvas draws the quads with it.
    /// </summary>
    Texture m_CurrentTexture;

    /// <summary>
    /// Initialize lowers the system's maxParticles to this value when it is higher, and never
    /// raises it.
    /// </summary>
    [Range(1, 15f)]
    [SerializeField]
    int m_MaxParticleCount = 15;

    /// <summary>
    /// 最大同时存在粒子个数
    /// </summary>
    public int MaxParticleCount
    {
        get { return m_MaxParticleCount; }
        set { m_MaxParticleCount = value; }
    }

    [Tooltip("是否使用原来粒子效果的颜色?")]
    public bool m_UseParticleColor = true;//是否使用原来ParticleSystem Render的颜色属性

    [Range(0f, 1f)]
    [SerializeField]
    float m_BlendRatio = 1f;

    /// <summary>
    /// 特效颜色与UI混合程度
    /// </summary>
    public float BlendRatio
    {
        get { return m_BlendRatio; }
        set { m_BlendRatio = value; }
    }
    /// <summary>
    /// 特效当前的状态
    /// </summary>
    public State state = State.Play;

    public enum State : byte
    {
        Play,
        Stop,
    }

    /// <summary>
    /// Default plays the ParticleSystem's own emission. Customize drives emission from the Emit
    /// coroutine.
    /// </summary>
    public enum AutoPlayMode : byte
    {
        Default,
        Customize,
    }

    [SerializeField]
    private AutoPlayMode m_PlayMode = AutoPlayMode.Default;

    /// <summary>
    /// 特效播放模式
    /// </summary>
    public AutoPlayMode PlayMode
    {
        get { return m_PlayMode; }
        set { m_PlayMode = value; }
    }

    public RectTransform RectTransform
    {
        get { return transform as RectTransform; }
    }

    public override Texture mainTexture
    {
        get { return m_CurrentTexture; }
    }

    /// <summary>
    /// Returns false when no ParticleSystem or renderer is found. Awake then disables the component
    /// and Play does nothing. Because it runs again after every mesh rebuild, the null-guarded
    /// steps happen once, while the module caches, the particle cap and the sheet data are
    /// refreshed on each call.
    /// </summary>
    protected bool Initialize()
    {
        if (m_pSystem == null)
        {
            m_pSystem = GetComponent<ParticleSystem>();
            if (m_pSystem == null)
            {
                return false;
            }
        }

        if (m_pRenderer == null)
        {
            m_pRenderer = m_pSystem.GetComponent<ParticleSystemRenderer>();
            if (m_pRenderer == null)
            {
                return false;
            }
            // Clears the material and disables the renderer, so the particles appear only through
            // this graphic's mesh.
            m_pRenderer.material = null;

            m_pRenderer.enabled = false;
        }

        // The module is a handle to the live system, so setting maxParticles or scalingMode
        // through it changes the system itself.
        m_MainModule = m_pSystem.main;

        //限制粒子个数
        if (m_pSystem.main.maxParticles > m_MaxParticleCount)
            m_MainModule.maxParticles = m_MaxParticleCount;

        m_CurrentMaterial = this.material;
        // Without a material that has _MainTex, the texture keeps its previous value. A missing
        // texture is replaced by white, so the vertex colours still show.
        if (m_CurrentMaterial && m_CurrentMaterial.HasProperty("_MainTex"))
        {
            m_CurrentTexture = m_CurrentMaterial.mainTexture;
            if (m_CurrentTexture == null)
            {
                m_CurrentTexture = Texture2D.whiteTexture;
            }
        }

        this.material = m_CurrentMaterial;

        // Hierarchy scaling makes particle positions and sizes follow the scale of the parent
        // transforms.
        m_MainModule.scalingMode = ParticleSystemScalingMode.Hierarchy;
        if (m_Particles == null)
        {
            m_Particles = new ParticleSystem.Particle[m_pSystem.main.maxParticles];
        }

        m_ImageUV = new Vector4(0, 0, 1, 1);
        m_TextureSheetAnimation = m_pSystem.textureSheetAnimation;
        m_TextureSheetAnimationFrames = 0;
        m_TextureSheetAnimationFrameSize = Vector2.zero;

        if (m_TextureSheetAnimation.enabled)
        {
            // A sheet of 4 by 2 tiles gives 8 frames.
            m_TextureSheetAnimationFrames = m_TextureSheetAnimation.numTilesX * m_TextureSheetAnimation.numTilesY;
            m_TextureSheetAnimationFrameSize = new Vector2(1f / m_TextureSheetAnimation.numTilesX, 1f / m_TextureSheetAnimation.numTilesY);
        }

        return true;
    }

    protected override void Awake()
    {
        base.Awake();
        if (!Initialize())
        {
            // If initialization fails, the component stays disabled. Turning raycastTarget off
            // keeps the particle quads from catching UI pointer events.
            enabled = false;
        }

        raycastTarget = false;
    }

    protected override void OnPopulateMesh(VertexHelper vh)
    {
        vh.Clear();
        // When stopped, four default vertices at the origin form one invisible quad, which
        // replaces any particles drawn before.
        if (state == State.Stop)
        {
            m_Quad[0] = UIVertex.simpleVert;
            m_Quad[1] = UIVertex.simpleVert;
            m_Quad[2] = UIVertex.simpleVert;
            m_Quad[3] = UIVertex.simpleVert;
            vh.AddUIVertexQuad(m_Quad);
            return;
        }
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        Vector2 pos1 = Vector2.zero;
        Vector2 pos2 = Vector2.zero;
        Vector2 pos3 = Vector2.zero;
        // GetParticles returns how many live particles it copied, at most the buffer's length.
        var count = m_pSystem.GetParticles(m_Particles);
        for (int i = 0; i < count; i++)
        {
            var ptl = m_Particles[i];
            // In local simulation space, positions are already relative to this transform. World
            // positions are converted into this rect's local space.
            Vector2 pos = m_MainModule.simulationSpace == ParticleSystemSimulationSpace.Local
                       ? ptl.position : rectTransform.InverseTransformPoint(ptl.position);

            // The particle's rotation in degrees, negated and turned into radians. rad2 lies 90
            // degrees ahead and gives the quad's up axis.
            var rad = -ptl.rotation * Mathf.Deg2Rad;

            var rad2 = rad + (Mathf.PI / 2);


            Color32 c = ptl.GetCurrentColor(m_pSystem);

            //特效是否使用原来颜色
            if (!m_UseParticleColor)
            {
                c = Blend(color, c);
            }

            // Half of the size, because the quad reaches this far each way from the centre. A size
            // of 20 spans -10 to +10.
            float size = ptl.GetCurrentSize(m_pSystem) * 0.5f;

            if (m_MainModule.scalingMode == ParticleSystemScalingMode.Shape)
            {
                pos /= canvas.scaleFactor;
            }

            var imageUV = m_ImageUV;

            if (m_TextureSheetAnimation.enabled)
            {
                // The elapsed share of the particle's lifetime. With 1 second total and 0.25
                // remaining, this is 0.75.
                float percent = (1.0f - (ptl.remainingLifetime / ptl.startLifetime));

                // The frameOverTime curves are tried in order: curveMin first, then curve. Without
                // either, a positive constant minus the remaining share is used.
                if (m_TextureSheetAnimation.frameOverTime.curveMin != null)
                {
                    percent = m_TextureSheetAnimation.frameOverTime.curveMin.Evaluate(
                        1.0f - (ptl.remainingLifetime / ptl.startLifetime));
                }
                else if (m_TextureSheetAnimation.frameOverTime.curve != null)
                {
                    percent = m_TextureSheetAnimation.frameOverTime.curve.Evaluate(
                        1.0f - (ptl.remainingLifetime / ptl.startLifetime));
                }
                else if (m_TextureSheetAnimation.frameOverTime.constant > 0f)
                {
                    percent = m_TextureSheetAnimation.frameOverTime.constant -
                              (ptl.remainingLifetime / ptl.startLifetime);
                }

                // Multiplies by cycleCount and wraps into [0,1). For example, 0.75 with 2 cycles
                // gives 1.5, which wraps to 0.5.
                percent = Mathf.Repeat(percent * m_TextureSheetAnimation.cycleCount, 1);

                int frame = 0;

                switch (m_TextureSheetAnimation.animation)
                {
                    case ParticleSystemAnimationType.WholeSheet:
                        // Whole sheet: with 8 frames, percent 0.5 gives frame 4.
                        frame = Mathf.FloorToInt(percent * m_TextureSheetAnimationFrames);
                        break;
                    case ParticleSystemAnimationType.SingleRow:
                        // Single row: the frame within the row plus the row's offset. With 4 tiles
                        // per row, rowIndex 1 and percent 0.5, this gives 2 + 4 = 6.
                        frame = Mathf.FloorToInt(percent * m_TextureSheetAnimation.numTilesX);

                        int row = m_TextureSheetAnimation.rowIndex;
                        frame += row * m_TextureSheetAnimation.numTilesX;
                        break;
                }

                frame %= m_TextureSheetAnimationFrames;

                // Frame 6 on a 4 by 2 sheet is column 2 and row 1, so the UV rectangle is x 0.5, y
                // 0.5, z 0.75 and w 1.0.
                imageUV.x = (frame % m_TextureSheetAnimation.numTilesX) * m_TextureSheetAnimationFrameSize.x;
                imageUV.y = Mathf.FloorToInt(frame / m_TextureSheetAnimation.numTilesX) * m_TextureSheetAnimationFrameSize.y;
                imageUV.z = imageUV.x + m_TextureSheetAnimationFrameSize.x;
                imageUV.w = imageUV.y + m_TextureSheetAnimationFrameSize.y;
            }

            // Corners go bottom-left, top-left, top-right, bottom-right, and the positions below
            // use the same order so each UV matches its corner.
            pos1.x = imageUV.x; pos1.y = imageUV.y;
            m_Quad[0] = UIVertex.simpleVert;
            m_Quad[0].color = c;
            m_Quad[0].uv0 = pos1;

            pos1.x = imageUV.x; pos1.y = imageUV.w;
            m_Quad[1] = UIVertex.simpleVert;
            m_Quad[1].color = c;
            m_Quad[1].uv0 = pos1;

            pos1.x = imageUV.z; pos1.y = imageUV.w;
            m_Quad[2] = UIVertex.simpleVert;
            m_Quad[2].color = c;
            m_Quad[2].uv0 = pos1;

            pos1.x = imageUV.z; pos1.y = imageUV.y;
            m_Quad[3] = UIVertex.simpleVert;
            m_Quad[3].color = c;
            m_Quad[3].uv0 = pos1;

            // With no rotation, the quad is an axis-aligned square around the particle's position.
            if (rad == 0)
            {
                pos2.x = pos.x - size;
                pos2.y = pos.y - size;
                pos3.x = pos.x + size;
                pos3.y = pos.y + size;

                pos1.x = pos2.x; pos1.y = pos2.y;
                m_Quad[0].position = pos1;

                pos1.x = pos2.x; pos1.y = pos3.y;
                m_Quad[1].position = pos1;

                pos1.x = pos3.x; pos1.y = pos3.y;
                m_Quad[2].position = pos1;

                pos1.x = pos3.x; pos1.y = pos2.y;
                m_Quad[3].position = pos1;
            }
            else
            {
                // Rotated axes of length size. A rotation of 90 degrees gives rad -π/2, so right
                // is (0, -size) and up is (size, 0).
                Vector2 right = new Vector2(Mathf.Cos(rad), Mathf.Sin(rad)) * size;
                Vector2 up = new Vector2(Mathf.Cos(rad2), Mathf.Sin(rad2)) * size;

                m_Quad[0].position = pos - right - up;
                m_Quad[1].position = pos - right + up;
                m_Quad[2].position = pos + right + up;
                m_Quad[3].position = pos + right - up;
            }

            vh.AddUIVertexQuad(m_Quad);
        }
        // Re-running Initialize after each rebuild picks up changes to the system, material and
        // texture sheet for the next frame.
        Initialize();
    }

    /// <summary>
    /// Overlays the particle colour onto the graphic colour, then moves towards the graphic colour
    /// by BlendRatio. A ratio of 0 gives the pure overlay and 1 gives the graphic colour. Alpha
    /// starts at the particle alpha, so the result's alpha moves from it to the graphic alpha.
    /// </summary>
    private Color Blend(Color color1, Color color2)
    {
        Color c = new Color();
        c.a = color2.a;
        c.r = OverlayBlendMode(color1.r, color2.r);
        c.g = OverlayBlendMode(color1.g, color2.g);
        c.b = OverlayBlendMode(color1.b, color2.b);
        c = Color.Lerp(c, color1, Mathf.Clamp01(m_BlendRatio));
        return c;
    }

    private float OverlayBlendMode(float basePixel, float blendPixel)
    {
        // Overlay blending, with the graphic colour as the base. A base of 0.25 with a blend of
        // 0.5 gives 0.25, and a base of 0.75 with 0.5 gives 1 - 2·0.25·0.5 = 0.75.
        if (basePixel < 0.5f) return 2 * basePixel * blendPixel;
        return 1 - 2 * (1 - basePixel) * (1 - blendPixel);
    }

    public void Play()
    {
        // Does nothing if Initialize fails. state is set to Play before either mode starts, so
        // Update resumes redraws and the Emit loop can run.
        if (Initialize())
        {
            state = State.Play;
            if (m_PlayMode == AutoPlayMode.Default)
            {
                // Default mode rewinds the system to time zero and plays it, then stops any Emit
                // coroutine left over from Customize mode.
                m_pSystem.Simulate(0f, false, false, true);
                m_pSystem.time = 0.0f;
                m_pSystem.Play();
                if (m_EmitCoroutine != null)
                    StopCoroutine(m_EmitCoroutine);
            }
            else if (m_PlayMode == AutoPlayMode.Customize)
            {
                // Stopping the previous coroutine first keeps a single Emit loop running.
                if (m_EmitCoroutine != null)
                    StopCoroutine(m_EmitCoroutine);
                m_EmitCoroutine = StartCoroutine(Emit());
            }
        }
    }


    public void Play(float duration)
    {
        Play();
        // Every call starts its own timer. An earlier timer is not cancelled and still calls Stop
        // when it ends.
        StartCoroutine(DurationStop(duration));
    }

    System.Collections.IEnumerator DurationStop(float duration)
    {
        yield return Yielders.GetWaitForSeconds(duration);
        // Stops without clearing, so live particles remain in the system.
        Stop();
    }

    IEnumerator Emit()
    {
        // Waits before each burst, so the first particles appear one interval after Play. The
        // check after the wait ends the loop if Stop ran during it.
        while (state == State.Play)
        {
            yield return Yielders.GetWaitForSeconds(m_Intervals);
            if (state == State.Stop)
                break;
            m_pSystem.Emit(m_Count);
        }
    }

    public void Stop(bool Clear = false)
    {
        // With Clear, live particles are removed at once. Otherwise only emission stops.
        state = State.Stop;
        if (Clear)
        {
            m_pSystem.Stop(false, ParticleSystemStopBehavior.StopEmittingAndClear);
        }
        else
        {
            m_pSystem.Stop(false, ParticleSystemStopBehavior.StopEmitting);
        }
        // Forces a rebuild so OnPopulateMesh outputs the invisible quad. This matters because
        // Update stops requesting rebuilds while stopped.
        SetAllDirty();
    }

    protected void Update()
    {
        if (state == State.Stop)
            return;

        // Rebuilds are requested only while the point from ScrollEx.GetWidgetWorldPoint lies
        // inside the canvas rect. Otherwise the mesh from the last rebuild stays.
        if (RectTransformUtility.RectangleContainsScreenPoint(canvas.transform as RectTransform,
                                                    ScrollEx.GetWidgetWorldPoint(rectTransform)))
        {
            SetMaterialDirty();
            SetVerticesDirty();
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Registers before playing, so an instance that auto-plays can also be reached through
        // PlayByID.
        Register();

        if (m_AutoPlay)
            Play();
        else
            Stop();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        UnRegister();
        // Clears live particles, so re-enabling starts from an empty system.
        Stop(true);
    }
}
