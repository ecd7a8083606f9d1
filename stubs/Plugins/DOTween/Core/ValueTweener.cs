// Stands in for DOTween's typed tweeners (TweenerCore and its value plug-ins): reads the start through a getter, writes each step through a setter.
using System;
using System.Globalization;

namespace DG.Tweening.Core
{
    internal sealed class ValueTweener<T> : Tweener
    {
        private readonly DOGetter<T> _getter;
        private readonly DOSetter<T> _setter;
        private readonly Func<T, T, T> _change;
        private readonly Func<T, T, float, T> _evaluate;
        private readonly Func<T, T, T> _add;
        private T _startValue;
        private T _endValue;
        private T _changeValue;
        private bool _startFixed;

        /// <param name="change">The change from a start to an end value.</param>
        /// <param name="evaluate">Start plus the change times a fraction (above 1 for Incremental loops).</param>
        /// <param name="add">A value plus an offset, for relative end values.</param>
        internal ValueTweener(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration,
            Func<T, T, T> change, Func<T, T, float, T> evaluate, Func<T, T, T> add)
        {
            _getter = getter;
            _setter = setter;
            _endValue = endValue;
            this.duration = duration;
            _change = change;
            _evaluate = evaluate;
            _add = add;
        }

        protected override void Startup()
        {
            if (!_startFixed)
            {
                _startValue = _getter();
                if (isRelative)
                {
                    _endValue = _add(_startValue, _endValue);
                }
            }
            _changeValue = _change(_startValue, _endValue);
        }

        protected override void Apply(float easedFraction, int loop)
        {
            var increments = loopType == LoopType.Incremental ? loop : 0;
            _setter(_evaluate(_startValue, _changeValue, increments + easedFraction));
        }

        public override Tweener ChangeStartValue(object newStartValue, float newDuration = -1f)
        {
            _startValue = newStartValue is T
                ? (T)newStartValue
                : (T)Convert.ChangeType(newStartValue, typeof(T), CultureInfo.InvariantCulture);
            _startFixed = true;
            if (newDuration > 0f)
            {
                duration = newDuration;
            }
            _changeValue = _change(_startValue, _endValue);
            MarkStartupDone();
            GotoStart();
            return this;
        }

        internal override void SetFrom(bool relative)
        {
            var current = _getter();
            _startValue = relative ? _add(current, _endValue) : _endValue;
            _endValue = current;
            _startFixed = true;
            isRelative = false;
            _changeValue = _change(_startValue, _endValue);
            MarkStartupDone();
            _setter(_startValue);
        }
    }
}
