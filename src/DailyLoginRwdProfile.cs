/*
 * Tracks a weekly daily-login reward from a JSON profile holding the last claimed day index, the
 * reward scheme, the last claim timestamp and a week key. GetActiveRewardDayIdx works out the next
 * day to claim from the length of the configured scheme and whether a claim already happened on
 * the current client date, and HasReceivedToday builds on it. ReceiveDailyLoginRwd updates local
 * state and then sends the server request. TryRequestRefreshIfStale asks the server for a refresh
 * when the stored week key differs from the current week's first day.
 */
using System;
using System.Collections.Generic;

public class DailyLoginRwdProfile:IDailyLoginRwdProfile
{
   /// <summary>
   /// A "yyyy-MM-dd" string compared with the current week's first day; when empty, no staleness
   /// check is done.
   /// </summary>
   private string     week;
   private int        receivedDayIdx;
   private int        rewardScheme;
   /// <summary>
   /// Seconds since TimeManager.UNIX_START, shifted by UserProfile.Inst.Zoom before any date
   /// comparison.
   /// </summary>
   private double     lastReceiveTime;
   

   public int RewardScheme
   {
         get
         {
              return rewardScheme;
         }
   }
   
   public void LoadProfile(string content)
   {
       // Defaults are set before parsing, so a failed parse or a non-object payload leaves them in
       // place.
       receivedDayIdx = 0;
       rewardScheme = 0;
       week = string.Empty;
       
       try
       {
           var dic = MiniJSON.Json.Deserialize(content) as Dictionary<string, object>;
           if (dic != null)
           {
               receivedDayIdx = DataUtil.TryGetInt(dic, "day");
               rewardScheme = DataUtil.TryGetInt(dic, "sch");
               lastReceiveTime = DataUtil.TryGetDouble(dic, "tm");
               week = DataUtil.TryGetString(dic, "week");
           }
       }
       catch (Exception exp)
       {
           
       }
   }

   /// <summary>
   /// Returns the 1-based day after the last claimed one, or -1 once every day of the scheme is
   /// claimed. Example: receivedDayIdx 3 with a 7-entry scheme returns 4, and receivedDayIdx 7
   /// returns -1.
   /// </summary>
   public int GetActiveRewardDayIdx(out double timeToWait)
   {
       timeToWait = 0;

        int day = receivedDayIdx + 1;
        var daysCount = CfgDataCollection.GetDailyLoginRwdCfgData().GetWeeklyRewardScheme(rewardScheme).Count;

        if (day <= daysCount)
        {
            var now = MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime;
            var lastReceive = TimeManager.UNIX_START.AddSeconds(lastReceiveTime + UserProfile.Inst.Zoom);

            // Only calendar dates are compared, so any claim dated before today unlocks the next
            // day at once.
            if (lastReceive.Date < now.Date)
            {
                timeToWait = 0;
            }
            else
            {
                timeToWait = MonoSingleton<TimeManager>.Inst.SecondsToTomorrow;
            }

            return day;
        }

        return -1;
   }

   
   public void ReceiveDailyLoginRwd(int idx)
   {
       receivedDayIdx = idx;
       // Set locally so HasReceivedToday reports the claim without waiting for a profile reload.
       lastReceiveTime = MonoSingleton<TimeManager>.Inst.ServerTimestamp;
       MonoSingleton<Server>.Inst.HandRequest("ReceiveDailyLoginRwd", new object[]{idx});
   }
   
   public void TryRequestRefreshIfStale()
   {
       if (!string.IsNullOrEmpty(week))
       {
            var curWeekFirstDay = MonoSingleton<TimeManager>.Inst.ClientWeekFirstDay.ToString("yyyy-MM-dd");

            if (curWeekFirstDay != week)
            {
                 // Storing the new key first means later calls send no further refresh requests
                 // for the same week.
                 week = curWeekFirstDay;
                 // For any scheme of at most 100 days this makes GetActiveRewardDayIdx return -1
                 // until a new profile is loaded.
                 receivedDayIdx = 100;
                 MonoSingleton<Server>.Inst.HandRequest("RefreshDailyLoginRwd", new object[0]);
            }
       }
   }

   public bool HasReceivedToday()
   {
       double timeToWait;
       int idx = GetActiveRewardDayIdx(out timeToWait);

       // -1 (all days claimed) and a positive wait (claimed today) both count as received.
       if (idx < 0 || timeToWait > 0)
       {
            return true;
       }
       
       return false;
   }
}
