using System;

/// <summary>
/// The clip name and volume of one sound id.
/// </summary>
[Serializable]
public struct AudioConfig
{
    public string Name;

    public float Volume;
}
