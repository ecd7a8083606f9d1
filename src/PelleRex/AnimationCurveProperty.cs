using System;
using UnityEngine;

namespace PelleRex
{
    /// <summary>
    /// A curve read along its own clock: each step moves the clock on and reads the curve there.
    /// </summary>
    [Serializable]
    public class AnimationCurveProperty
    {
        public AnimationCurve Curve = AnimationCurve.Linear(0, 1, 1, 1);

        private float _time;

        public float EvaluateStep(float step)
        {
            _time += step;
            return Curve.Evaluate(_time);
        }
    }
}
