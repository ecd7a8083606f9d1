/*
 * Pauses and resumes the game through Time.timeScale and broadcasts ManualPauseGame only when the
 * scale is not already at the target value.
 */
using UnityEngine;

/// <summary>
/// 时间工具
/// </summary>
public static class TimeEx
{
    /// <summary>
    /// IsPaused compares against this value, so a timeScale of exactly 0 set elsewhere reads as not
    /// paused.
    /// </summary>
    private const float PAUSE_SCALE = 0.00001f;
    private const float RESUME_SCALE = 1.0F;

    /// <summary>
    /// 设置游戏时间变化
    /// </summary>
    public static void PauseTime()
    {
        if (!Mathf.Approximately(Time.timeScale, PAUSE_SCALE))
        {
            Messenger<bool>.Broadcast("ManualPauseGame", true, MessengerMode.IMMEDIATE);
        }
        Time.timeScale = PAUSE_SCALE;
    }

    /// <summary>
    /// 恢复游戏时间变化
    /// </summary>
    public static void ResumeTime()
    {
        if (!Mathf.Approximately(Time.timeScale, RESUME_SCALE))
        {
            Messenger<bool>.Broadcast("ManualPauseGame", false, MessengerMode.IMMEDIATE);
        }
        Time.timeScale = RESUME_SCALE;
    }

    public static bool IsPaused
    {
        get
        {
            return Mathf.Approximately(Time.timeScale, PAUSE_SCALE);
        }
    }
}
