/*
 * Editor inspector buttons that build sine and cosine AnimationCurves over 0 to 2π and time
 * Mathf.Sin against SinCurve.Evaluate in steps of 0.000001, logging the elapsed milliseconds.
 */
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class FastMath : MonoBehaviour
{
    public AnimationCurve SinCurve;

    public AnimationCurve CosCurve;

    [InspectorButton(InspectorDiplayMode.EditorOnly)]
    private void Test()
    {
        float f = Mathf.PI * 2;
        Stopwatch sw = new Stopwatch();
        sw.Start();
        for (float i = 0; i < f; i += 0.000001f)
        {
            Mathf.Sin(i);
        }
        sw.Stop();
        Debug.Log(sw.ElapsedMilliseconds);

        sw.Start();
        for (float i = 0; i < f; i += 0.000001f)
        {
            SinCurve.Evaluate(i);
        }
        sw.Stop();
        Debug.Log(sw.ElapsedMilliseconds);

    }

    private void Update()
    {

    }

    [InspectorButton(InspectorDiplayMode.EditorOnly)]
    private void MakeCurve()
    {
        SinCurve = new AnimationCurve();
        CosCurve = new AnimationCurve();
        float limit = Mathf.PI * 2;
        // A key every 0.001 gives roughly 6,283 keys per curve.
        for (float x = 0; x <= limit; x += 0.001f)
        {
            SinCurve.AddKey(x, Mathf.Sin(x));
            CosCurve.AddKey(x, Mathf.Cos(x));
        }
    }
}
