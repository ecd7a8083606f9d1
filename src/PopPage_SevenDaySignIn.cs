/*
 * Builds and refreshes the seven-day sign-in popup. OnCreate picks a mode once. If the
 * registration reward profile reports a day index of 0 or more, it fills the item list from the
 * registration config; otherwise it uses the weekly daily-login scheme chosen by the daily
 * profile. Each item's icon size, tilt and count text come from prefix checks on its reward id.
 * While the page is shown, Reflash recomputes the clickable, received and checked rows and
 * rebuilds the tips text on each UserProfileUpdate. SetAnimation plays a rising, fading reward
 * bubble through the model.
 */
using DG.Tweening;
using DG.Tweening.Core;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 七日登陆界面
/// </summary>
public class PopPage_SevenDaySignIn : AbstractPage<PopPage_SevenDaySignInModel>
{
    /// <summary>
    /// 获取图标缩放
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    private Vector3 GetIconScale(string id)
    {
        // The prefix checks run in order and the first match wins, so an id starting "BX-" always
        // gets 1.4. An id matching none of the prefixes falls back to 0.75 on all axes.
        if (id.StartsWith("BX-"))
        {
            return new Vector3(1.4f, 1.4f, 1.4f);
        }
        else if (id.StartsWith("W"))
        {
            return new Vector3(0.55f, 0.55f, 0.55f);
        }
        else if (id.StartsWith("LT"))
        {
            return new Vector3(1.2f, 1.2f, 1.2f);
        }
        else
        {
            return new Vector3(0.75f, 0.75f, 0.75f);
        }
    }

    /// <summary>
    /// 获取图标欧拉角
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    private Vector3 GetIconEuler(string id)
    {
        // Only ids starting with "W" are tilted, by 55 degrees about Z, which pairs with the 0.55
        // scale GetIconScale gives them. Every other id keeps no rotation.
        if (id.StartsWith("W"))
        {
            return new Vector3(0, 0, 55);
        }
        else
        {
            return Vector3.zero;
        }
    }

    /// <summary>
    /// 获取数量字符串
    /// </summary>
    /// <param name="id"></param>
    /// <param name="amount"></param>
    /// <returns></returns>
    private string GetAmoutStr(string id, int amount)
    {
        // An id starting "BX-" with an amount of 0 or 1 shows no count text. Everything else shows
        // "x" plus the amount: amount 3 gives "x3", and a non-"BX-" id with amount 0 still gives
        // "x0".
        if (id.StartsWith("BX-") && amount <= 1)
        {
            return string.Empty;
        }
        else
        {
            return string.Format("x{0}", amount);
        }
    }

    public override void OnCreate()
    {
        #region 注册
        double leftDayFraction = 0d;
        // A negative day index here sends the whole page into daily-login mode. That mode is kept
        // in StandardModel.IsRegister and read again by every Reflash. leftDayFraction is only
        // filled to satisfy the out parameter.
        int dayIdx = ProfileMgr.RegisterRewardProfile.GetNextRewardDayIdx(out leftDayFraction);
        if (dayIdx < 0)
        {
            StandardModel.IsRegister = false;
        }
        else
        {
            //设置标记
            StandardModel.IsRegister = true;

            //初始化列表
            for (int i = 1; i <= 7; i++)
            {
                //读取配表获取方案Id
                string schemeRewardStr = CfgDataCollection.GetRegisterRewardCfgData().GetRewardStr(i);
                // The list holds at most seven days. Because this breaks rather than skips, days
                // after the first empty reward string are never added.
                if (string.IsNullOrEmpty(schemeRewardStr))//为空则停止
                {
                    break;
                }
                SignInData registerData = UIDataUtils.GetSignInData(0, i, schemeRewardStr);
                SignInItem item = new SignInItem();
                item.id = registerData.Id;
                item.Amount = GetAmoutStr(registerData.Id, registerData.Amount);
                item.Day = registerData.Day;
                item.Icon = UIDataUtils.GetDailyLoginRwdIcon(registerData.Id);
                item.IconScale = GetIconScale(registerData.Id);
                item.IconEuler = GetIconEuler(registerData.Id);
                string subTitle;
                Color itemColor;
                UIDataUtils.SetSignInColorAndSubTitle(registerData, out subTitle, out itemColor);
                item.ItemName = subTitle;
                item.itemColor = itemColor;
                item.IsRegister = StandardModel.IsRegister;
                StandardModel.SignInItemList.Add(item);
            }
        }
        #endregion

        #region 登陆
        if (!StandardModel.IsRegister)
        {
            var dailyProfile = ProfileMgr.DailyLoginRwdProfile;
            dailyProfile.TryRequestRefreshIfStale();
            int rewardScheme = dailyProfile.RewardScheme;
            List<string> dailyRewardScheme = CfgDataCollection.GetDailyLoginRwdCfgData().GetWeeklyRewardScheme(rewardScheme);
            // Unlike the registration branch, the item count follows the weekly scheme's length
            // with no cap of seven. The scheme list is 0-based while days start at 1, hence i-1.
            for (int i = 1; i <= dailyRewardScheme.Count; i++)
            {
                //读取配表获取方案Id
                SignInData dailyData = UIDataUtils.GetSignInData(rewardScheme, i, dailyRewardScheme[i-1]);
                SignInItem item = new SignInItem();
                item.id = dailyData.Id;
                item.Amount = GetAmoutStr(dailyData.Id, dailyData.Amount);
                item.Day = dailyData.Day;
                item.Icon = UIDataUtils.GetDailyLoginRwdIcon(dailyData.Id);
                item.IconScale = GetIconScale(dailyData.Id);
                item.IconEuler = GetIconEuler(dailyData.Id);
                string subTitle;
                Color _itemColor;
                UIDataUtils.SetSignInColorAndSubTitle(dailyData, out subTitle, out _itemColor);
                item.ItemName = subTitle;
                item.itemColor = _itemColor;
                item.IsRegister = StandardModel.IsRegister;
                StandardModel.SignInItemList.Add(item);
            }
        }

        #endregion
    }

    public override void OnBringIn()
    {
        // Reflash is subscribed on bring-in and removed in OnDismiss, so it runs only while the
        // page is shown. It is also called once directly so the rows are right before any profile
        // update arrives.
        Messenger.AddListener(EventID.UserProfileUpdate, Reflash);
        Reflash();
    }

    public override void OnDismiss()
    {
        Messenger.RemoveListener(EventID.UserProfileUpdate, Reflash);
    }

    /// <summary>
    /// 设置动画
    /// </summary>
    /// <param name="index"></param>
    /// <param name="pos"></param>
    public void SetAnimation(int index, Vector3 pos)
    {
        // Copies the tapped item's icon, amount text and rotation into the model's single bubble,
        // so a second tap overwrites the first.
        var item = StandardModel.SignInItemList.GetItem(index);
        StandardModel.BubbleIcon = item.Icon;
        StandardModel.BubbleText = item.Amount;
        StandardModel.IconEuler = item.IconEuler;
        StandardModel.BubblePosition = pos + Vector3.up * 100f;
        StandardModel.BubbleVisible = true;
        StandardModel.BubbleAlpha = 1f;

        // The bubble starts 100 units above the tapped position and rises to 170 above over 2
        // seconds. The fade to alpha 0 lasts 0.5 seconds and is delayed 2 seconds, so it begins as
        // the rise ends, about 2.5 seconds in total.
        DOTween.To(() =>
        {
            return StandardModel.BubblePosition;
        }, (pNewValue) =>
        {
            StandardModel.BubblePosition = pNewValue;
        }, pos + Vector3.up * 170f, 2f);
        DOTween.To(() =>
        {
            return StandardModel.BubbleAlpha;
        }, (pNewValue) =>
        {
            StandardModel.BubbleAlpha = pNewValue;
        }, 0f, 0.5f).SetDelay(2f);
    }

    /// <summary>
    /// 刷新数据
    /// </summary>
    public void Reflash()
    {
        // Both branches apply the same rules and differ only in which profile supplies the day
        // index.
        double leftDayFraction = 0d;
        if (!StandardModel.IsRegister)
        {
            int dayIdx = ProfileMgr.DailyLoginRwdProfile.GetActiveRewardDayIdx(
                    out leftDayFraction);//剩余天数
            foreach (var item in StandardModel.SignInItemList.Items)
            {
                // With a positive leftDayFraction, the clickable row is the one before dayIdx and
                // no row is marked Receive; otherwise the row equal to dayIdx is both clickable
                // and Receive. For dayIdx 3, a fraction of 0.4 makes day 2 clickable, and a
                // fraction of 0 makes day 3 clickable and Receive. In both cases days 1 and 2 get
                // CheckMark, and a dayIdx of -1 checks every row.
                if (leftDayFraction > 0d)
                {

                    item.Receive = false;
                    item.CanClick = (dayIdx - 1) == item.Day;
                }
                else
                {
                    item.Receive = (dayIdx != -1 && dayIdx == item.Day);
                    item.CanClick = dayIdx == item.Day;
                }
                item.DayStr = item.CanClick ? LanguageManager.GetValue("Today") : LanguageManager.GetValue("OneDay", item.Day);
                item.CheckMark = (dayIdx == -1 || item.Day < dayIdx);
            }
        }
        else
        {
            int dayIdx = ProfileMgr.RegisterRewardProfile.GetNextRewardDayIdx(
                    out leftDayFraction);//剩余天数

            foreach (var item in StandardModel.SignInItemList.Items)
            {
                if (leftDayFraction > 0d)//今天没领取
                {
                    item.Receive = false;
                    item.CanClick = (dayIdx - 1) == item.Day;
                }
                else
                {
                    item.Receive = (  dayIdx != -1 &&  dayIdx == item.Day);//当前奖励
                    item.CanClick = dayIdx == item.Day;//得到奖励
                }
                item.CheckMark = (dayIdx == -1 || item.Day < dayIdx );//已经领取
                item.DayStr = item.CanClick ? LanguageManager.GetValue("Today") : LanguageManager.GetValue("OneDay", item.Day);
            }
        }

        // The daily-login range runs from the client's week first day to six days later,
        // inclusive, with both dates formatted as yyyy.MM.dd. Registration mode instead takes its
        // range from ActivityManager.
        DateTime wkFirstDay = MonoSingleton<TimeManager>.Inst.ClientWeekFirstDay;
        string timeStr = string.Empty;
        if (!StandardModel.IsRegister)
        {
            timeStr = LanguageManager.GetValue("ActivityTime") +
                      LanguageManager.GetValue(":") +
                      MonoSingleton<LanguageManager>.Inst.GetLanguageSpace() +
                              wkFirstDay.ToString("yyyy.MM.dd") + "-" +
                              wkFirstDay.AddDays(6).ToString("yyyy.MM.dd") + "\n";
        }
        else
        {
            DateTime registerstartTime;
            DateTime registerendTime;
            MonoSingleton<ActivityManager>.Inst.OutRegisterTime(out registerstartTime, out registerendTime);
            timeStr = LanguageManager.GetValue("ActivityTime") +
                      LanguageManager.GetValue(":") +
                      MonoSingleton<LanguageManager>.Inst.GetLanguageSpace() +
                        registerstartTime.ToString("yyyy.MM.dd") + "-" +
                        registerendTime.ToString("yyyy.MM.dd") + "\n";
        }
        if (!StandardModel.IsRegister)
            timeStr = timeStr + LanguageManager.GetValue("SignTips_2") ;
        else
            timeStr = timeStr + LanguageManager.GetValue("SignTips_1") ;
        StandardModel.Tips = timeStr;
    }
    /// <summary>
    /// 延迟隐藏
    /// </summary>
    public void DelayHideHandle()
    {
        // Invoke finds Hide by its name string and calls it after one second, so renaming Hide
        // would break this delay without a compile error.
        Invoke("Hide", 1f);
    }

}
