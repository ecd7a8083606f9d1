/*
 * Holds a pushed tank offer id and its expiry date, read from the "tankPackage" object, and shows
 * the offer while the expiry is later than TimeManager's ClientTrustyNowTime.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;
using XLua;

[Hotfix]
public class PushTankProfile : IPushTankProfile
{
    private int tankID;
    private DateTime expiredDate;

    public PushTankProfile()
    {
    }

    public void LoadProfile(string txt)
    {
        Dictionary<string, object> dicData = Json.Deserialize(txt) as Dictionary<string, object>;

        if (dicData != null)
        {
            if (dicData.ContainsKey("tankPackage"))
            {
                Dictionary<string, object> tankPackage = dicData["tankPackage"] as Dictionary<string, object>;

                // A missing key keeps the earlier value; the expiry falls at midnight of the given
                // date.
                if (tankPackage.ContainsKey("tankID"))
                    tankID = int.Parse(tankPackage["tankID"].ToString());

                if (tankPackage.ContainsKey("expiredDate"))
                    expiredDate = DateTime.Parse(tankPackage["expiredDate"] + " 00:00:00.0000000");
            }
        }
    }

    public bool IsShow()
    {
        // If nothing was ever loaded, expiredDate stays DateTime.MinValue, so the remaining time
        // is negative and this returns false.
        TimeSpan remainingTime = expiredDate - MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime;
        return remainingTime.TotalSeconds > 0;
    }

    public int GetPushTankID()
    {
        return tankID;
    }

    public TimeSpan GetRemainingTime()
    {
        return expiredDate - MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime;
    }
}
