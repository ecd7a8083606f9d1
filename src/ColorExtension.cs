/*
 * Fixed green and yellow colors, built once as readonly static fields.
 */
using UnityEngine;

public static class ColorExtension
{
    public static readonly Color green = new Color(0f, 1f, 0f, 1f);

    public static readonly Color yellow = new Color(1f, 0.92f, 0.016f, 1f);
}
