/*
 * After Init, polls every 3 seconds while the garage exists to see whether the trusted client time
 * has moved into a new day. On a new day it schedules TriggerDaySwitch 3 seconds later, at most
 * once at a time. TriggerDaySwitch records the new day, sets a scene-scoped flag to refresh the
 * daily selection UI, and sends a "Login" request.
 */
using System;
using UnityEngine;
using XLua;

public class TimeWatcher : MonoBehaviour {

    private DateTime recordDayInGarage;

    public void Init()
    {
        recordDayInGarage = TimeManager.Inst.ClientTrustyNowTime;
        InvokeRepeating("CheckNewDayInGarage", 3f, 3f);
    }

    private void CheckNewDayInGarage()
    {
        if (!TankGarage.Exist())
        {
            // The recorded day is left unchanged, so a day change that happens outside the garage
            // is caught on return.
            return;
        }
        var nowTime = TimeManager.Inst.ClientTrustyNowTime;
        if (!TimeManager.IsSameDay(nowTime, recordDayInGarage))
        {
            // Each poll during the 3-second wait finds the day still different; this guard stops a
            // second switch from being queued.
            if (!IsInvoking("TriggerDaySwitch"))
            {
                Invoke("TriggerDaySwitch", 3f);
            }
        }
    }

    private void TriggerDaySwitch()
    {
        recordDayInGarage = TimeManager.Inst.ClientTrustyNowTime;
        SGData.Put("Mark_RefreshDailySelectionUI", true, SGData.DataScope.Scene);
        Server.Inst.HandRequest("Login");
    }
}
