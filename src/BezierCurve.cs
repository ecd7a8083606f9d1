/*
 * Stores control points for a quadratic and a cubic Bézier curve, plus display settings.
 */
using UnityEngine;


public class BezierCurve : MonoBehaviour {

    public bool ShowB2;
    public bool ShowB3;
    public int SegmentCount = 40;

    public Vector3[] Bezier2Points = new Vector3[3];
    public Vector3[] Bezier3Points = new Vector3[4];

}
