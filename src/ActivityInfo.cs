/*
 * Builds the display data for one activity entry (id, tag, date range, localized title and theme)
 * and counts how many of its rewards can be claimed right now. The constructor runs Init and then
 * RefreshRwdCount, and that order matters: Init fills the base data from the active config period,
 * or from fixed tags for some types, at the trusted client time. RefreshRwdCount then counts
 * claimable rewards, and the sign-in types count only when id > 0. RefreshStaleIfNeed checks
 * whether the active period id has changed and, if so, reruns Init. Each activity type has its own
 * overloads of GetBaseData and GetRwdCount.
 */
using System;


public class ActivityInfo
{
    public ActivityType type;
    /// <summary>
    /// 0 means no active period or no data, because Reset writes it. The sign-in and fixed-tag
    /// types use 1 as an "active" marker instead of a config id.
    /// </summary>
    public int id;
    public string tag;
    /// <summary>
    /// A display string in the form "yyyy-MM-dd ~ yyyy-MM-dd", built by GetTime.
    /// </summary>
    public string duration;
    public string title;
    public string theme;
    /// <summary>
    /// The number of rewards that can be claimed now. Overview and GiftCode always keep it at 0.
    /// </summary>
    public int rwdCount;

    public ActivityInfo(ActivityType atType)
    {
        type = atType;

        // Init must run first, because the sign-in reward counter reads the id that Init sets.
        Init();

        RefreshRwdCount();
    }

    /// <summary>
    /// Fills the base fields for the current type. Public so RefreshStaleIfNeed can rerun it. It
    /// does not recount rewards, so callers must call RefreshRwdCount afterwards.
    /// </summary>
    public void Init()
    {
        // Every period lookup below uses this one timestamp, so all types in one call are checked
        // against the same moment.
        var trustyNos = MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime;
        switch (type)
        {
            case ActivityType.BigFight:
                GetBaseData(CfgDataCollection.GetBigFightRwdCfgData().GetActivePeriod(trustyNos));
                break;
            case ActivityType.DailyCharge:
                GetBaseData(CfgDataCollection.GetDailyRechargeRwdCfgData().GetActivePeriod(trustyNos));
                break;
            case ActivityType.DailyConsume:
                GetBaseData(CfgDataCollection.GetDailyConsumeRwdCfgData().GetActivePeriod(trustyNos));
                break;
            case ActivityType.DailyFight:
                GetBaseData(CfgDataCollection.GetDailyFestivalFightRwdCfgData().GetActivePeriod(trustyNos));
                break;
            case ActivityType.DailyPeriod:
                // DailyPeriod and DailyShare have no dated period here. They use a fixed
                // localization tag, and GetBaseData(string) gives them the current week as their
                // range.
                tag = "DailyPeriod";
                GetBaseData(tag);
                break;
            case ActivityType.DailyShare:
                tag = "DailyShare";
                GetBaseData(tag);
                break;
            case ActivityType.FestivalExchange:
                GetBaseData(CfgDataCollection.GetFestivalExchangeCfgData().GetActivePeriod(trustyNos));
                break;
            case ActivityType.FestivalLogin:
                GetBaseData(CfgDataCollection.GetFestivalLoginRwdCfgData().GetActiveFestival(trustyNos));
                break;
            case ActivityType.FestivalShare:
                GetBaseData(CfgDataCollection.GetFestivalShareRwdCfgData().GetActivePeriod(trustyNos));
                break;
            case ActivityType.GiftCode:
                GetBaseData(CfgDataCollection.GetGiftCodeExchangeCfgData().GetActivePeriod(trustyNos));
                break;
            case ActivityType.Overview:
                GetBaseData(CfgDataCollection.GetFestivalOverviewCfgData().GetActiveFestival(trustyNos));
                break;
            case ActivityType.SumCharge:
                GetBaseData(CfgDataCollection.GetSumRechargeRwdCfgData().GetActivePeriod(trustyNos));
                break;
            case ActivityType.SumConsume:
                GetBaseData(CfgDataCollection.GetSumConsumeRwdCfgData().GetActivePeriod(trustyNos));
                break;
            case ActivityType.SumFight:
                GetBaseData(CfgDataCollection.GetSumFestivalFightRwdCfgData().GetActivePeriod(trustyNos));
                break;
            // Both sign-in types use GetSignData, which decides from profile state whether the
            // entry exists at all.
            case ActivityType.RegisterReward:
            case ActivityType.SignReward:
                GetSignData();
                break;
        }
    }


    /// <summary>
    /// 刷新数据 如果有变更 传回true （目前只遍历周期活动）
    /// </summary>
    public bool RefreshStaleIfNeed()
    {
        // Returns true only when the active period id differs from the stored id. A period that
        // ends (id to 0) or a new period starting (0 to id) both count as a change.
        bool isChanged = false;

        var trustyNos = MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime;
        var newId = 0;
        switch (type)
        {
                case ActivityType.BigFight:
                {
                    var period = CfgDataCollection.GetBigFightRwdCfgData().GetActivePeriod(trustyNos);
                    // A missing period maps to 0, the same value Reset stores, so "still no
                    // period" reads as unchanged.
                    newId = period == null ? 0 : period.id;
                    break;
                }
                case ActivityType.DailyCharge:
                {
                    var period = CfgDataCollection.GetDailyRechargeRwdCfgData().GetActivePeriod(trustyNos);
                    newId = period == null ? 0 : period.id;
                    break;
                }
                case ActivityType.DailyConsume:
                {
                    var period = CfgDataCollection.GetDailyConsumeRwdCfgData().GetActivePeriod(trustyNos);
                    newId = period == null ? 0 : period.id;
                    break;
                }
                case ActivityType.DailyFight:
                {
                    var period = CfgDataCollection.GetDailyFestivalFightRwdCfgData().GetActivePeriod(trustyNos);
                    newId = period == null ? 0 : period.id;
                    break;
                }
                case ActivityType.DailyPeriod:
                {
                    // DailyPeriod, DailyShare and the sign-in types reuse the current id, so this
                    // method never reports them as changed.
                    newId = id;
                    break;
                }
                case ActivityType.DailyShare:
                {
                    newId = id;
                    break;
                }
                case ActivityType.FestivalExchange:
                {
                    var period = CfgDataCollection.GetFestivalExchangeCfgData().GetActivePeriod(trustyNos);
                    newId = period == null ? 0 : period.id;
                    break;
                }
                case ActivityType.FestivalLogin:
                {
                    var period = CfgDataCollection.GetFestivalLoginRwdCfgData().GetActiveFestival(trustyNos);
                    newId = period == null ? 0 : period.id;
                    break;
                }
                case ActivityType.FestivalShare:
                {
                    var period = CfgDataCollection.GetFestivalShareRwdCfgData().GetActivePeriod(trustyNos);
                    newId = period == null ? 0 : period.id;
                    break;
                }
                case ActivityType.GiftCode:
                {
                    var period = CfgDataCollection.GetGiftCodeExchangeCfgData().GetActivePeriod(trustyNos);
                    newId = period == null ? 0 : period.id;
                    break;
                }
                case ActivityType.Overview:
                {
                    var period = CfgDataCollection.GetFestivalOverviewCfgData().GetActiveFestival(trustyNos);
                    newId = period == null ? 0 : period.id;
                    break;
                }
                case ActivityType.RegisterReward:
                case ActivityType.SignReward:
                {
                    newId = id;
                    break;
                }
                case ActivityType.SumCharge:
                {
                    var period = CfgDataCollection.GetSumRechargeRwdCfgData().GetActivePeriod(trustyNos);
                    newId = period == null ? 0 : period.id;
                    break;
                }
                case ActivityType.SumConsume:
                {
                    var period = CfgDataCollection.GetSumConsumeRwdCfgData().GetActivePeriod(trustyNos);
                    newId = period == null ? 0 : period.id;
                    break;
                }
                case ActivityType.SumFight:
                {
                    var period = CfgDataCollection.GetSumFestivalFightRwdCfgData().GetActivePeriod(trustyNos);
                    newId = period == null ? 0 : period.id;
                    break;
                }

                default:
                newId = id;
                break;
        }

        if (newId != id)
        {
            // Only the base data is reloaded here. rwdCount stays as it was until the caller also
            // calls RefreshRwdCount.
            Init();  //hotreload  按类型重新加载
            isChanged = true;
        }

        return isChanged;
    }

    public void RefreshRwdCount()
    {
        //领取奖励只增加 不用重新加载
        var trustyNos = MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime;
        // Each case counts against the period that is active now, which may differ from the one
        // Init loaded if RefreshStaleIfNeed has not run.
        switch (type)
        {
            case ActivityType.BigFight:
                GetRwdCount(CfgDataCollection.GetBigFightRwdCfgData().GetActivePeriod(trustyNos), ProfileMgr.BigFightRwdProfile);
                break;
            case ActivityType.DailyCharge:
                GetRwdCount(CfgDataCollection.GetDailyRechargeRwdCfgData().GetActivePeriod(trustyNos), ProfileMgr.DailyRechargeRwdProfile);
                break;
            case ActivityType.DailyConsume:
                GetRwdCount(CfgDataCollection.GetDailyConsumeRwdCfgData().GetActivePeriod(trustyNos), ProfileMgr.DailyConsumeRwdProfile);
                break;
            case ActivityType.DailyFight:
                GetRwdCount(CfgDataCollection.GetDailyFestivalFightRwdCfgData().GetActivePeriod(trustyNos), ProfileMgr.DailyFestivalFightRwdProfile);
                break;
            case ActivityType.DailyPeriod:
                // DailyPeriod looks up a config period here, even though Init gives it only a
                // fixed tag.
                GetRwdCount(CfgDataCollection.GetDailyPeriodRwdCfgData().GetActivePeriod(trustyNos));
                break;
            case ActivityType.DailyShare:
                GetRwdCount(ProfileMgr.DailyShareRwdProfile);
                break;
            case ActivityType.FestivalExchange:
                GetRwdCount(CfgDataCollection.GetFestivalExchangeCfgData().GetActivePeriod(trustyNos));
                break;
            case ActivityType.FestivalLogin:
                GetRwdCount(CfgDataCollection.GetFestivalLoginRwdCfgData().GetActiveFestival(trustyNos));
                break;
            case ActivityType.FestivalShare:
                GetRwdCount(CfgDataCollection.GetFestivalShareRwdCfgData().GetActivePeriod(trustyNos));
                break;
            // These entries never show a reward count.
            case ActivityType.Overview:
            case ActivityType.GiftCode:
                rwdCount = 0;
                break;
            case ActivityType.RegisterReward:
            case ActivityType.SignReward:
                GetRwdCount();
                break;
            case ActivityType.SumCharge:
                GetRwdCount(CfgDataCollection.GetSumRechargeRwdCfgData().GetActivePeriod(trustyNos), ProfileMgr.SumRechargeRwdProfile);
                break;
            case ActivityType.SumConsume:
                GetRwdCount(CfgDataCollection.GetSumConsumeRwdCfgData().GetActivePeriod(trustyNos), ProfileMgr.SumConsumeRwdProfile);
                break;
            case ActivityType.SumFight:
                GetRwdCount(CfgDataCollection.GetSumFestivalFightRwdCfgData().GetActivePeriod(trustyNos), ProfileMgr.SumFestivalFightRwdProfile);
                break;
        }
    }

    /// <summary>
    /// Puts every field back to its empty state, including rwdCount. id = 0 is what stops the
    /// sign-in counter from adding to rwdCount.
    /// </summary>
    private void Reset()
    {
        id = 0;
        tag = string.Empty;
        duration = string.Empty;
        title = string.Empty;
        theme = string.Empty;
        rwdCount = 0;
    }

    /// <summary>
    /// Fills data for RegisterReward or SignReward. If neither branch applies, the entry is left
    /// reset with id 0.
    /// </summary>
    private void GetSignData()
    {
        Reset();

        double _;
        // The index decides whether the register reward is still running. Only a value above 0
        // keeps the RegisterReward entry. The wait time is not used.
        var index = ProfileMgr.RegisterRewardProfile.GetNextRewardDayIdx(out _);

        if (index > 0 && type == ActivityType.RegisterReward)
        {
            tag = "RegisterReward";
            // isNewer = true makes the date range come from the register time window instead of
            // the current week.
            GetBaseData(tag, true);
        }
        else if (type == ActivityType.SignReward
                    && ProfileMgr.RegisterRewardProfile.IsOpenDailyLoginReward)
        { //需所有请求登录奖励完成后才能用
            tag = "DailyLogin";
            GetBaseData(tag);
        }
        else
        {
            // Covers RegisterReward once its index reaches 0 or below, and SignReward before the
            // daily login reward is open.
            Reset();
        }
    }

    /// <summary>
    /// Sign-in counter: the result is either 0 or 1, and it is 1 only for an active entry whose
    /// reward has not been received today.
    /// </summary>
    private void GetRwdCount()
    {
        rwdCount = 0;
        // An entry reset by GetSignData (id 0) never shows a reward.
        if (id <= 0) return;
        if ((type == ActivityType.RegisterReward && !ProfileMgr.RegisterRewardProfile.HasReceivedToday())
            || (type == ActivityType.SignReward && !ProfileMgr.DailyLoginRwdProfile.HasReceivedToday()) )
        {
            rwdCount += 1;
        }
    }

    /// <summary>
    /// Sets id to 1 without touching rwdCount. The tag parameter hides the field, so the caller
    /// must set the field itself, as Init and GetSignData do.
    /// </summary>
    private void GetBaseData(string tag, bool isNewer = false)
    {
        id = 1;  // id>0 时才统计奖励数 显示红点
        // For example, DailyPeriod gets the range from TimeManager's week start to the Sunday of
        // the week that contains the trusted time.
        duration = isNewer ? GetRegisterTime() : GetWeekTime();
        title = LocalizeUtils.GetActivityTitle(tag);
        theme = LocalizeUtils.GetActivityTheme(tag);
    }

    /// <summary>
    /// Adds 1 only if a daily period is active and the profile reports it as claimable.
    /// </summary>
    private void GetRwdCount(DailyPeriodRwdCfgItem dp)
    {
        rwdCount = 0;
        if (dp != null && ProfileMgr.DailyPeriodRwdProfile.GetPeriodState(dp.id) == DailyPeriodRwdState.CanReceive)
        {
            rwdCount += 1;
        }
    }

    /// <summary>
    /// The caller must pass a profile that is not null. Whether a period is active is not checked
    /// here.
    /// </summary>
    private void GetRwdCount(IShareRwdProfile pro)
    {
        rwdCount = 0;
        if (pro.GetActivePeriodTaskState() == RewardTaskState.CanReceive)
        {
            rwdCount += 1;
        }
    }

    /// <summary>
    /// Shared by every type whose config returns a RewardTaskPeriod. A null period means the
    /// activity is not running, so all fields are cleared.
    /// </summary>
    private void GetBaseData(RewardTaskPeriod period)
    {
        if (period != null)
        {
            id = period.id;
            tag = period.tag;
            duration = GetTime(period.startTime, period.endTime);
            title = LocalizeUtils.GetActivityTitle(tag);
            theme = LocalizeUtils.GetActivityTheme(tag);
        }
        else
        {
            Reset();
        }
    }

    /// <summary>
    /// Counts the period's tasks whose state in the profile is CanReceive. For example, 3 tasks in
    /// the states CanReceive, Received, CanReceive give rwdCount 2.
    /// </summary>
    private void GetRwdCount(RewardTaskPeriod period, ICommonRewardTaskProfile pro)
    {
        rwdCount = 0;
        if (period != null)
        {
            // The task count comes from the config period, while the states come from the
            // profile's active period by index k. The two are assumed to describe the same tasks.
            for (int i = period.taskList.Count, k = 0; k < i; k++)
            {
                var val = pro.GetActivePeriodTaskState(k);
                if (val == RewardTaskState.CanReceive)
                {
                    rwdCount += 1;
                }
            }
        }
    }

    private void GetBaseData(FestivalExchangePeriod fe)
    {
        if (fe != null)
        {
            id = fe.id;
            tag = fe.tag;
            duration = GetTime(fe.startTime, fe.endTime);
            title = LocalizeUtils.GetActivityTitle(tag);
            theme = LocalizeUtils.GetActivityTheme(tag);
        }
        else
        {
            Reset();
        }
    }

    /// <summary>
    /// Counts the vouchers that can be exchanged right now: at least one exchange left and every
    /// source resource enough.
    /// </summary>
    private void GetRwdCount(FestivalExchangePeriod fe)
    {
        rwdCount = 0;
        if (fe != null)
        {
            for (var i = 0; i < fe.voucherList.Count; i++)
            {
                var vou = fe.voucherList[i];
                int times = ProfileMgr.FestivalExchangeProfile.GetExchangeTimes(vou.voucherId);
                // For example, maxExchangeTimes 3 with 3 exchanges already done skips the voucher.
                // With 1 exchange done it goes on to the resource check.
                if (times < vou.maxExchangeTimes)
                {
                    var isEnough = true;
                    // Stops at the first resource that is short. A voucher with an empty fromRes
                    // counts as exchangeable.
                    foreach (var res in vou.fromRes)
                    {
                        if (!ProfileMgr.MiscResProfile.IsResEnough(res))
                        {
                            isEnough = false;
                            break;
                        }
                    }
                    if (isEnough) rwdCount += 1;
                }
            }
        }
    }

    private void GetBaseData(FestivalLoginCfgItem fl)
    {
        if (fl != null)
        {
            id = fl.id;
            tag = fl.tag;
            duration = GetTime(fl.startTime, fl.endTime);
            title = LocalizeUtils.GetActivityTitle(tag);
            theme = LocalizeUtils.GetActivityTheme(tag);
        }
        else
        {
            Reset();
        }
    }

    /// <summary>
    /// Gives at most 1, because only one day can match the active day index.
    /// </summary>
    private void GetRwdCount(FestivalLoginCfgItem fl)
    {
        rwdCount = 0;
        if (fl != null)
        {
            double wait;
            // Active day index and remaining wait come from the profile. The wait must be 0 or
            // less for the day to be claimable.
            int index = ProfileMgr.FestivalLoginRwdProfile.GetActiveRewardDayIdx(out wait);

            for (var i = 0; i < fl.rewardList.Count; i++)
            {
                var day = i + 1;
                // Days are numbered from 1. For example, with 7 rewards, index 3 and wait 0 the
                // count is 1. Index 0 or 8 never matches.
                if (day == index && wait <= 0)  //可领取的奖励
                {
                    rwdCount += 1;
                }
            }
        }
    }

    private void GetBaseData(RewardSharePeriod period)
    {
        if (period != null)
        {
            id = period.id;
            tag = period.tag;
            duration = GetTime(period.startTime, period.endTime);
            title = LocalizeUtils.GetActivityTitle(tag);
            theme = LocalizeUtils.GetActivityTheme(tag);
        }
        else
        {
            Reset();
        }
    }

    /// <summary>
    /// Unlike the DailyShare overload, this one first requires an active share period.
    /// </summary>
    private void GetRwdCount(RewardSharePeriod period)
    {
        rwdCount = 0;
        if (period != null)
        {
            if (ProfileMgr.FestivalShareRwdProfile.GetActivePeriodTaskState() == RewardTaskState.CanReceive)
            {
                rwdCount += 1;
            }
        }
    }

    private void GetBaseData(GiftCodeExchangePeriod period)
    {
        if (period != null)
        {
            id = period.id;
            tag = period.tag;
            duration = GetTime(period.startTime, period.endTime);
            // Title and theme use the fixed "GiftCode" key rather than the period tag, so every
            // gift code period shows the same text.
            title = LocalizeUtils.GetActivityTitle("GiftCode");
            theme = LocalizeUtils.GetActivityTheme("GiftCode");
            rwdCount = 0;
        }
        else
        {
            Reset();
        }
    }

    private void GetBaseData(FestivalOverviewCfgItem fo)
    {
        if (fo != null)
        {
            id = fo.id;
            tag = fo.tag;
            duration = GetTime(fo.startTime, fo.endTime);
            title = LocalizeUtils.GetActivityTitle(tag);
            // The title follows the festival tag, but the theme always uses the fixed
            // "FestivalOverview" key.
            theme = LocalizeUtils.GetActivityTheme("FestivalOverview");
            rwdCount = 0;
        }
        else
        {
            Reset();
        }
    }

    /// <summary>
    /// Formats both ends as yyyy-MM-dd joined by " ~ ". The time of day is dropped.
    /// </summary>
    private string GetTime(DateTime start, DateTime end)
    {
        var sTime = string.Format("{0:yyyy-MM-dd}", start);
        var eTime = string.Format("{0:yyyy-MM-dd}", end);
        return string.Format("{0} ~ {1}", sTime, eTime);
    }

    /// <summary>
    /// Gives the range of the week that contains the trusted client time, as computed by
    /// TimeManager.
    /// </summary>
    private string GetWeekTime()
    {
        //料理庆典 取本周
        var now = MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime;
        var sDate = TimeManager.GetWeekFirstDay(now);
        var eDate = TimeManager.GetSundayDate(now);
        return GetTime(sDate, eDate);
    }

    /// <summary>
    /// Gives the register reward window reported by ActivityManager through out parameters.
    /// </summary>
    private string GetRegisterTime()
    {
        DateTime startTm, endTm;
        MonoSingleton<ActivityManager>.Inst.OutRegisterTime(out startTm, out endTm);
        return GetTime(startTm, endTm);
    }
}
