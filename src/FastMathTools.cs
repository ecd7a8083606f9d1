/*
 * An inspector button fills Curve with e^x keys from Xmin to Xmax, one every 1/60; the defaults
 * give about 60 keys.
 */
using UnityEngine;

public class FastMathTools : MonoBehaviour
{
    public AnimationCurve Curve;
    public float Xmin = 0;
    public float Xmax = 1;

    [InspectorButton(InspectorDiplayMode.EditorOnly)]
    public void CreateExpCurve()
    {
        Curve = new AnimationCurve();
        for (float x = Xmin; x <= Xmax; x += (1.0f / 60))
        {
            Curve.AddKey(x, Mathf.Exp(x));
        }
    }
}
