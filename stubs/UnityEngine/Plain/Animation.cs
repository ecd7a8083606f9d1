// Stand-in for the Unity engine: Animator and legacy Animation (parameters and play state kept; no poses are sampled).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public enum PlayMode
    {
        StopSameLayer = 0,
        StopAll = 4
    }

    public sealed class AnimationEvent
    {
        public float time { get; set; }
    }

    public sealed class AnimationClip : Object
    {
        private readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();

        public AnimationClip() { }

        public float length { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }

        public AnimationEvent[] events
        {
            get => m_Events.ToArray();
            set
            {
                m_Events.Clear();
                if (value != null)
                {
                    m_Events.AddRange(value);
                }
            }
        }
    }

    public class RuntimeAnimatorController : Object
    {
    }

    public struct AnimatorStateInfo
    {
        internal int m_Name;
        internal int m_Path;
        internal float m_Length;
        internal float m_NormalizedTime;

        public float normalizedTime => m_NormalizedTime;
        public float length => m_Length;

        public bool IsName(string name)
        {
            int hash = Animator.StringToHash(name);
            return hash == m_Path || hash == m_Name;
        }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<int, float> m_Floats = new Dictionary<int, float>();
        private readonly Dictionary<int, bool> m_Bools = new Dictionary<int, bool>();
        private readonly Dictionary<int, int> m_LayerState = new Dictionary<int, int>();
        private readonly Dictionary<int, float> m_LayerStart = new Dictionary<int, float>();

        // Animator.StringToHash: CRC-32 of the UTF-8 name.
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in Encoding.UTF8.GetBytes(name ?? string.Empty))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
                }
            }
            return (int)(crc ^ 0xFFFFFFFFu);
        }

        public float GetFloat(string name) => GetFloat(StringToHash(name));
        /// <summary>
        /// A parameter that was never set reads as 0 here with no message, whereas Unity logs a
        /// warning that the parameter does not exist.
        /// </summary>
        public float GetFloat(int id) => m_Floats.TryGetValue(id, out float v) ? v : 0f;
        public void SetFloat(string name, float value) => SetFloat(StringToHash(name), value);
        public void SetFloat(int id, float value) => m_Floats[id] = value;
        /// <summary>
        /// Unlike Unity, which moves the parameter toward value over dampTime, this overload
        /// ignores dampTime and deltaTime and sets the value at once.
        /// </summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime) => SetFloat(name, value);
        public void SetFloat(int id, float value, float dampTime, float deltaTime) => SetFloat(id, value);

        public bool GetBool(string name) => GetBool(StringToHash(name));
        public bool GetBool(int id) => m_Bools.TryGetValue(id, out bool v) && v;
        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
        public void SetBool(int id, bool value) => m_Bools[id] = value;

        public void Play(string stateName) => Play(stateName, -1, float.NegativeInfinity);
        public void Play(string stateName, int layer) => Play(stateName, layer, float.NegativeInfinity);
        public void Play(string stateName, int layer, float normalizedTime) => Play(StringToHash(stateName), layer, normalizedTime);
        public void Play(int stateNameHash) => Play(stateNameHash, -1, float.NegativeInfinity);
        public void Play(int stateNameHash, int layer) => Play(stateNameHash, layer, float.NegativeInfinity);

        /// <summary>
        /// Any hash is accepted, even one naming no state, and layer -1 falls back to layer 0;
        /// Unity instead warns when the state cannot be found and, for layer -1, uses the first
        /// layer that holds the state.
        /// </summary>
        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            int l = Math.Max(0, layer);
            bool restart = !float.IsNegativeInfinity(normalizedTime) || !m_LayerState.TryGetValue(l, out int cur) || cur != stateNameHash;
            m_LayerState[l] = stateNameHash;
            if (restart)
            {
                float t = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
                m_LayerStart[l] = Time.time - t;
            }
        }

        /// <summary>
        /// Empty in this stub: Unity evaluates the controller by deltaTime here, advancing states
        /// and calling StateMachineBehaviour callbacks, but nothing runs and no state info changes.
        /// </summary>
        public void Update(float deltaTime) { }
    }

    public sealed class AnimationState
    {
        internal float m_StartTime;
        internal bool m_Playing;

        public AnimationClip clip { get; internal set; }
        public string name { get; set; }
        public bool enabled { get; set; }
        public WrapMode wrapMode { get; set; }
        public float speed { get; set; } = 1f;
        public int layer { get; set; }
        public float length => clip != null ? clip.length : 0f;

        public float time
        {
            // Time comes from the clock times the current speed, so changing speed mid-play
            // rescales the whole elapsed time and makes time jump; in Unity speed only changes how
            // fast time advances from then on.
            get => m_Playing ? (Time.time - m_StartTime) * speed : 0f;
            set => m_StartTime = Time.time - (speed != 0f ? value / speed : 0f);
        }

        public float normalizedTime
        {
            get => length > 0f ? time / length : 0f;
            set => time = value * length;
        }

        // A clip played once is over when its time has run past its length.
        internal bool IsRunning
        {
            get
            {
                if (!m_Playing)
                {
                    return false;
                }
                WrapMode mode = wrapMode != WrapMode.Default ? wrapMode : clip != null ? clip.wrapMode : WrapMode.Default;
                if (mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever)
                {
                    return true;
                }
                return time < length;
            }
        }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        private readonly List<AnimationState> m_States = new List<AnimationState>();

        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in m_States)
                {
                    if (s.IsRunning)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public AnimationState this[string name] => Find(name);

        private AnimationState Find(string name)
        {
            foreach (AnimationState s in m_States)
            {
                if (s.name == name)
                {
                    return s;
                }
            }
            if (clip != null && clip.name == name)
            {
                return Add(clip, name);
            }
            return null;
        }

        private AnimationState Add(AnimationClip c, string name)
        {
            var state = new AnimationState { clip = c, name = name, wrapMode = wrapMode };
            m_States.Add(state);
            return state;
        }

        public bool Play() => Play(PlayMode.StopSameLayer);

        public bool Play(PlayMode mode)
        {
            if (clip == null)
            {
                return false;
            }
            return Play(clip.name, mode);
        }

        public bool Play(string animation) => Play(animation, PlayMode.StopSameLayer);

        public bool Play(string animation, PlayMode mode)
        {
            AnimationState state = Find(animation);
            if (state == null)
            {
                return false;
            }
            foreach (AnimationState s in m_States)
            {
                if (s != state && (mode == PlayMode.StopAll || s.layer == state.layer))
                {
                    s.m_Playing = false;
                    s.enabled = false;
                }
            }
            state.m_Playing = true;
            state.enabled = true;
            // The start time is always reset, so playing a clip that is already running rewinds
            // it, whereas Unity leaves an already playing animation running without rewinding it.
            state.m_StartTime = Time.time;
            return true;
        }

        public void Stop()
        {
            foreach (AnimationState s in m_States)
            {
                s.m_Playing = false;
                s.enabled = false;
            }
        }

        public void Stop(string name)
        {
            AnimationState s = Find(name);
            if (s != null)
            {
                s.m_Playing = false;
                s.enabled = false;
            }
        }

        public bool IsPlaying(string name)
        {
            AnimationState s = Find(name);
            return s != null && s.IsRunning;
        }

        public IEnumerator GetEnumerator()
        {
            if (clip != null)
            {
                Find(clip.name);
            }
            return m_States.ToArray().GetEnumerator();
        }
    }
}
