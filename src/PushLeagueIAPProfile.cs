/*
 * Holds the pushed league purchase offer loaded from JSON (offer index, expiry date, purchased
 * flag) and the player's league level derived from medals. The first LoadLeagueLevel call records
 * a baseline level. After that, any level change makes UpdateToSever log the level through
 * GameAnalysis. For level 12 or lower with an expired offer, it also asks the server for a new
 * one. Every getter calls UpdateToSever first, so a pending level change is handled before the
 * expiry or index is read.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;
using XLua;

[Hotfix]
public class PushLeagueIAPProfile : IPushLeagueIAPProfile
{
    private int iapIndex;
    private DateTime expiredDate;
    
    private int level;
    private int oldlevel;

    private bool init;

    public PushLeagueIAPProfile()
    {
    }

    public bool IsBuyCurPackage { get; private set; }

    public void LoadLeagueLevel(int Medal)
    {
        level = CfgDataCollection.GetLeagueCfgData().GetLevel(Medal);

        // The first call copies level into oldlevel, so the initial load sends nothing. Until then
        // init is false and UpdateToSever does nothing.
        if (!init)
        {
            oldlevel = level;
            init = true;
        }
        UpdateToSever();
    }

    public void LoadProfile(string txt)
    {
        Dictionary<string, object> dicData = Json.Deserialize(txt) as Dictionary<string, object>;

        if (dicData != null)
        {
            if (dicData.ContainsKey("IAPL"))
                iapIndex = int.Parse(dicData["IAPL"].ToString());

            if (dicData.ContainsKey("EndDate"))
                expiredDate = DateTime.Parse(dicData["EndDate"] + " 00:00:00.0000000");

            if (dicData.ContainsKey("IsBuy"))
                IsBuyCurPackage = int.Parse(dicData["IsBuy"].ToString()) == 0 ? false : true;
            else
                IsBuyCurPackage = true;
        }
    }

    public void UpdateToSever()
    {
        if (oldlevel != level&& init)
        {
            // oldlevel is updated first, so repeated calls at the same level act only once per
            // change.
            oldlevel = level;

            GameAnalysis.LeagueEvent(level);

            if (level <= 12)
            {
                TimeSpan remainingTime = expiredDate - DateTime.Now;
                if (remainingTime.TotalSeconds <= 0)
                {
                    DateTime date = MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime;
                    var t = date.Day;

                    // The day of the month picks the argument: days 9–18 send "18", days 19–28
                    // send "28", and all others (1–8, 29–31) send "08". Example: the 20th sends
                    // "28".
                    if (t > 8 && t <= 18) MonoSingleton<Server>.Inst.HandRequest("PushLeagueIAP", new object[] { "18" });
                    else if (t > 18 && t <= 28) MonoSingleton<Server>.Inst.HandRequest("PushLeagueIAP", new object[] { "28" });
                    else MonoSingleton<Server>.Inst.HandRequest("PushLeagueIAP", new object[] { "08" });
                }
            }
        }
    }

    public bool IsShow()
    {
        UpdateToSever();
        
        // Expiry is compared against the local DateTime.Now.
        TimeSpan remainingTime = expiredDate - System.DateTime.Now;
        return remainingTime.TotalSeconds > 0;
    }

    public int GetPushIapIndex()
    {
        UpdateToSever();
        return iapIndex;
    }

    public TimeSpan GetRemainingTime()
    {
        UpdateToSever();
        return expiredDate - System.DateTime.Now;
    }
}
