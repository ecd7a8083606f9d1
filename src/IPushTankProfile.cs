/*
 * Declares a timed tank offer loaded from text, exposing visibility, the offered tank id and
 * remaining time.
 */
using ExitGames.Client.Photon;
using System;

public interface IPushTankProfile
{
    void LoadProfile(string txt);

    bool IsShow();

    int GetPushTankID();
    
    TimeSpan GetRemainingTime();
}
