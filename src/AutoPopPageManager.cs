/*
 * Shows a fixed list of pop-up pages one after another. AutoPop is the entry point. It does
 * nothing during the tutorial or the training camp. It may show a congratulation dialog first, and
 * then PopCommon resets the per-page "AutoPop_" preference flags on a new day and starts the Show
 * coroutine. Show advances curShowPageIndex through _pages, but only once no pop page is open
 * under the parent Canvas. ShowPage opens a page only while its flag is 0 and then sets the flag
 * to 1. OnComplete clears the index and the current page, so a later AutoPop starts again from the
 * first entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// 自动弹出窗口类
/// </summary>
public class AutoPopPageManager : MonoBehaviour
{
    /// <summary>
    /// Kept in the local user prefs as text in the format that ResetState writes. IsNewerDay reads
    /// it back to decide whether the daily flags are reset.
    /// </summary>
    public string LastShowTime {
        get {
            return ProfileMgr.LocalUserProfile.Prefs.GetString("AutoPop_LastShowTime");
        }
        set {
            ProfileMgr.LocalUserProfile.Prefs.SetString("AutoPop_LastShowTime", value);
        }
    }

    /// <summary>
    /// 弹页的名称列表，用于寻址（Resources下的相对路径）
    /// </summary>
    private List<string> _pages = new List<string>()
        { "PopPage_SevenDaySignIn",
          "PopPage_Daily",
          "PopPage_FirstCharge",
          "PopPage_SeasonReward",
        };


    /// <summary>
    /// 当前在第几个弹页
    /// </summary>
    [InspectorReadOnly]
    int curShowPageIndex = -1;

    /// <summary>
    /// 是否还有下一个弹页
    /// </summary>
    /// <returns> true , 有 ，没有 返回 false</returns>
    bool CanShowNext() {

        // Checked first, so a page never opens on top of any pop page already open under the same
        // Canvas, whoever opened it.
        if (AnyPopPageOn()) return false;

        if (curShowPageIndex == -1) return true;
        string curShowPageName = _pages[curShowPageIndex];
        // curShowPage is replaced only when a page is actually shown. After a skipped entry this
        // still tests the last shown page. A null or no-longer-Shown page lets the sequence move
        // on.
        if (curShowPage == null || !curShowPage.Shown) return true;
        return false;
    }

    /// <summary>
    /// 判断是否有弹页是打开的
    /// </summary>
    /// <returns></returns>
    bool AnyPopPageOn()
    {
        Canvas con = GetComponentInParent<Canvas>();
        if (con != null) {
            AbstractPage[] pages = con.GetComponentsInChildren<AbstractPage>();
            for (int i = 0; i < pages.Length; i++) {
                if (pages[i].PageType == PageType.PopPage) return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 当前显示的弹页
    /// </summary>   
    private AbstractPage curShowPage;

    /// <summary>
    /// Compares only day, month and year with the trusted client time, so 23:59 and 00:01 the next
    /// day differ. An empty value returns true without updating _isNewDay.
    /// </summary>
    private bool IsNewerDay {
        get {
            if (string.IsNullOrEmpty(LastShowTime))
            {
                return true;
            }
            DateTime dateTime = MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime;
            // Parses the string that ResetState writes with "MM/dd/yyyy hh:mm:ss"; parsing uses
            // the invariant culture, and a value it cannot read counts as a new day.
            DateTime oldDateTime;
            if (!DateTime.TryParseExact(LastShowTime, "MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out oldDateTime))
            {
                _isNewDay = true;
                return _isNewDay;
            }
            if (oldDateTime.Day == dateTime.Day && oldDateTime.Month == dateTime.Month && oldDateTime.Year == dateTime.Year)
            {
                _isNewDay = false;
            }
            else
            {
                _isNewDay = true;
            }
            return _isNewDay;

        }
    }

    // 是否是第 二 天
    [InspectorReadOnly]
    public bool _isNewDay;


    /// <summary>
    /// 执行初始化相关修改。
    /// </summary>
    void Init() {
        if (IsNewerDay)
            ResetState();
    }

    public void AutoPop() {
        if (TutorialMgr.Inst.IsWork || TutorialMgr.Inst.IsInTrainingCamp())
            return;

        // When this flag is true, the congratulation dialog runs first and calls PopCommon itself
        // once it is dismissed.
        bool isJustCompleteTrainCamp = SGData.PopBool("CompleteTrainingCamp", false, SGData.DataScope.Game);
        if (isJustCompleteTrainCamp) {
            StartCoroutine(WarnCompleteTrainingCamp());
        }
        else {
            PopCommon();
        }
    }

    void PopCommon()
    {
        Init();
        StartCoroutine(Show());
    }

    //新手第一次完成训练营后，弹出 提示窗口
    IEnumerator WarnCompleteTrainingCamp() {
        yield return Yielders.EndOfFrame;
        yield return Yielders.GetWaitForSeconds(1);

        string title = "Congrats";
        string message = "TrainingCampHint";
        string okText = "Ok";
        bool closed = false;
        // The callback only sets closed. The loop below polls it every half second, so PopCommon
        // starts up to 0.5 s after dismissal.
        DialogPage.Show(title, message, okText, () => { closed = true; });

        while (!closed) {
            yield return Yielders.GetWaitForSeconds(0.5f);
        }
        PopCommon();
    }


    /// <summary>
    /// Each pass waits 0.5 s and then advances by exactly one entry or waits again. With four names
    /// the index goes -1, 0, 1, 2, 3, and the loop ends once the last entry is handled, not when it
    /// closes.
    /// </summary>
    IEnumerator Show() {
        while (curShowPageIndex < _pages.Count - 1) {
            yield return Yielders.GetWaitForSeconds(0.5f);
            if (!CanShowNext())
                continue;

            curShowPageIndex += 1;
            string curShowPageName = _pages[curShowPageIndex];
            // Kept only while nextActiveDayIdx is above 0 and today's register reward is
            // unclaimed, or the daily login reward is enabled and unclaimed. Otherwise the entry
            // is skipped, and the index stays advanced.
            if (curShowPageName == "PopPage_SevenDaySignIn") {
                double leftActiveTime = 0;
                int nextActiveDayIdx = ProfileMgr.RegisterRewardProfile.GetNextRewardDayIdx(out leftActiveTime);
                bool hasToShow = false;
                //已开启的新手活动还未领取奖励 
                if ((nextActiveDayIdx > 0 && !ProfileMgr.RegisterRewardProfile.HasReceivedToday())
                    || (ProfileMgr.RegisterRewardProfile.IsOpenDailyLoginReward && !ProfileMgr.DailyLoginRwdProfile.HasReceivedToday()))
                {
                    hasToShow = true;
                }
                if (!hasToShow) {
                    continue;
                }
            }
            // With a last-season supply box, this page opens directly, bypassing its flag without
            // setting it, so it can reappear on each AutoPop run that day.
            if (curShowPageName == "PopPage_SeasonReward" && ProfileMgr.SeasonProfile.HasLastSeasonSuplyBox()) {
                curShowPage = PageMgr.ShowPopPage(curShowPageName, null);
            }
            else
                ShowPage(curShowPageName);
        }

        OnComplete();
    }

    void OnComplete() {
        curShowPageIndex = -1;
        curShowPage = null;

        MonoSingleton<SocialAccountChecker>.InstAC.CheckAccount();
    }

    void ShowPage(string pageName) {
        string key = "AutoPop_" + pageName;
        // 0 means not yet shown today. 1 means shown or suppressed by ResetState.
        int v = ProfileMgr.LocalUserProfile.Prefs.GetInt(key);
        if (v == 0) {
            PageParam pageParam = new PageParam();
            if (pageName == "PopPage_Daily") {
                if (AppSettings.IsFirstLaunchApp) {
                    //new user enter come back page
                    pageParam.Add("activeIndex", 2);
                } else
                    pageParam.Add("activeIndex", 1);
            }
            if (_pages.Contains(pageName)) {
                curShowPage = PageMgr.ShowPopPage(pageName, pageParam);
                SetFlag(key, 1);
            }
        }
    }

    /// <summary>
    /// 初始化状态，准备全部弹窗
    /// </summary>
    void ResetState() {
        // FirstCharge and SeasonReward are pre-marked 1 when their content does not apply, so
        // ShowPage skips them. All other pages are re-armed with 0.
        foreach (string page in _pages) {
            string key = "AutoPop_" + page;
            if (page == "PopPage_FirstCharge" && !ProfileMgr.IAPRecordProfile.IsFirst) {
                SetFlag(key, 1);//非首充情况下，关闭查找独家礼包
                continue;
            }
            if(page == "PopPage_SeasonReward" && ! ProfileMgr.SeasonProfile.HasLastSeasonSuplyBox()) {
                SetFlag(key, 1);//包含物品为空时，不弹过期赛季奖励
                continue;
            }
            SetFlag(key, 0);
        }
        DateTime dateTime = MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime;
        LastShowTime = dateTime.ToString("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture);
      
        curShowPageIndex = -1;
        curShowPage = null;
    }

    void SetFlag(string key, int val) {
        ProfileMgr.LocalUserProfile.Prefs.SetInt(key, val);
    }

}
