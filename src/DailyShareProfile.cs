/*
 * Tracks a once-per-day share reward from a JSON profile holding the last share time, a received
 * flag, today's share count and a total count. The day is decided by comparing the last share
 * timestamp, shifted by UserProfile.Inst.Zoom, with the client time, so shares from an earlier day
 * count as none. ReceiveActivePeriodReward sends the claim only in the CanReceive state.
 */
using System;
using System.Collections.Generic;

public class DailyShareProfile:IShareRwdProfile
{
   private double lastShareTime;
   private int    received;
   private int    count;
   private int    totalCount;
   
   public void LoadProfile(string content)
   {
       // The fields are not reset first, so a failed parse keeps the previous values.
       try
       {
           var dic = MiniJSON.Json.Deserialize(content) as Dictionary<string, object>;
           if (dic != null)
           {
               lastShareTime = DataUtil.TryGetDouble(dic, "tm");
               received = DataUtil.TryGetInt(dic, "rcv");
               count = DataUtil.TryGetInt(dic, "amt");
               totalCount = DataUtil.TryGetInt(dic, "tc");
           }
       }
       catch (Exception exp)
       {
           
       }
   }
   
   public RewardTaskState GetActivePeriodTaskState()
   {
       var now = MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime;
        
       var lastShareDateTime = TimeManager.UNIX_START.AddSeconds(lastShareTime + UserProfile.Inst.Zoom);
        
       // count < 1 also covers a same-day record that holds no shares.
       if (!TimeManager.IsSameDay(lastShareDateTime, now) || count < 1)
       {
           // not shared today
           return RewardTaskState.Unfinish;
       }

       if (received == 0)
       {
           // shared today, not received
           return RewardTaskState.CanReceive;
       }

       // received today
       return RewardTaskState.Received;
   }

   public int GetTodaySharedCount()
   {
       var now = MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime;
        
       var lastShareDateTime = TimeManager.UNIX_START.AddSeconds(lastShareTime + UserProfile.Inst.Zoom);
        
       if (!TimeManager.IsSameDay(lastShareDateTime, now))
       {
           // not shared today
           return 0;
       }

       return count;
   }

   
   public void ReceiveActivePeriodReward()
   {
       if (GetActivePeriodTaskState() == RewardTaskState.CanReceive)
       {
           // No local state changes here, so the state stays CanReceive until a new profile is
           // loaded.
           MonoSingleton<Server>.Inst.HandRequest("ReceiveDailyShareRwd", new object[0]);
       }
   }

   public int GetTotalSharedCount()
   {
       // The total is not filtered by date, unlike GetTodaySharedCount.
       return totalCount;
   }
}
