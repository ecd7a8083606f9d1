// Stands in for DOTween's Sequence: tweens placed on one timeline (appended, joined, with intervals) and played as one tween.
using System.Collections.Generic;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        private readonly List<Tween> _tweens = new List<Tween>();
        private readonly List<float> _starts = new List<float>();
        private float _lastInsertTime;
        private float _lastTime;
        private int _lastLoop;

        internal Sequence()
        {
            easeType = Ease.Linear;
        }

        /// <summary>
        /// The tween leaves the root list: from now on the sequence alone moves it. A tween that
        /// loops forever plays once inside it.
        /// </summary>
        internal void Insert(float atPosition, Tween tween)
        {
            TweenManager.Remove(tween);
            tween.sequenceParent = this;
            tween.isPlaying = false;
            if (tween.loops < 0)
            {
                tween.loops = 1;
            }
            _tweens.Add(tween);
            _starts.Add(atPosition);
            _lastInsertTime = atPosition;
            var end = atPosition + tween.delay + tween.FullDuration;
            if (end > duration)
            {
                duration = end;
            }
        }

        internal void Append(Tween tween)
        {
            Insert(duration, tween);
        }

        internal void Join(Tween tween)
        {
            Insert(_lastInsertTime, tween);
        }

        internal void AppendInterval(float interval)
        {
            duration += interval;
        }

        protected override void Startup()
        {
        }

        /// <summary>
        /// On entering a later loop the previous loop is first played to its end.
        /// </summary>
        protected override void Apply(float easedFraction, int loop)
        {
            if (loop > _lastLoop)
            {
                DriveTo(loopType == LoopType.Yoyo && _lastLoop % 2 == 1 ? 0f : duration);
            }
            _lastLoop = loop;
            DriveTo(easedFraction * duration);
        }

        /// <summary>
        /// Forwards the tweens are moved in timeline order, backwards in reverse order; a tween
        /// whose start is not reached yet is left untouched, or sent back to its start if it ran.
        /// </summary>
        private void DriveTo(float time)
        {
            var backwards = time < _lastTime;
            _lastTime = time;
            if (backwards)
            {
                for (var i = _tweens.Count - 1; i >= 0; i--)
                {
                    Drive(i, time, true);
                }
            }
            else
            {
                for (var i = 0; i < _tweens.Count; i++)
                {
                    Drive(i, time, false);
                }
            }
        }

        private void Drive(int index, float time, bool backwards)
        {
            var tween = _tweens[index];
            var position = time - _starts[index] - tween.delay;
            if (position < 0f)
            {
                if (tween.StartupDone && tween.Position > 0f)
                {
                    tween.NestedMoveTo(0f, true);
                }
                return;
            }
            tween.NestedMoveTo(position, backwards);
        }

        protected override void KillNested()
        {
            foreach (var tween in _tweens)
            {
                tween.sequenceParent = null;
                tween.Kill(false);
            }
        }
    }
}
