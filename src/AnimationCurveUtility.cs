/*
 * Builds an AnimationCurve from JSON through JsonUtility, which fills the private serializable
 * KeyData and CurveData classes by matching field names. Only time, value and the two tangents of
 * each key are read. The wrap modes written by DebugStringExtensions.ToJson are ignored.
 */
using System;
using UnityEngine;

public static class AnimationCurveUtility
{
    [Serializable]
    private class KeyData
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;
    }

    [Serializable]
    private class CurveData
    {
        public KeyData[] keys;
    }

    /// <summary>
    /// Reads a curve written as {"keys":[{"time":0,"value":0,"inTangent":0,"outTangent":1},...]}.
    /// </summary>
    public static AnimationCurve FromJson(string json)
    {
        var data = JsonUtility.FromJson<CurveData>(json);
        var keyframes = new Keyframe[data.keys.Length];
        for (int i = 0; i < keyframes.Length; i++)
        {
            KeyData key = data.keys[i];
            // Keyframes keep the order they have in the JSON array.
            keyframes[i] = new Keyframe(key.time, key.value, key.inTangent, key.outTangent);
        }
        return new AnimationCurve(keyframes);
    }
}
