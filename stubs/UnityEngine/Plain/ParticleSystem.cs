// Stand-in for the Unity engine: ParticleSystem (settings kept in modules; emitted particles only age, nothing moves or draws).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ParticleSystemStopBehavior
    {
        StopEmittingAndClear = 0,
        StopEmitting = 1
    }

    public enum ParticleSystemSimulationSpace
    {
        Local = 0,
        World = 1,
        Custom = 2
    }

    public enum ParticleSystemScalingMode
    {
        Hierarchy = 0,
        Local = 1,
        Shape = 2
    }

    public enum ParticleSystemAnimationType
    {
        WholeSheet = 0,
        SingleRow = 1
    }

    public enum ParticleSystemAnimationMode
    {
        Grid = 0,
        Sprites = 1
    }

    public enum ParticleSystemCurveMode
    {
        Constant = 0,
        Curve = 1,
        TwoCurves = 2,
        TwoConstants = 3
    }

    public enum ParticleSystemGradientMode
    {
        Color = 0,
        Gradient = 1,
        TwoColors = 2,
        TwoGradients = 3,
        RandomColor = 4
    }

    public sealed class ParticleSystemRenderer : Renderer
    {
        public Vector3 pivot { get; set; }
    }

    public sealed class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public MinMaxCurve(float constant) : this()
            {
                mode = ParticleSystemCurveMode.Constant;
                constantMin = constant;
                constantMax = constant;
                curveMultiplier = 1f;
            }

            public MinMaxCurve(float min, float max) : this()
            {
                mode = ParticleSystemCurveMode.TwoConstants;
                constantMin = min;
                constantMax = max;
                curveMultiplier = 1f;
            }

            public MinMaxCurve(float multiplier, AnimationCurve curve) : this()
            {
                mode = ParticleSystemCurveMode.Curve;
                curveMultiplier = multiplier;
                curveMax = curve;
            }

            public MinMaxCurve(float multiplier, AnimationCurve min, AnimationCurve max) : this()
            {
                mode = ParticleSystemCurveMode.TwoCurves;
                curveMultiplier = multiplier;
                curveMin = min;
                curveMax = max;
            }

            public ParticleSystemCurveMode mode { get; set; }
            public float constantMin { get; set; }
            public float constantMax { get; set; }
            public float curveMultiplier { get; set; }
            public AnimationCurve curveMin { get; set; }
            public AnimationCurve curveMax { get; set; }

            public float constant
            {
                get => constantMax;
                set => constantMax = value;
            }

            public AnimationCurve curve
            {
                get => curveMax;
                set => curveMax = value;
            }

            public float Evaluate(float time) => Evaluate(time, 1f);

            public float Evaluate(float time, float lerpFactor)
            {
                switch (mode)
                {
                    case ParticleSystemCurveMode.Constant:
                        return constantMax;
                    case ParticleSystemCurveMode.TwoConstants:
                        return Mathf.Lerp(constantMin, constantMax, lerpFactor);
                    case ParticleSystemCurveMode.Curve:
                        return curveMax != null ? curveMax.Evaluate(time) * curveMultiplier : 0f;
                    default:
                        float a = curveMin != null ? curveMin.Evaluate(time) : 0f;
                        float b = curveMax != null ? curveMax.Evaluate(time) : 0f;
                        return Mathf.Lerp(a, b, lerpFactor) * curveMultiplier;
                }
            }

            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public struct MinMaxGradient
        {
            public MinMaxGradient(Color color) : this()
            {
                mode = ParticleSystemGradientMode.Color;
                colorMin = color;
                colorMax = color;
            }

            public MinMaxGradient(Color min, Color max) : this()
            {
                mode = ParticleSystemGradientMode.TwoColors;
                colorMin = min;
                colorMax = max;
            }

            public ParticleSystemGradientMode mode { get; set; }
            public Color colorMin { get; set; }
            public Color colorMax { get; set; }

            public Color color
            {
                get => colorMax;
                set => colorMax = value;
            }

            public Color Evaluate(float time) => Evaluate(time, 1f);
            /// <summary>
            /// Every mode except Color blends colorMin to colorMax. So Gradient, TwoGradients and
            /// RandomColor give a two-colour blend here, not Unity's gradient evaluation.
            /// </summary>
            public Color Evaluate(float time, float lerpFactor) => mode == ParticleSystemGradientMode.Color ? colorMax : Color.Lerp(colorMin, colorMax, lerpFactor);

            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }

        public struct Particle
        {
            public Vector3 position { get; set; }
            public float rotation { get; set; }
            public float startLifetime { get; set; }
            public float remainingLifetime { get; set; }
            public float startSize { get; set; }
            public Vector3 startSize3D { get; set; }
            public Color32 startColor { get; set; }

            public float lifetime
            {
                get => remainingLifetime;
                set => remainingLifetime = value;
            }

            /// <summary>
            /// These return the start size and start colour unchanged. Unlike Unity, the
            /// size-over-lifetime and colour-over-lifetime settings are never applied.
            /// </summary>
            public float GetCurrentSize(ParticleSystem system) => startSize;
            public Color32 GetCurrentColor(ParticleSystem system) => startColor;
        }

        internal sealed class State
        {
            public float duration = 5f;
            public bool loop = true;
            public MinMaxCurve startLifetime = 5f;
            public MinMaxCurve startSize = 1f;
            public MinMaxCurve startRotation = 0f;
            public MinMaxGradient startColor = Color.white;
            public float simulationSpeed = 1f;
            public ParticleSystemSimulationSpace simulationSpace;
            public ParticleSystemScalingMode scalingMode = ParticleSystemScalingMode.Local;
            public bool playOnAwake = true;
            public int maxParticles = 1000;
            public bool emissionEnabled = true;
            public MinMaxCurve rateOverTime = 10f;
            public bool shapeEnabled = true;
            public float shapeRadius = 1f;
            public float shapeAngle = 25f;
            public bool sheetEnabled;
            public int numTilesX = 1;
            public int numTilesY = 1;
            public ParticleSystemAnimationType animation;
            public ParticleSystemAnimationMode sheetMode;
            public MinMaxCurve frameOverTime = new MinMaxCurve(1f, AnimationCurve.Linear(0f, 0f, 1f, 1f));
            public int cycleCount = 1;
            public int rowIndex;
            public bool colorOverLifetimeEnabled;
            public MinMaxGradient colorOverLifetime = Color.white;
            public bool sizeOverLifetimeEnabled;
            public MinMaxCurve sizeOverLifetime = 1f;
        }

        internal readonly State m_State = new State();
        private readonly List<Particle> m_Particles = new List<Particle>();
        private readonly List<float> m_BirthTimes = new List<float>();
        private bool m_Playing;
        private bool m_Paused;
        private bool m_Emitting;
        private float m_StartTime;

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public TextureSheetAnimationModule textureSheetAnimation => new TextureSheetAnimationModule(this);

        public float time
        {
            // Unlike Unity, this value is not kept within duration for a looping system. It is
            // read straight from the clock, so it keeps rising even after Simulate has paused the
            // system.
            get => m_Playing ? Math.Max(0f, Time.time - m_StartTime) : 0f;
            set => m_StartTime = Time.time - value;
        }

        public int particleCount
        {
            get
            {
                Age();
                return m_Particles.Count;
            }
        }

        public void Play() => Play(true);

        public void Play(bool withChildren)
        {
            // Unlike Unity, playing never emits particles by itself. rateOverTime and the shape
            // settings are stored but unused, and only Emit adds particles.
            if (!m_Playing || m_Paused)
            {
                if (!m_Paused)
                {
                    m_StartTime = Time.time;
                }
                m_Playing = true;
                m_Paused = false;
                m_Emitting = true;
            }
            if (withChildren)
            {
                ForChildren(p => p.Play(false));
            }
        }

        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            m_Playing = false;
            m_Paused = false;
            m_Emitting = false;
            if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear)
            {
                Clear(false);
            }
            if (withChildren)
            {
                ForChildren(p => p.Stop(false, stopBehavior));
            }
        }

        public void Clear() => Clear(true);

        public void Clear(bool withChildren)
        {
            m_Particles.Clear();
            m_BirthTimes.Clear();
            if (withChildren)
            {
                ForChildren(p => p.Clear(false));
            }
        }

        /// <summary>
        /// Unlike Unity, nothing is emitted or moved, and fixedTimeStep is ignored. Without
        /// restart, existing particles only have their birth times moved back by t. The system is
        /// then paused, so Age skips them and particleCount keeps counting particles whose life has
        /// run out until Play unpauses it.
        /// </summary>
        public void Simulate(float t, bool withChildren, bool restart, bool fixedTimeStep)
        {
            if (restart)
            {
                Clear(false);
                m_StartTime = Time.time - t;
            }
            else
            {
                for (int i = 0; i < m_BirthTimes.Count; i++)
                {
                    m_BirthTimes[i] -= t;
                }
            }
            m_Playing = true;
            m_Paused = true;
            if (withChildren)
            {
                ForChildren(p => p.Simulate(t, false, restart, fixedTimeStep));
            }
        }

        public void Emit(int count)
        {
            Age();
            // Every particle starts at one point, with no velocity: the transform position in
            // World space, or the origin otherwise. Unity instead spreads spawn points over the
            // shape module.
            Vector3 origin = m_State.simulationSpace == ParticleSystemSimulationSpace.World && transform != null ? transform.position : Vector3.zero;
            for (int i = 0; i < count && m_Particles.Count < m_State.maxParticles; i++)
            {
                float life = m_State.startLifetime.Evaluate(0f, UnityEngine.Random.value);
                float size = m_State.startSize.Evaluate(0f, UnityEngine.Random.value);
                var p = new Particle
                {
                    position = origin,
                    startLifetime = life,
                    remainingLifetime = life,
                    startSize = size,
                    startSize3D = new Vector3(size, size, size),
                    startColor = m_State.startColor.Evaluate(0f, UnityEngine.Random.value),
                    rotation = m_State.startRotation.Evaluate(0f, UnityEngine.Random.value) * Mathf.Rad2Deg
                };
                m_Particles.Add(p);
                m_BirthTimes.Add(Time.time);
            }
        }

        public int GetParticles(Particle[] particles)
        {
            Age();
            int n = Math.Min(particles.Length, m_Particles.Count);
            for (int i = 0; i < n; i++)
            {
                particles[i] = m_Particles[i];
            }
            return n;
        }

        // Particles only age (unless paused): remainingLifetime follows the clock, dead ones go.
        private void Age()
        {
            if (m_Paused)
            {
                return;
            }
            float now = Time.time;
            for (int i = m_Particles.Count - 1; i >= 0; i--)
            {
                Particle p = m_Particles[i];
                p.remainingLifetime = p.startLifetime - (now - m_BirthTimes[i]) * m_State.simulationSpeed;
                if (p.remainingLifetime <= 0f)
                {
                    m_Particles.RemoveAt(i);
                    m_BirthTimes.RemoveAt(i);
                }
                else
                {
                    m_Particles[i] = p;
                }
            }
        }

        private void ForChildren(Action<ParticleSystem> action)
        {
            if (gameObject == null)
            {
                return;
            }
            foreach (ParticleSystem p in gameObject.GetComponentsInChildren<ParticleSystem>(true))
            {
                if (!ReferenceEquals(p, this))
                {
                    action(p);
                }
            }
        }

        public struct MainModule
        {
            private readonly ParticleSystem m_System;

            internal MainModule(ParticleSystem system) { m_System = system; }

            private State S => m_System.m_State;

            /// <summary>
            /// Unity refuses to change duration while the system is playing, but this setter always
            /// takes the value.
            /// </summary>
            public float duration { get => S.duration; set => S.duration = value; }
            public MinMaxCurve startLifetime { get => S.startLifetime; set => S.startLifetime = value; }
            public MinMaxCurve startSize { get => S.startSize; set => S.startSize = value; }
            public MinMaxCurve startRotation { get => S.startRotation; set => S.startRotation = value; }
            public MinMaxGradient startColor { get => S.startColor; set => S.startColor = value; }
            public ParticleSystemSimulationSpace simulationSpace { get => S.simulationSpace; set => S.simulationSpace = value; }
            public ParticleSystemScalingMode scalingMode { get => S.scalingMode; set => S.scalingMode = value; }
            public int maxParticles { get => S.maxParticles; set => S.maxParticles = Math.Max(0, value); }
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem m_System;

            internal EmissionModule(ParticleSystem system) { m_System = system; }

            private State S => m_System.m_State;

            public bool enabled { get => S.emissionEnabled; set => S.emissionEnabled = value; }
            public MinMaxCurve rateOverTime { get => S.rateOverTime; set => S.rateOverTime = value; }
        }

        public struct ShapeModule
        {
            private readonly ParticleSystem m_System;

            internal ShapeModule(ParticleSystem system) { m_System = system; }

            private State S => m_System.m_State;

            public bool enabled { get => S.shapeEnabled; set => S.shapeEnabled = value; }
            public float radius { get => S.shapeRadius; set => S.shapeRadius = value; }
            public float angle { get => S.shapeAngle; set => S.shapeAngle = value; }
        }

        public struct TextureSheetAnimationModule
        {
            private readonly ParticleSystem m_System;

            internal TextureSheetAnimationModule(ParticleSystem system) { m_System = system; }

            private State S => m_System.m_State;

            public bool enabled { get => S.sheetEnabled; set => S.sheetEnabled = value; }
            public ParticleSystemAnimationMode mode { get => S.sheetMode; set => S.sheetMode = value; }
            public int numTilesX { get => S.numTilesX; set => S.numTilesX = Math.Max(1, value); }
            public int numTilesY { get => S.numTilesY; set => S.numTilesY = Math.Max(1, value); }
            public ParticleSystemAnimationType animation { get => S.animation; set => S.animation = value; }
            public MinMaxCurve frameOverTime { get => S.frameOverTime; set => S.frameOverTime = value; }
            public int cycleCount { get => S.cycleCount; set => S.cycleCount = value; }
            public int rowIndex { get => S.rowIndex; set => S.rowIndex = value; }
        }

        public struct ColorOverLifetimeModule
        {
            private readonly ParticleSystem m_System;

            internal ColorOverLifetimeModule(ParticleSystem system) { m_System = system; }

            public bool enabled { get => m_System.m_State.colorOverLifetimeEnabled; set => m_System.m_State.colorOverLifetimeEnabled = value; }
            public MinMaxGradient color { get => m_System.m_State.colorOverLifetime; set => m_System.m_State.colorOverLifetime = value; }
        }

        public struct SizeOverLifetimeModule
        {
            private readonly ParticleSystem m_System;

            internal SizeOverLifetimeModule(ParticleSystem system) { m_System = system; }

            public bool enabled { get => m_System.m_State.sizeOverLifetimeEnabled; set => m_System.m_State.sizeOverLifetimeEnabled = value; }
            public MinMaxCurve size { get => m_System.m_State.sizeOverLifetime; set => m_System.m_State.sizeOverLifetime = value; }
        }
    }
}
