using System;
using UnityEngine;

/// <summary>
/// Clip name and volume of every sound id.
/// </summary>
public class AudioData : ScriptableObject
{
    [Serializable]
    public class StringAudioConfigDictionary : SerializableDictionary<string, AudioConfig>
    {
    }

    public StringAudioConfigDictionary Data = new StringAudioConfigDictionary();
}
