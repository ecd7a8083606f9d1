/*
 * Serializable settings holding an app ID, a placement ID, a per-day show count and a logging
 * switch.
 */
using System;

[Serializable]
public class VungleParam
{
    public string AppID;

    public string PlacementId;

    public int ShowCountPerDay;

    public bool EnableLog;
}
