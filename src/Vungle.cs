// Stands in for the Vungle SDK's Vungle class (beside its AdFinishedEventArgs): it initialises, nothing is sent and no ad is ever playable.
using System;
using System.Collections.Generic;

public static class Vungle
{
    public static event Action onInitializeEvent;

    public static event Action<string, bool> adPlayableEvent;

    public static event Action<string> onAdStartedEvent;

    public static event Action<string, AdFinishedEventArgs> onAdFinishedEvent;

    public static void setLogEnable(bool enable)
    {
    }

    public static void init(string appId, string[] placements)
    {
        if (onInitializeEvent != null)
        {
            onInitializeEvent();
        }
    }

    /// <summary>
    /// The load finds no ad, so the placement is reported not playable.
    /// </summary>
    public static void loadAd(string placementId)
    {
        if (adPlayableEvent != null)
        {
            adPlayableEvent(placementId, false);
        }
    }

    public static bool isAdvertAvailable(string placementId)
    {
        return false;
    }

    public static void playAd(Dictionary<string, object> options, string placementId)
    {
    }

    public static void onPause()
    {
    }

    public static void onResume()
    {
    }
}
