/*
 * Logs the weekly card's status, the current trusted time, and its claim and end times for
 * debugging.
 */
using UnityEngine;
using MiniJSON;

public class WeeklyCardProfile : MonthlyCardProfile
{
    public override void DebugLog()
    {
        Debug.LogFormat("周卡状态{0}\n当前时间:{1} 领取时间:{3} 结束时间:{2}", statu, MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime.ToString(), ETime.ToString(), RTime.ToString());
    }
}
