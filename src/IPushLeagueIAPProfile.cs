/*
 * Declares a timed in-app purchase offer loaded from text: visibility, offer index, remaining
 * time, league level input and purchase state.
 */
using ExitGames.Client.Photon;
using System;

public interface IPushLeagueIAPProfile
{
    void LoadProfile(string txt);

    bool IsShow();

    int GetPushIapIndex();
    
    TimeSpan GetRemainingTime();

    void LoadLeagueLevel(int Medal);

    bool IsBuyCurPackage { get; }
}
