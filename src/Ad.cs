/*
 * Base MonoBehaviour for ad providers; UserId joins Identifys.UserId and GameConfig.Region with a
 * colon.
 */
using UnityEngine;
using System;

public abstract class Ad : MonoBehaviour
{
    public Action OnAdAvailabilityChange;

    public abstract void PlayAd();
    public abstract bool IsAdAvailable();
    public abstract void RequestAd();

    protected string UserId
    {
        get { return Identifys.UserId + ":" + GameConfig.Region; }
    }
}
