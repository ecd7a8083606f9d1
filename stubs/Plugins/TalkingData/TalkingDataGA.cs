// Stands in for TalkingData Game Analytics' TalkingDataGA: the session starts, nothing is sent.
public static class TalkingDataGA
{
    public static void OnStart(string appId, string channelId)
    {
    }

    public static void SetVerboseLogDisabled()
    {
    }
}
