/*
 * Exposes one shared read-only Vector3 with all three components set to one.
 */
using UnityEngine;

public static class Vector3Extension
{
    public static readonly Vector3 one = new Vector3(1f, 1f, 1f);
}
