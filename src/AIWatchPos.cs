/*
 * Defines a round watch zone of radius watchRange around this transform, tested on the horizontal
 * plane only.
 */
using UnityEngine;

public class AIWatchPos : MonoBehaviour
{
    public float watchRange = 5;

    public bool IsInRange(Vector3 position, out float sqrDis)
    {
        Vector3 mp = transform.position;
        // The query takes the zone's height, so vertical offset never affects the result.
        position.y = mp.y;
        // sqrDis is set even when the point is out of range.
        sqrDis = Vector3.SqrMagnitude(position - mp);
        float sqrRange = watchRange * watchRange;
        return sqrDis <= sqrRange;
    }
}
