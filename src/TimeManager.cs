using System;
using UnityEngine;

/// <summary>
/// The server clock. ServerTimestamp (Unix seconds) is set from the server's reply and runs on with
/// real time from then; before that it follows the device clock. The client trusty times are that
/// clock shifted by the user's Zoom offset; the server keeps UTC.
/// </summary>
public class TimeManager : MonoSingleton<TimeManager>
{
    public static readonly DateTime UNIX_START = new DateTime(1970, 1, 1, 0, 0, 0);

    private double _serverTimestamp;
    private float _syncRealtime;

    protected override void Construct()
    {
        DontDestroyOnLoad(gameObject);
        ServerTimestamp = GetUnixTimeStamp(DateTime.UtcNow);
    }

    public double ServerTimestamp
    {
        get { return _serverTimestamp + (Time.realtimeSinceStartup - _syncRealtime); }
        set
        {
            _serverTimestamp = value;
            _syncRealtime = Time.realtimeSinceStartup;
        }
    }

    public long ServerTimestamp_MS
    {
        get { return (long)(ServerTimestamp * 1000d); }
    }

    public DateTime ServerDateTimeAtServerTimezone
    {
        get { return UNIX_START.AddSeconds(ServerTimestamp); }
    }

    public double SecondsOfDayServer
    {
        get { return ServerDateTimeAtServerTimezone.TimeOfDay.TotalSeconds; }
    }

    public DateTime ClientTrustyNowTime
    {
        get { return TimestampToClientTrustyTime(ServerTimestamp); }
    }

    public double ClientTrustyNowTimeUnix
    {
        get { return GetUnixTimeStamp(ClientTrustyNowTime); }
    }

    public DateTime ClientWeekFirstDay
    {
        get { return GetWeekFirstDay(ClientTrustyNowTime); }
    }

    public double SecondsToTomorrow
    {
        get
        {
            DateTime now = ClientTrustyNowTime;
            return (now.Date.AddDays(1) - now).TotalSeconds;
        }
    }

    public DateTime TimestampToClientTrustyTime(double timestamp)
    {
        return UNIX_START.AddSeconds(timestamp + UserProfile.Inst.Zoom);
    }

    public static double GetUnixTimeStamp(DateTime time)
    {
        return (time - UNIX_START).TotalSeconds;
    }

    public static bool IsSameDay(DateTime a, DateTime b)
    {
        return a.Date == b.Date;
    }

    /// <summary>
    /// Weeks start on Monday: the Monday 00:00 on or before the given day.
    /// </summary>
    public static DateTime GetWeekFirstDay(DateTime time)
    {
        int daysSinceMonday = ((int)time.DayOfWeek + 6) % 7;
        return time.Date.AddDays(-daysSinceMonday);
    }

    public static DateTime GetSundayDate(DateTime time)
    {
        return GetWeekFirstDay(time).AddDays(6);
    }

    public static int CalcTotalSeconds(int days, int hours, int minutes)
    {
        return ((days * 24 + hours) * 60 + minutes) * 60;
    }
}
