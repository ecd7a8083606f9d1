/*
 * Tracks a purchasable card's purchase, last-receive and end times, which are loaded from JSON
 * unix seconds. From these it derives a status and the days left to receive, measured against the
 * trusted client time. Statu and RemainingTimes both call StatuRefresh first, which samples
 * ClientTime and resets statu, so reading either one updates this shared state. A missing JSON key
 * leaves the earlier time in place. Each member defers to its static XLua DelegateBridge field
 * when that field is set.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;
using XLua;


public class MonthlyCardProfile : ICardProfile
{
    //月卡/周卡/钻石周卡
    public CardStatus statu;
    /// <summary>
    /// These times stay at DateTime's default until LoadProfile finds their keys.
    /// </summary>
    public DateTime PTime;
    public DateTime RTime;
    public DateTime ETime;
    /// <summary>
    /// Overwritten on every StatuRefresh, so RemainingTimes always measures against the time just
    /// sampled.
    /// </summary>
    public DateTime ClientTime;

    public MonthlyCardProfile()
    {
        this.statu = CardStatus.CanBuy;
        if (null != _c__Hotfix0_ctor)
        {
            _c__Hotfix0_ctor.__Gen_Delegate_Imp21(this);
            return;
        }

    }

    public CardStatus Statu
    {
        get
        {
            if (null != __Hotfix0_get_Statu)
            {
                return __Hotfix0_get_Statu.__Gen_Delegate_Imp665(this);
            }

            StatuRefresh();
            return statu;
        }
    }


    public int RemainingTimes
    {
        get
        {
            if (null != __Hotfix0_get_RemainingTimes)
            {
                return __Hotfix0_get_RemainingTimes.__Gen_Delegate_Imp69(this);
            }

            // Example: PTime is day 1 and ETime is day 30, so the total is 30. RTime is day 10 and
            // ClientTime is day 12, so the smaller of 20 and 19 gives 19. A card past its end
            // gives a negative value that clamps to 0. The Days property drops partial days.
            StatuRefresh();
            // 总领取时间
            int totalTime = (ETime - PTime).Days + 1;
            // 可领取时间
            int canTime = Mathf.Min((ETime - RTime).Days, (ETime - ClientTime).Days + 1);
            // 最小领取天数
            int minTime = 0;
            // 剩余领取天数
            int remaining = Mathf.Clamp(canTime, minTime, totalTime);
            return remaining;
        }
    }

    public virtual void LoadProfile(string txt)
    {
        if (null != __Hotfix0_LoadProfile)
        {
            __Hotfix0_LoadProfile.__Gen_Delegate_Imp17(this, txt);
            return;
        }

        Dictionary<string, object> root = Json.Deserialize(txt) as Dictionary<string, object>;
        if (root != null)
        {
            if (root.ContainsKey("PTime"))
            {
                int PTimeInt = int.Parse(root["PTime"].ToString());
                // The value is parsed as an int, and UserProfile.Inst.Zoom seconds are added
                // before conversion from UNIX_START.
                PTime = TimeManager.UNIX_START.AddSeconds(PTimeInt + UserProfile.Inst.Zoom);
            }

            if (root.ContainsKey("RTime"))
            {
                int RTimeInt = int.Parse(root["RTime"].ToString());
                RTime = TimeManager.UNIX_START.AddSeconds(RTimeInt + UserProfile.Inst.Zoom);
            }

            if (root.ContainsKey("ETime"))
            {
                int ETimeInt = int.Parse(root["ETime"].ToString());
                ETime = TimeManager.UNIX_START.AddSeconds(ETimeInt + UserProfile.Inst.Zoom);
            }

            // Updates statu right after loading, so status reads match the new times.
            Refresh();
        }
    }
    protected void Refresh()
    {
        if (null != __Hotfix0_Refresh)
        {
            __Hotfix0_Refresh.__Gen_Delegate_Imp21(this);
            return;
        }

        StatuRefresh();
    }

    protected void StatuRefresh()
    {
        if (null != __Hotfix0_StatuRefresh)
        {
            __Hotfix0_StatuRefresh.__Gen_Delegate_Imp21(this);
            return;
        }

        ClientTime = MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime;
        // Order matters: an expired card can be bought again even if it was received today, and a
        // card received on the client's current date reads as already received.
        if (ETime < ClientTime)
        {
            statu = CardStatus.CanBuy;
        }
        else if (RTime.Date == ClientTime.Date)
        {
            statu = CardStatus.AlreadyReceived;
        }
        else if (ETime >= ClientTime)
        {
            statu = CardStatus.CanReceive;
        }
    }
    
    /// <summary>
    /// The Conditional attribute drops calls to this method unless UNITY_EDITOR is defined. In the
    /// format string, placeholder {2} takes ETime and {3} takes RTime.
    /// </summary>
    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    public virtual void DebugLog() 
    {
        if (null != __Hotfix0_DebugLog)
        {
            __Hotfix0_DebugLog.__Gen_Delegate_Imp21(this);
            return;
        }

        Debug.LogFormat("月卡状态{0}\n当前时间:{1} 领取时间:{3} 结束时间:{2}", statu, MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime.ToString(), ETime.ToString(), RTime.ToString());
    }

    private static DelegateBridge _c__Hotfix0_ctor;
    private static DelegateBridge __Hotfix0_get_Statu;
    private static DelegateBridge __Hotfix0_get_RemainingTimes;
    private static DelegateBridge __Hotfix0_LoadProfile;
    private static DelegateBridge __Hotfix0_Refresh;
    private static DelegateBridge __Hotfix0_StatuRefresh;
    private static DelegateBridge __Hotfix0_DebugLog;
}
