/*
 * Builds duration strings. FormatTime splits whole seconds into days, hours, minutes and seconds,
 * keeps at most two adjacent units and adds unit names that LocalizeUnit fetches once from
 * LanguageManager and caches in static arrays until Reset clears the flag. ConvertToTime gives
 * clock-style m:ss or h:mm:ss text. FormatTime reuses one static StringBuilder and clears it at
 * the start of each call.
 */
using System;
using System.Text;
using UnityEngine;

public static class TimeFormatter
{
    private static readonly string[] TimeUnit = new string[]{ "d", "h", "m", "s" };
    private static readonly string[] TimeUnit2 = new string[] { "DAY", "H", "MIN", "SEC" };
    /// <summary>
    /// Filled by LocalizeUnit in the same order as TimeUnit and TimeUnit2, so index 0 to 3 is day,
    /// hour, minute, second in both.
    /// </summary>
    static string[] TimeUnit_Text = new string[4];
    static string[] TimeUnit2_Text = new string[4];

    private static readonly StringBuilder StringBuilder = new StringBuilder();
    private static bool _unitLocalized = false;

    public enum TimeUnitType
    {
        t1,
        t2,
    }

    //---------------------------------------------------------------------
    public static void Reset()
    {        
        // Only clears the flag; the cached texts stay until the next LocalizeUnit overwrites them.
        _unitLocalized = false;
    }

    //---------------------------------------------------------------------
    public static void LocalizeUnit()
    {
        if (_unitLocalized)
        {
            return;
        }

        for (int i = 0; i < TimeUnit.Length; i++)
        {
            TimeUnit_Text[i] = LanguageManager.GetValue(TimeUnit[i]);
        }

        for (int i = 0; i < TimeUnit2.Length; i++)
        {
            TimeUnit2_Text[i] = LanguageManager.GetValue(TimeUnit2[i]);
        }

        _unitLocalized = true;
    }

    //---------------------------------------------------------------------
    public static string FormatTime(double totalSeconds, TimeUnitType tType = TimeUnitType.t1)
    {
        LocalizeUnit();

        // Fractions are cut off toward zero, and negative input clamps to 0.
        var seconds = (int)totalSeconds;

        if (seconds < 0)
        {
            seconds = 0;
        }

        StringBuilder.Length = 0;

        // -1 marks a unit that is not printed; a unit whose threshold is not reached stays -1, so
        // 45 s leaves days, hours and minutes at -1.
        var timeSplits = new int[]{ -1, -1, -1, -1 };
        if (seconds >= 86400)
        {
            timeSplits[0] = (seconds / 86400);
        }
        if (seconds >= 3600)
        {
            timeSplits[1] = (seconds / 3600) % 24;
        }
        if (seconds >= 60)
        {
            timeSplits[2] = (seconds / 60) % 60;
        }
        timeSplits[3] = seconds % 60;

        // Days hide minutes and seconds, and hours hide seconds: 90061 s splits to 1,1,1,1 and
        // prints only days and hours.
        if (timeSplits[0] > 0)
        {
            timeSplits[2] = -1;
            timeSplits[3] = -1;
        }

        if (timeSplits[1] > 0)
        {
            timeSplits[3] = -1;
        }

        // Drops trailing zero units from the right until the first nonzero one, so 3600 s gives
        // hours 1 and minutes 0 and prints only the hour.
        for (int idx = timeSplits.Length - 1; idx >= 0; idx--) 
        {
            if (timeSplits[idx] <= 0)
            {
                timeSplits[idx] = -1;
            }
            else
            {
                break;
            }
        }   

        for (int i = 0; i < timeSplits.Length; i++)
        {
            if(timeSplits[i] >= 0)
            {
                StringBuilder.Append(timeSplits[i]);
                // t1 puts the unit right after the number, and t2 puts the language space between
                // them. Every printed unit except seconds gets a trailing separator, which TrimEnd
                // removes at the end when it is a space.
                if (tType == TimeUnitType.t1)
                {
                    StringBuilder.Append(TimeUnit_Text[i]);
                }
                else
                {
                    StringBuilder.Append(MonoSingleton<LanguageManager>.Inst.GetLanguageSpace());
                    StringBuilder.Append(TimeUnit2_Text[i]);
                }

                if (i < timeSplits.Length - 1)
                {
                    StringBuilder.Append(MonoSingleton<LanguageManager>.Inst.GetLanguageSpace());
                }
            }
        }

        // Reached only when every unit was dropped, as for input under one second or negative,
        // giving "0" plus the seconds unit.
        if (StringBuilder.Length == 0)
        {
            StringBuilder.Append("0");
            StringBuilder.Append(MonoSingleton<LanguageManager>.Inst.GetLanguageSpace());
            StringBuilder.Append(tType == TimeUnitType.t1 ? TimeUnit_Text[3] : TimeUnit2_Text[3]);
        }
                
        return StringBuilder.ToString().TrimEnd(' ');
    }

    //---------------------------------------------------------------------
    public static string ConvertToTime(float time)
    {
        int hour = 0, minute = 0, second = 0;
        return ConvertToTime(time, out hour, out minute, out second);
    }

    //---------------------------------------------------------------------
    public static string ConvertToTime(float time, out int hour, out int minute, out int second)
    {
        // Rounds up, so 59.2 becomes 60 and prints 1:00. Minutes wrap at 60 only when there is at
        // least one hour: 3725 gives 1:02:05, 600 gives 10:00.
        int t = Mathf.CeilToInt(time); //上取整
        second = t % 60;
        minute = t / 60;
        hour = minute / 60;
        if (hour >= 1)
        {
            minute = minute % 60;
        }
        StringBuilder.Length = 0;
        if (hour > 0)
        {
            return string.Format("{0}:{1:D2}:{2:D2}", hour, minute, second);
        }
        return string.Format("{0}:{1:D2}", minute, second);
    }
}
