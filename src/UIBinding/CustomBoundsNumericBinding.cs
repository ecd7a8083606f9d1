using System;

namespace UIBinding
{
    /// <summary>
    /// A numeric binding whose value is clamped to MinValue..MaxValue before it is shown.
    /// </summary>
    public abstract class CustomBoundsNumericBinding : NumericBinding
    {
        public double MinValue = 0;
        public double MaxValue = 1;

        protected sealed override void ApplyNewValue(double val)
        {
            ApplyNewCustomBoundsValue(Math.Max(MinValue, Math.Min(MaxValue, val)));
        }

        protected abstract void ApplyNewCustomBoundsValue(double val);
    }
}
