using UnityEngine;

public static class BoundsEx
{
    /// <summary>
    /// True when the box overlaps the camera's view: its corners, taken to viewport space, are not
    /// all off one side of it or all behind the camera.
    /// </summary>
    public static bool IsBoundsInCamera(Bounds bounds, Camera camera)
    {
        Vector3 min = bounds.min;
        Vector3 max = bounds.max;
        bool allLeft = true, allRight = true, allBelow = true, allAbove = true, allBehind = true;
        for (int i = 0; i < 8; i++)
        {
            var corner = new Vector3((i & 1) == 0 ? min.x : max.x, (i & 2) == 0 ? min.y : max.y, (i & 4) == 0 ? min.z : max.z);
            Vector3 p = camera.WorldToViewportPoint(corner);
            allLeft &= p.x < 0f;
            allRight &= p.x > 1f;
            allBelow &= p.y < 0f;
            allAbove &= p.y > 1f;
            allBehind &= p.z < 0f;
        }
        return !(allLeft || allRight || allBelow || allAbove || allBehind);
    }
}
