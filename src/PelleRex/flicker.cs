/*
 * Each frame, sets the intensity of the Light on the same GameObject to lightIntensity scaled by
 * flickerCurve's EvaluateStep result for that frame's Time.deltaTime.
 */
using UnityEngine;

namespace PelleRex
{
    public class flicker : MonoBehaviour
    {
        public AnimationCurveProperty flickerCurve;  // Variation over time
        public float lightIntensity = 1f;  // Average light intensity

        private void Update()
        {
            GetComponent<Light>().intensity = lightIntensity * flickerCurve.EvaluateStep(Time.deltaTime);
        }
    }
}
