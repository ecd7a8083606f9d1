// Stands in for TalkingData Game Analytics' TalkingDataGA: the session starts, nothing is sent.
using System.Collections.Generic;

public static class TalkingDataGA
{
    public static void OnStart(string appId, string channelId)
    {
    }

    public static void SetVerboseLogDisabled()
    {
    }

    public static void OnEvent(string actionId, Dictionary<string, object> parameters)
    {
    }
}
