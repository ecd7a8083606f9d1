/*
 * Tolerance float comparison and an extension form of string.IsNullOrWhiteSpace.
 */
using System;

public static class Extensions
{
    public static bool AlmostEquals(this float target, float second, float floatDiff)
    {
        // Strict: a gap equal to floatDiff fails.
        return Math.Abs(target - second) < floatDiff;
    }

    public static bool IsNullOrWhiteSpace(this string value)
    {
        return string.IsNullOrWhiteSpace(value);
    }
}
