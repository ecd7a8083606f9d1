// Stands in for DOTween's Tween: the timing (delay, loops, ease, time scale), play state and callbacks shared by tweeners and sequences.
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween : ABSSequentiable
    {
        private const float MinDuration = 1e-5f;

        public float timeScale = 1f;
        public object id;
        public object target;

        internal float duration;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal bool autoKill = true;
        internal bool isRelative;
        internal Ease easeType = Ease.OutQuad;
        internal AnimationCurve easeCurve;

        internal TweenCallback onStart;
        internal TweenCallback onPlay;
        internal TweenCallback onPause;
        internal TweenCallback onUpdate;
        internal TweenCallback onStepComplete;
        internal TweenCallback onComplete;
        internal TweenCallback onKill;

        internal bool active = true;
        internal bool isPlaying;
        internal bool isBackwards;
        internal bool isComplete;
        internal Sequence sequenceParent;

        private bool _startupDone;
        private bool _playedOnce;
        private bool _playPending;
        private float _elapsedDelay;
        private float _position;

        /// <summary>
        /// True once the tween has started playing (after its delay); a rewind clears it.
        /// </summary>
        public bool playedOnce
        {
            get { return _playedOnce; }
        }

        internal bool StartupDone
        {
            get { return _startupDone; }
        }

        internal float Position
        {
            get { return _position; }
        }

        /// <summary>
        /// One loop; a zero duration is kept just above zero so that the start and the end stay apart.
        /// </summary>
        private float LoopDuration
        {
            get { return duration > MinDuration ? duration : MinDuration; }
        }

        internal float FullDuration
        {
            get { return loops < 0 ? float.PositiveInfinity : LoopDuration * loops; }
        }

        /// <summary>
        /// Reads the start values; runs once, the first time the tween moves.
        /// </summary>
        protected abstract void Startup();

        /// <summary>
        /// Sets the target for the eased fraction of the given loop.
        /// </summary>
        protected abstract void Apply(float easedFraction, int loop);

        internal void MarkStartupDone()
        {
            _startupDone = true;
        }

        /// <summary>
        /// One frame of a playing root tween: the delay runs first, then the position moves.
        /// </summary>
        internal void Advance(float deltaTime)
        {
            if (_elapsedDelay < delay)
            {
                _elapsedDelay += deltaTime;
                if (_elapsedDelay < delay)
                {
                    return;
                }
                deltaTime = _elapsedDelay - delay;
                _elapsedDelay = delay;
            }
            if (!_playedOnce)
            {
                _playedOnce = true;
                EnsureStartup();
                Invoke(onStart);
            }
            if (_playPending)
            {
                _playPending = false;
                Invoke(onPlay);
            }
            if (active && isPlaying)
            {
                MoveTo(_position + (isBackwards ? -deltaTime : deltaTime));
            }
        }

        /// <summary>
        /// Moves to a position (time over all loops, delay excluded), firing OnStepComplete,
        /// OnUpdate and, on reaching the end forwards, OnComplete.
        /// </summary>
        internal void MoveTo(float to)
        {
            EnsureStartup();
            var total = FullDuration;
            if (to < 0f)
            {
                to = 0f;
            }
            if (to > total)
            {
                to = total;
            }
            var previous = _position;
            var loopsBefore = CompletedLoops(previous);
            _position = to;
            ApplyPosition();
            if (!isBackwards)
            {
                for (var i = CompletedLoops(to) - loopsBefore; i > 0; i--)
                {
                    Invoke(onStepComplete);
                }
            }
            Invoke(onUpdate);
            if (!isBackwards && loops >= 0 && to >= total && previous < total)
            {
                ReachEnd();
            }
            else if (isBackwards && to <= 0f)
            {
                isPlaying = false;
            }
        }

        /// <summary>
        /// Driven by a parent sequence: moves only when the position changes.
        /// </summary>
        internal void NestedMoveTo(float to, bool backwards)
        {
            if (to > FullDuration)
            {
                to = FullDuration;
            }
            if (_startupDone && to == _position)
            {
                return;
            }
            isBackwards = backwards;
            MoveTo(to);
        }

        private int CompletedLoops(float position)
        {
            if (loops >= 0 && position >= FullDuration)
            {
                return loops;
            }
            return (int)(position / LoopDuration);
        }

        private void ApplyPosition()
        {
            int loop;
            float fraction;
            if (loops >= 0 && _position >= FullDuration)
            {
                loop = loops - 1;
                fraction = 1f;
            }
            else
            {
                loop = (int)(_position / LoopDuration);
                fraction = (_position - loop * LoopDuration) / LoopDuration;
            }
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                fraction = 1f - fraction;
            }
            Apply(Evaluate(fraction), loop);
        }

        private float Evaluate(float fraction)
        {
            if (easeCurve == null)
            {
                return EaseCurves.Evaluate(easeType, fraction);
            }
            var keys = easeCurve.keys;
            if (keys.Length == 0)
            {
                return fraction;
            }
            var start = keys[0].time;
            var end = keys[keys.Length - 1].time;
            return easeCurve.Evaluate(start + (end - start) * fraction);
        }

        private void EnsureStartup()
        {
            if (!_startupDone)
            {
                _startupDone = true;
                Startup();
            }
        }

        private void ReachEnd()
        {
            isComplete = true;
            isPlaying = false;
            Invoke(onComplete);
            if (autoKill && isComplete && !isPlaying && sequenceParent == null)
            {
                Kill(false);
            }
        }

        internal void Play()
        {
            if (isPlaying || (isComplete && !isBackwards))
            {
                return;
            }
            isPlaying = true;
            _playPending = true;
        }

        internal void PlayForward()
        {
            isBackwards = false;
            Play();
        }

        internal void PlayBackwards()
        {
            isBackwards = true;
            if (_position > 0f)
            {
                isComplete = false;
                Play();
            }
        }

        internal void Pause()
        {
            if (!isPlaying)
            {
                return;
            }
            isPlaying = false;
            Invoke(onPause);
        }

        /// <summary>
        /// Back to the start values, paused; with includeDelay the delay plays again.
        /// </summary>
        internal void Rewind(bool includeDelay)
        {
            isPlaying = false;
            isComplete = false;
            isBackwards = false;
            _playedOnce = false;
            _playPending = false;
            _elapsedDelay = includeDelay ? 0f : delay;
            GotoStart();
        }

        internal void GotoStart()
        {
            isComplete = false;
            _position = 0f;
            if (_startupDone)
            {
                ApplyPosition();
            }
        }

        internal void Restart(bool includeDelay, float changeDelayTo)
        {
            if (changeDelayTo >= 0f)
            {
                delay = changeDelayTo;
            }
            Rewind(includeDelay);
            Play();
        }

        /// <summary>
        /// Jumps to the end and fires OnComplete; a tween that loops forever is left as it is.
        /// </summary>
        internal void Complete()
        {
            if (loops < 0 || isComplete)
            {
                return;
            }
            _elapsedDelay = delay;
            isBackwards = false;
            MoveTo(FullDuration);
        }

        internal void Kill(bool complete)
        {
            if (complete)
            {
                Complete();
            }
            if (!active)
            {
                return;
            }
            active = false;
            isPlaying = false;
            TweenManager.Remove(this);
            KillNested();
            Invoke(onKill);
        }

        protected virtual void KillNested()
        {
        }

        /// <summary>
        /// A callback that throws passes its exception straight to the caller here, while DOTween
        /// in its default safe mode catches the exception and logs it as a warning.
        /// </summary>
        private static void Invoke(TweenCallback callback)
        {
            if (callback != null)
            {
                callback();
            }
        }
    }
}
