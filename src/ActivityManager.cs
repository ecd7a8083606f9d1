/*
 * Holds one ActivityInfo per activity type and answers UI queries about them: which activities are
 * open, badge counts, tags, durations, localized task titles and reward display models. The list
 * is built once in Construct and refreshed through RefreshAllData or TryRefreshStaleData. Lookups
 * scan it in order and take the first item whose type matches. GetActivityRewardModel parses
 * reward strings through GetSingleActivityRewardModel, and GetReceiveRewardLastHandle later shows
 * "+count" tips for those same entries.
 */
using System;
using System.Collections.Generic;
using UIBinding;
using UnityEngine;

/// <summary>
/// 活动管理类
/// </summary>
public class ActivityManager : MonoSingleton<ActivityManager>
{
    /// <summary>
    /// Filled by InitData in enum-value order, so GetAllOpenActivity returns activities in that
    /// order too.
    /// </summary>
    private List<ActivityInfo> _activeList = new List<ActivityInfo>();
    /// <summary>
    /// GetAllOpenActivity only checks whether a type is a key here; the string value plays no part
    /// in that check.
    /// </summary>
    public static Dictionary<ActivityType, string> _tabPages = new Dictionary<ActivityType, string>()
    {
        { ActivityType.Overview, "Activity_Overview" },
        { ActivityType.DailyFight, "Activity_DailyFight" },
        { ActivityType.SumFight, "Activity_SumFight" },
        { ActivityType.FestivalLogin, "Activity_Login" },
        { ActivityType.BigFight, "Activity_BigFight" },
        { ActivityType.RegisterReward, "Activity_Register" },
        { ActivityType.SignReward, "Activity_Sign" },
        { ActivityType.DailyCharge, "Activity_DailyCharge" },
        { ActivityType.SumCharge, "Activity_SumCharge" },
        { ActivityType.DailyConsume, "Activity_DailyConsume" },
        { ActivityType.SumConsume, "Activity_SumConsume" },
        { ActivityType.DailyPeriod, "Activity_DailyPeriod" },
        { ActivityType.FestivalExchange, "Activity_FestivalExchange" },
        { ActivityType.GiftCode, "Activity_GiftCode" },
        { ActivityType.DailyShare, "Activity_DailyShare" },
        { ActivityType.FestivalShare, "Activity_FestivalShare" },
    };

    /// <summary>
    /// 获取当前时间
    /// </summary>
    public DateTime Now
    {
        get
        {
            return MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime;
        }
    }

    /// <summary>
    /// 构造原型,初始化工作
    /// </summary>
    protected override void Construct()
    {
        // Runs when the singleton is constructed; Release clears nothing, so the list built here
        // is kept.
        InitData();
    }

    /// <summary>
    /// 切换账户或退出游戏后重置数据
    /// </summary>
    protected override void Release()
    {
    }

    /// <summary>
    /// 初始化游戏数据
    /// </summary>
    private void InitData()
    {
        _activeList.Clear();
        // Clears the list, then casts each integer 0 through 15 to ActivityType and creates an
        // ActivityInfo for it, so the list holds sixteen items even if this runs again.
        int max = 16;
        for (int index = 0; index < max; index++)
        {
            var t = (ActivityType)index;
            var item = new ActivityInfo(t);
            _activeList.Add(item);
        }
    }

    /// <summary>
    /// 刷新所有数据
    /// </summary>
    public void RefreshAllData()
    {
        foreach (var item in _activeList)
        {
            // Re-initializes every item unconditionally, while TryRefreshStaleData leaves the
            // decision to each item's RefreshStaleIfNeed.
            item.Init();
        }
    }

    /// <summary>
    /// 如果数据自己过时则刷新
    /// </summary>
    /// <returns>是否有模块被刷新</returns>
    public bool TryRefreshStaleData()
    {
        var cnt = 0;
        foreach (var item in _activeList)
        {
            // Every item is asked even after one reports a refresh; the count only feeds the
            // any-refreshed result.
            var ret = item.RefreshStaleIfNeed();
            if (ret) cnt++;
        }
        return cnt > 0;
    }

    /// <summary>
    /// 获取当前开放的Activity列表
    /// 需要添加到Dictionary _tabPages才算开放，
    /// 否则无法逻辑处理，会失去显示。
    /// </summary>
    /// <returns></returns>
    public List<ActivityInfo> GetAllOpenActivity()
    {
        List<ActivityInfo> infos = new List<ActivityInfo>();
        foreach (var item in _activeList)
        {
            // An id of zero or below counts as not open, and a type missing from _tabPages is
            // dropped even with a positive id. Each call builds a new list.
            if (item.id > 0 && _tabPages.ContainsKey(item.type))
            {
                infos.Add(item);
            }
        }
        return infos;
    }

    /// <summary>
    /// 获取活动的红点数量
    /// </summary>
    /// <param name="t"></param>
    /// <returns></returns>
    public int GetRwdCount(ActivityType t)
    {
        var cnt = 0;
        foreach (var item in _activeList)
        {
            if (item.type == t)
            {
                // Refreshes the count for this one type before reading it. GetSumRwdCount does not
                // refresh, so its total reflects each item's last refresh. Returns 0 when no item
                // has the type.
                item.RefreshRwdCount();
                cnt = item.rwdCount;
                break;
            }
        }
        return cnt;
    }

    /// <summary>
    /// 获取所有活动的红点数量总和
    /// </summary>
    /// <returns>返回数量总和</returns>
    public int GetSumRwdCount()
    {
        var cnt = 0;
        foreach (var item in _activeList)
        {
            cnt += item.rwdCount;
        }
        return cnt;
    }

    public string GetActivityTag(ActivityType activityType)
    {
        foreach (var item in _activeList)
        {
            if (item.type == activityType)
            {
                return item.tag;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Builds "ActTarget_" plus a suffix chosen by type, then resolves the key through
    /// LanguageManager with args.
    /// </summary>
    public string GetActivityTaskTitle(ActivityType activityType, string targetType, params object[] args)
    {
        var index = string.Empty;
        var key = "ActTarget_";
        switch (activityType)
        {
            case ActivityType.DailyFight:
            case ActivityType.SumFight:
            case ActivityType.BigFight:
                // Suffix checks run K, C, W, then an exact "LG" match. DailyFight with "500K"
                // gives "ActTarget_Fight_K". If none matches, the key is just the prefix. A null
                // targetType throws here.
                if (targetType.EndsWith("K"))
                    index = "Fight_K";
                else if (targetType.EndsWith("C"))
                    index = "Fight_C";
                else if (targetType.EndsWith("W"))
                    index = "Fight_W";
                else if (targetType == "LG")
                    index = "Fight_LG";
                break;
            case ActivityType.DailyConsume:
            case ActivityType.SumConsume:
                index = activityType.ToString();
                // "LT2" swaps the word inside the enum name, so SumConsume gives
                // "ActTarget_SumDonate"; any other target gives "ActTarget_SumConsume".
                if (targetType == "LT2")
                    index = activityType.ToString().Replace("Consume", "Donate");
                break;
            case ActivityType.DailyShare:
            case ActivityType.FestivalShare:
                index = "Share";
                break;
            default:
                index = activityType.ToString();
                break;
        }
        key += index;
        key = LanguageManager.GetValue(key, args);
        return key;
    }

    public string GetActivityTime(ActivityType activityType)
    {
        foreach (var item in _activeList)
        {
            if (item.type == activityType)
            {
                return item.duration;
            }
        }
        return string.Empty;
    }

    public void OutRegisterTime(out DateTime start, out DateTime end)
    {
        // The profile value is read as seconds after TimeManager.UNIX_START, and end is nine days
        // after start. A value of 86400 gives a window from day one to day ten after UNIX_START.
        var t = ProfileMgr.RegisterRewardProfile.GetRegisterTime();
        start = TimeManager.UNIX_START.AddSeconds(t);
        end = start.AddDays(9);
    }

    public void GetActivityRewardModel(string rwd, Collection<ActivityRewardModel> collection)
    {
        // An empty rwd still splits into one empty entry, so len is at least 1. Entry i is written
        // into the model UIBindingHelper returns for index i, and the entry count is then passed
        // to PageHepler.RemoveMoreoutItem.
        string[] arr = rwd.Split(',');
        int len = arr.Length;
        for (int i = 0; i < len; i++)
        {
            var model = UIBindingHelper.GetItem(i, collection);
            GetSingleActivityRewardModel(arr[i], model);
        }
        PageHepler.RemoveMoreoutItem(len, collection);
    }

    public void GetSingleActivityRewardModel(string rewardStr, ActivityRewardModel model = null)
    {
        // Expects "reward:count", with the reward part split again on '-'. For "LT-TK-3:1", parts
        // is ["LT","TK","3"], the tank id is 3 and Amount is "x1". Without a colon, Amount is just
        // "x".
        string[] tmp = rewardStr.Split(':');
        string reward = tmp[0];
        model = model == null ? new ActivityRewardModel() : model;
        model.reward = rewardStr;
        string cnt = string.Empty;
        if (tmp.Length > 1) cnt = tmp[1];
        model.Amount = string.Format("x{0}", cnt);
        // Visual fields get defaults before the prefix branches, so each branch only sets what
        // differs.
        model.IconScale = Vector3.one;
        model.BottomSize = Vector3.zero;
        model.BottomColor = Color.white;
        model.IconEuler = Vector3.zero;
        model.HasBottom = false;
        var parts = reward.Split('-');
        // Only the first matching prefix applies. An unmatched reward falls through to the same
        // icon lookup as "_R", but keeps scale 1.
        if (reward.StartsWith("_R"))
        {
            model.Icon = UIDataUtils.GetActivityRewardIcon(reward);
            model.IconScale = new Vector3(0.8f, 0.8f, 0.8f);
        }
        else if (reward.StartsWith("LT-TK"))
        {
            model.HasBottom = true;
            int tankid = ProfileMgr.LocalUserProfile.ActiveTank;
            if (parts.Length > 2)
            {
                // The active tank is used only when there is no third part. A third part that is
                // not a number makes TryParse set tankid to 0; the chest id of 9 below follows the
                // same rule.
                int.TryParse(parts[2], out tankid);
            }
            model.Icon = UIDataUtils.GetTankBlueprintSpritePath(tankid);
            TankRarity rarity = MonoSingleton<TankInfoManager>.Inst.GetTankRarity(tankid);
            model.BottomIcon = UIDataUtils.GetTankBlueprintBottomSpritePath(rarity);
            model.IconScale = new Vector3(0.65f, 0.65f, 0.65f);
        }
        else if (reward.StartsWith("LT-LV"))
        {
            if (parts.Length > 2)
            {
                model.Icon = UIDataUtils.GetRectBlueprintIcon(parts[2]);
            }
        }
        else if (reward.StartsWith("BX-"))
        {
            int id = 9;
            if (parts.Length > 1)
            {
                int.TryParse(parts[1], out id);
            }
            model.Icon = UIDataUtils.GetBattleChestSpriteName(id);
        }
        else if (reward.StartsWith("W1-"))
        {
            model.IconScale = new Vector3(0.4f, 0.4f, 0.4f);
            model.IconEuler = new Vector3(0, 0, 60);
            int color = 0;
            if (parts.Length > 2)
            {
                int.TryParse(parts[2], out color);
            }
            model.Icon = UIDataUtils.GetWeaponIconName(parts[1].ToString(), color);
        }
        else if (reward.StartsWith("TZ"))
        {
            model.IconScale = new Vector3(0.4f, 0.4f, 0.4f);
            model.HasBottom = true;
            model.BottomIcon = "Up_BKG";
            model.BottomSize = new Vector3(108f, 108f, 0);
            model.BottomColor = Color.black;
            int coatid = ProfileMgr.CoatProfile.GetTankActiveCoat(ProfileMgr.LocalUserProfile.ActiveTank);
            if (parts.Length > 1)
            {
                int.TryParse(parts[1], out coatid);
            }
            model.Icon = UIDataUtils.GetPaintingIconName(coatid);
            // Coat rewards replace the count text. "TZ-5-7:1" shows "x7" and ignores ":1", while
            // "TZ-5" shows the localized "Forever".
            if (parts.Length > 2)
            {
                model.Amount = string.Format("x{0}", parts[2]);
            }
            else
            {
                model.Amount = LanguageManager.GetValue("Forever");
            }
        }
        else if (reward.StartsWith("AV-"))
        {
            model.HasBottom = true;
            model.IconScale = new Vector3(0.7f, 0.7f, 0.7f);
            string av = UserProfile.Inst.UserAvatar;
            if (parts.Length > 1)
            {
                av = parts[1];
            }
            model.Icon = UIDataUtils.GetAvatarIcon(av);
            model.BottomIcon = "Bottom_Avatar_Paid";
            model.BottomSize = new Vector3(122f, 122f, 0);
        }
        else if (reward.StartsWith("VIP-"))
        {
            model.Icon = "Icon_VIP_Big";
        }
        else
        {
            model.Icon = UIDataUtils.GetActivityRewardIcon(reward);
        }
    }

    public void GetReceiveRewardLastHandle(Collection<ActivityRewardModel> collection)
    {
        // The first pass only decides whether any entry starts with "BX-" or "LT-". That decision
        // then governs every other entry in the second pass.
        bool isBlueprint = false;
        for (int i = 0; i < collection.Count; i++)
        {
            var item = collection.GetItem(i);
            if (item.reward.StartsWith("BX-") || item.reward.StartsWith("LT-"))
            {
                isBlueprint = true;
                break;
            }
        }
        for (int i = 0; i < collection.Count; i++)
        {
            var item = collection.GetItem(i);
            if (item.reward.StartsWith("BX-") || item.reward.StartsWith("LT-"))
                continue;
            string[] tmp = item.reward.Split(':');
            if (tmp.Length > 1)
            {
                // With no such entry the tip shows now; otherwise it is appended to
                // ProfileUtils.lastShowRewardHandle. For "gold:100" next to "BX-2:1", the "+100"
                // tip is deferred and the chest gets none.
                if (!isBlueprint)
                {
                    MonoSingletonAC<TipsMar>.Inst.CreateRewardTip(string.Format("+{0}", tmp[1]), item.RewardPos);
                }
                else
                {
                    // tmp and item are declared inside the loop body, so each lambda captures its
                    // own entry.
                    ProfileUtils.lastShowRewardHandle += new Action(
                        ()=>{
                            MonoSingletonAC<TipsMar>.Inst.CreateRewardTip(string.Format("+{0}", tmp[1]), item.RewardPos);
                        }
                        );
                }
            }
        }
        
    }
}
