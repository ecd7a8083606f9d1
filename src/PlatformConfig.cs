/*
 * Serializable per-platform settings: platform, server region, versions and channel id; the
 * constructor sets only the platform.
 */
using System;
using UnityEngine;

[Serializable]
public class PlatformConfig
{
    public Platform Platform;
    public ServerRegion Region;

    public string Version = "1.0.0";
    public string DisplayVersion = "1.0.0";

    public string ChannelId = string.Empty;

    public PlatformConfig(Platform platform)
    {
        this.Platform = platform;
    }
}
