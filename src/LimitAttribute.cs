using System;

/// <summary>
/// Marks a number field with the bounds the inspector keeps it within.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class LimitAttribute : Attribute
{
    public readonly float Min;
    public readonly float Max;

    public LimitAttribute(float min, float max = float.MaxValue)
    {
        Min = min;
        Max = max;
    }
}
