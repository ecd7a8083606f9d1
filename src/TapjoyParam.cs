/*
 * Serializable settings record: key, placement id, logging flag and a multiplier defaulting to 1.
 */
using System;

[Serializable]
public class TapjoyParam
{
    public string SdkKey;

    public string PlacementId;

    public float Multiplier = 1f;

    public bool EnableLog;
}
