using System;
using UnityEngine;

/// <summary>
/// A closed range that values are clamped into.
/// </summary>
[Serializable]
public struct Threshold
{
    public float Min;

    public float Max;

    public float Clamp(float value)
    {
        return Mathf.Clamp(value, Min, Max);
    }

    public override string ToString()
    {
        return string.Format("[Threshold: Min={0}, Max={1}]", Min, Max);
    }
}
