/*
 * Static helpers that run reward-claim flows, store jumps, pop bubbles and resource warnings. Most
 * Workflow_ methods get a chest id from a profile or config entry and pass it, with a claim
 * action, to Workflow_OpenChestReward. When that id is positive, the chest-open pop page is shown
 * and the claim runs from the page's onShow hook. Otherwise the claim runs at once with no page.
 * CalculationBubble places a bubble by testing candidate directions against the canvas rect, inset
 * by the bubble size, and reuses the static WouldCorners buffer on every call.
 */
using Dest.Math;
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// 页面辅助类，负责页面之间的跳转
/// </summary>
public static class PageHepler
{
    /// <summary>
    /// Values start at 1; ToStore maps each one to its own MainPage.ClickBuy call.
    /// </summary>
    public enum StoreType : byte { Diamond = 1, Gold, PushTank }

    //打开奖励箱子弹出页的流程
    private static string[] chestRelativePages = new string[] { "PopPage_Chest_Open", "PopPage_Chest_Include", "PopPage_Chest_Balance" };


    //打开宝箱
    public static void Workflow_OpenBattleChest(string slotId)
    {
        // The getter lambda below reads chest.chestId when Workflow_OpenChestReward calls it,
        // which happens straight away.
        var chest = ProfileMgr.BattleChestProfile.GetBattleChest(slotId);
        Workflow_OpenChestReward(() => chest.chestId,
            () =>
            {
                // Runs from the chest-open page's onShow, or immediately if the chest id is not
                // positive.
                ProfileMgr.BattleChestProfile.OpenChest(slotId);
            });
    }
    //领取赛季积分奖励
    public static void Workflow_ReceiveScoreChest(Action action = null)
    {
        // A null contents callback makes the page fall back to ProfileUtils.GetTempChestContent.
        // The caller's action goes to the page as its "handle".
        Workflow_OpenChestReward(() =>  ProfileMgr.ScoreChestProfile.ChestId, () =>
        {
            ProfileMgr.ScoreChestProfile.ReceiveScoreChest();
        }, null, action);
    }

    //领取每日礼物
    public static void Workflow_ReceiveDailyGift(Action lastHandle = null)
    {
        // When no gift can be received, nothing runs and lastHandle is not called.
        if (ProfileMgr.DailyGiftProfile.AnyGiftCanReceive())
        {
            var giftId = ProfileMgr.DailyGiftProfile.CurTargetGiftId;
            var freeChest = ProfileMgr.DailyGiftProfile.GetDailyGift(giftId);
            // The cast gives null when the page is missing or of another type, so each branch
            // checks for null before setting giftDelay.
            var page = PageMgr.GetPage("PopPage_MissionLog") as PopPage_MissionLog;
            // Chest gifts go through the chest-open page. Blueprint gifts are received now and
            // show their contents later through a stored callback. Any other type is received
            // directly with giftDelay cleared.
            if (freeChest.FreeGiftType == DailyGiftType.Chest)
            {
                if (page != null)
                    page.giftDelay = true;
                Workflow_OpenChestReward(() => DataUtil.ExtractChestId(freeChest.rewardType),
                    () =>
                    {
                        ProfileMgr.DailyGiftProfile.ReceiveDailyGift(giftId);
                    }, null, lastHandle);
            }
            else if (freeChest.FreeGiftType == DailyGiftType.Blueprint)
            {
                if (page != null)
                    page.giftDelay = true;
                ProfileMgr.DailyGiftProfile.ReceiveDailyGift(giftId);
                // The callback only shows contents if, when it is invoked, the player is in the
                // garage and the mission log is still active.
                Action callback = () =>
                {
                    if (TankGarage.IsInGarage() && PageMgr.IsPageActice("PopPage_MissionLog"))
                    {
                        var rewards = ProfileUtils.GetTempChestContent();
                        // Opens the include page directly, skipping the open page, and passes
                        // lastHandle as the close handle.
                        PageMgr.ShowPopPage("PopPage_Chest_Include",
                            PageParam.Hash("rewardContent", rewards,
                                "balance", false,
                                "rnd", true,
                                "hideLeft", true,
                                "handle", lastHandle));
                    }
                };
                // Stored in scene scope under a fixed key, so it only acts if something fetches
                // and invokes it during this scene.
                SGData.Put("DailyGiftReceiveBpCallback", callback, SGData.DataScope.Scene);
            }
            else
            {
                if (page != null)
                    page.giftDelay = false;
                ProfileMgr.DailyGiftProfile.ReceiveDailyGift(giftId);
            }
        }
    }

    //领取活动模式奖励
    public static void Workflow_ReceiveActModeReward(ActMode actMode)
    {
        var curRecord = ProfileMgr.ActModeProfile.GetActModeRecord(actMode);
        Workflow_OpenChestReward(() => curRecord.boxId,
          () =>
          {
              ProfileMgr.ActModeProfile.ReceiveActModeReward(actMode);
          });
    }

    //购买幸运礼包
    public static void Workflow_PurchaseLuckyGift(int chestId)
    {
        Workflow_OpenChestReward(() => chestId,
            () =>
            {
                ProfileUtils.PurchaseLuckyGift(chestId);
            });
    }

    //领取充值有礼宝箱
    public static void Workflow_OpenIAPChest(int chestId)
    {
        Workflow_OpenChestReward(() => chestId,
            () =>
            {
                ProfileUtils.OpenIAPChest(chestId);
            });
    }

    //领取赛季排名奖励
    public static void Workflow_OpenSeasonChest(string lastSeasonStartAt)
    {
        // The chest id is fixed at 301 for every season; lastSeasonStartAt only reaches the claim
        // call.
        Workflow_OpenChestReward(() => 301,
            () =>
            {
                ProfileUtils.OpenSeasonChest(lastSeasonStartAt);
            });
    }

    //购买每日精选
    public static void Workflow_PurchaseDailySelection(int goodsId)
    {
        var getGoods = ProfileMgr.DailySelectionProfile.GetGoodsItem(goodsId);
        // If money is short, the lack-resource popup appears and nothing is deducted or requested.
        if (!ProfileMgr.PlayerWallet.IsMoneyEnough(getGoods.price))
        {
            WarnLackRes(getGoods.price.CostType);
            return;
        }
        // The cost is deducted here, before any page shows. The server request is made later,
        // inside the claim action.
        ProfileMgr.PlayerWallet.ConsumeCost(getGoods.price); //3.清除用户的消耗
        // The first ':' token of k1 chooses the tip. For example, "JB:…" shows YouReceivedTip with
        // amount and the localized "jb". "LT:…" uses the second token and k2 as the tank id. Any
        // other prefix shows no tip.
        var rewards = getGoods.k1.Split(':');
        switch (rewards[0])
        {
            case "JB":
            case "ZS":
            case "LJ":
                MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("YouReceivedTip", getGoods.amount, LanguageManager.GetValue(rewards[0].ToLower())), Color.white);
                break;
            case "LT":
                MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue(
                    "YouReceivedBpTip", LanguageManager.GetValue(rewards[1].ToLower()), LocalizeUtils.GetTankName(int.Parse(getGoods.k2.ToString()))), Color.white);
                break;
        }
        Workflow_OpenChestReward(() => DataUtil.ExtractChestId(getGoods.k1),
            () =>
            {
                // The purchase request and the analytics record run as the claim action, so they
                // happen immediately when no chest id is found.
                Server.Inst.HandRequest("DS_Purchase", goodsId);
                GameAnalysis.Consume(goodsId.ToString(), GameAnalysis.ConsumeType.购买每日精选, getGoods.price);
            });
    }

    //领取组队竞技额外奖励
    public static void Workflow_OpenTeamPvpBonusChest()
    {
        // Both a missing bonus and an empty bonus string end the flow silently.
        if (!ProfileMgr.TeamPvpBonusProfile.HasTeamPvpBonus())
            return;
        var bonus = ProfileMgr.TeamPvpBonusProfile.GetBonus();
        if (string.IsNullOrEmpty(bonus))
            return;

        Workflow_OpenChestReward(() => DataUtil.ExtractChestId(bonus),
            () =>
            {
                ProfileMgr.TeamPvpBonusProfile.RecieveBonus();
            });
    }

    //领取每日登录礼物
    public static void Workflow_ReceiveDailyLoginRwd(int dayIdx)
    {
        var rwdScheme = ProfileMgr.DailyLoginRwdProfile.RewardScheme;
        var schemes = CfgDataCollection.GetDailyLoginRwdCfgData(true).GetWeeklyRewardScheme(rwdScheme);
        // dayIdx is 1-based and must lie in 1..Count. For example, dayIdx 3 reads schemes[2].
        if (dayIdx < 1 || dayIdx > schemes.Count)
            return;
        var arrIdx = dayIdx - 1;
        var rewardStr = schemes[arrIdx];
        Workflow_OpenChestReward(()=> DataUtil.ExtractChestId(rewardStr),
            () =>
            {
                ProfileMgr.DailyLoginRwdProfile.ReceiveDailyLoginRwd(dayIdx);
            });
    }

    //领取新手5日登陆礼物
    public static void Workflow_ReceiveRegisterReward(int dayIdx)
    {
        // An empty reward string means there is nothing for that day, so nothing is received.
        var rewardStr = CfgDataCollection.GetRegisterRewardCfgData(true).GetRewardStr(dayIdx);
        if (string.IsNullOrEmpty(rewardStr))
            return;
        Workflow_OpenChestReward(()=> DataUtil.ExtractChestId(rewardStr),
            () =>
            {
                ProfileMgr.RegisterRewardProfile.ReceiveRegisterReward(dayIdx);
            });
    }

    //领取节日登录礼物
    public static void Workflow_ReceiveFestivalLoginRwd(int dayIdx)
    {
        var now = MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime;
        var activeFestival = CfgDataCollection.GetFestivalLoginRwdCfgData(true).GetActiveFestival(now);
        if (activeFestival == null)
            return;
        var arrIdx = dayIdx - 1;
        // An index past the end gives an empty reward string, but the claim is still passed on,
        // with whatever id ExtractChestId returns for it.
        var rewardStr = arrIdx < activeFestival.rewardList.Count ? activeFestival.rewardList[arrIdx] : string.Empty;
        Workflow_OpenChestReward(()=> DataUtil.ExtractChestId(rewardStr),
            () =>
            {
                ProfileMgr.FestivalLoginRwdProfile.ReceiveFestivalLoginRwd(dayIdx);
            });
    }

    //领取具有作战任务类型的活动奖励
    //领取六周年嘉年华16周年作战任务奖励,领取工会周作战1-6奖励
    public static void Workflow_ReceiveCommonActivityFightReward(
        ICommonActivityFightRwdCfgData iCfgData, 
        ICommonRewardTaskProfile iProfile, 
        int taskIdx)
    {
        var now = MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime;
        var activePeriod = iCfgData.GetActivePeriod(now);
        // taskIdx is used as a zero-based list index here, and the same value goes to the profile.
        var rewardStr = activePeriod.taskList[taskIdx].reward;
        Workflow_OpenChestReward(()=> DataUtil.ExtractChestId(rewardStr),
            () =>
            {
                iProfile.ReceiveActivePeriodReward(taskIdx);
            });
    }

    //领取具有资源任务类型的活动奖励
    //领取工会周资源1-4奖励
    //领取工会周进度1-5奖励
    public static void Workflow_ReceiveCommonActivityResReward(
        ICommonActivityResRwdCfgData iCfgData,
        ICommonRewardTaskProfile iProfile,
        int taskIdx)
    {
        var now = MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime;
        var activePeriod = iCfgData.GetActivePeriod(now);
        var rewardStr = activePeriod.taskList[taskIdx].reward;
        Workflow_OpenChestReward(() => DataUtil.ExtractChestId(rewardStr),
            () =>
            {
                iProfile.ReceiveActivePeriodReward(taskIdx);
            });
    }

    //领取每日分享奖励
    public static void Workflow_ReceiveDailyShareReward()
    {
        // No chest page is involved; the share reward is received directly.
        ProfileMgr.DailyShareRwdProfile.ReceiveActivePeriodReward();
    }

    //领取节日分享奖励
    public static void Workflow_ReceiveFestivalShareReward()
    {
        var now = MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime;
        var activePeriod = CfgDataCollection.GetFestivalShareRwdCfgData(true).GetActivePeriod(now);
        var rewardStr = activePeriod.reward;
        Workflow_OpenChestReward(()=> DataUtil.ExtractChestId(rewardStr),
            () =>
            {
                ProfileMgr.FestivalShareRwdProfile.ReceiveActivePeriodReward();
            });
    }

    //从公告获取宝箱
    public static void Workflow_CheckBulletin(int bulletinId)
    {
        var cfgItem = CfgDataCollection.GetBulletinCfgData(true).GetBulletinCfgItem(bulletinId);
        // An unknown bulletin id does nothing.
        if (cfgItem != null)
        {
            var rewardStr = cfgItem.reward;
            Workflow_OpenChestReward(()=> DataUtil.ExtractChestId(rewardStr),
                () =>
                {
                    ProfileMgr.BulletinProfile.CheckBulletin(bulletinId);
                });
        }
    }
    //节日代币兑换
    public static void Workflow_FestivalExchange(int voucherId)
    {
        var now = MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime;
        var activePeriod = CfgDataCollection.GetFestivalExchangeCfgData(true).GetActivePeriod(now);
        var voucher = activePeriod.GetFestivalExchangeVoucher(voucherId);
        if (voucher == null)
            return;
        // The first resource with a positive chest id wins. For example, for toRes [gold, chest 5,
        // chest 7] the result is 5. If none is positive, the last extracted value stays and the
        // exchange runs directly.
        int chestId = 0;
        foreach (var res in voucher.toRes)
        {
            chestId = DataUtil.ExtractChestId(res.ID);
            if (chestId > 0)
                break;
        }
        Workflow_OpenChestReward(()=> chestId,
            () =>
            {
                ProfileMgr.FestivalExchangeProfile.FestivalExchange(voucherId);
            });
    }

    //领取每日时段奖励
    public static void Workflow_ReceiveDailyPeriodRwd(int periodId)
    {
        var cfgItem = CfgDataCollection.GetDailyPeriodRwdCfgData(true).GetPeriod(periodId);
        Workflow_OpenChestReward(()=> DataUtil.ExtractChestId(cfgItem.reward),
            () =>
            {
                ProfileMgr.DailyPeriodRwdProfile.ReceiveDailyPeriodRwd(periodId);
            });
    }

    //打开宝箱奖励
    public static void Workflow_OpenChestReward(
        GetChestIdCallback getChestIdCallBack,
        Action openAction,
        GetChestContentCallback getChestContentCallback = null,
        Action closeAction = null)
    {
        // A null getter is treated as chest id 0, which skips the page.
        var chestId = getChestIdCallBack != null ? getChestIdCallBack() : 0;
        if (chestId > 0)
        {
            // The open-chest analytics event is only recorded when a real chest page is shown.
            GameAnalysis.OpenChestEvent(chestId);
            var parm = new PageParam
            {
                {"chestId", chestId},
                {"onShow", DataUtil.WrapLambdaAction(() =>
                {
                    if (openAction != null)
                        openAction();
                })},
                {"callChestContent", DataUtil.WrapLambdaGetChestContentCallback(()=> getChestContentCallback == null
                    ? ProfileUtils.GetTempChestContent() : getChestContentCallback())},
                {"handle", closeAction}
            };
            PageMgr.ShowPopPage("PopPage_Chest_Open", parm);
        }
        else if (openAction != null)
            openAction();
    }

    /// <summary>
    /// 是否处于打开宝箱的流程
    /// </summary>
    public static bool IsInOpenChestPageProcess()
    {
        // Returns true if any one of the open, include or balance chest pages is active.
        foreach (var item in chestRelativePages)
        {
            if (PageMgr.IsPageActice(item))
                return true;
        }
        return false;
    }

    /// <summary>
    /// 购买入口跳转
    /// </summary>
    /// <param name="storeType">1 钻石 2 金币 3战车池</param>
    public static void ToStore(StoreType storeType = StoreType.Diamond)
    {
        switch (storeType)
        {
            // Each store type opens MainPage and calls ClickBuy with its own argument. The
            // push-tank pool also passes true.
            case StoreType.Diamond: (PageMgr.ShowBasePage("MainPage") as MainPage).ClickBuy(2); break;
            case StoreType.Gold: (PageMgr.ShowBasePage("MainPage") as MainPage).ClickBuy(3); break;
            case StoreType.PushTank:(PageMgr.ShowBasePage("MainPage") as MainPage).ClickBuy(1, true);break;
        }
    }

    public static void CallChestBubble(int ChestId, Direction direction = Direction.Auto, int leagueLevel = -1,
        Vector2 offset = new Vector2(), Direction fillDir = Direction.Top)
    {
        // -1 is a sentinel that means the league level is derived from the player's current medal.
        if (leagueLevel == -1)
        {
            var Medal = ProfileMgr.TankMedalProfile.GetMedal();
            leagueLevel = CfgDataCollection.GetLeagueCfgData().GetLevel(Medal);
        }

        // The arguments alternate key and value. BubbleType 1 marks a chest bubble, and
        // CallDonationRequestBubble uses 2.
        PageMgr.ShowPopPage("PopPage_Bubble", PageParam.Hash(new object[]
        {
            "BubbleType", 1, "Dir", direction, "ChestId", ChestId, "LeagueLevel",
            leagueLevel, "Offset", offset, "FillDir", fillDir
        }));
    }

    public static void CallDonationRequestBubble(Direction direction = Direction.Auto,
        Vector2 offset = new Vector2(), Direction fillDir = Direction.Top)
    {
        PageMgr.ShowPopPage("PopPage_Bubble",
            PageParam.Hash(new object[] {"BubbleType", 2, "Dir", direction, "Offset", offset, "FillDir", fillDir}));
    }

    //获取方位的UI坐标列表顺序
    public static int GetIntPos(this Direction dir)
    {
        // The returned index selects the offset in Dir: Left 0 (-1,0), Top 1 (0,1), Right 2 (1,0),
        // Bottom 3 (0,-1). Any other value, including Auto, throws.
        switch (dir)
        {
            case Direction.Left:
                return 0;
            case Direction.Top:
                return 1;
            case Direction.Right:
                return 2;
            case Direction.Bottom:
                return 3;
            default:
                throw new ArgumentOutOfRangeException(nameof(dir), dir, null);
        }
    }

    //计算弹框目标点
    static readonly Vector3[] WouldCorners = new Vector3[4];
    /// <summary>
    /// Sign multipliers for the four corners, in the order GetWorldCorners returns them:
    /// bottom-left, top-left, top-right, bottom-right. Each one pushes its corner inward.
    /// </summary>
    public static readonly List<Vector2> PosDir = new List<Vector2>
    {
        new Vector2(1, 1),
        new Vector2(1, -1),
        new Vector2(-1, -1),
        new Vector2(-1, 1),
    };

    /// <summary>
    /// Unit offsets from the click rect, indexed by GetIntPos and by the flag loop in
    /// CalculationBubble.
    /// </summary>
    public static readonly List<Vector2> Dir = new List<Vector2>
    {
        new Vector2(-1, 0),
        new Vector2(0, 1),
        new Vector2(1, 0),
        new Vector2(0, -1),
    };

    /// <summary>
    /// Candidate positions are click.position plus Dir[h] scaled by (click.size + bubble +
    /// offset)/100. For example, a click size of (200,100), a bubble of (300,200), zero offset and
    /// h=1 give click.position + (0,3). The first candidate inside the inset canvas wins.
    /// </summary>
    public static Bubble CalculationBubble(RectTransform canvas, Rect click, Vector2 bubble, Direction dir, Vector2 offset,
        Direction fillDir = Direction.Top)
    {
        var result = new Bubble();
        // WouldCorners is a shared static buffer, overwritten on each call before it is read.
        canvas.GetWorldCorners(WouldCorners);
        for (int i = 0; i < 4; i++)
        {
            // Insets every corner by bubble/100, so the allowed area shrinks by that amount on
            // each side.
            WouldCorners[i] += Vector2ex.ToVector3XY(Vector2.Scale(PosDir[i], bubble / 100f));
        }
        // The rect is rebuilt from corner 0 (inset bottom-left) and corner 2 (inset top-right).
        Rect wouldRect = new Rect(canvas.rect);
        wouldRect.min = WouldCorners[0];
        wouldRect.max = WouldCorners[2];
        int h = 0;
        // Walks the flag bits 1, 2, 4 and 8. Flag bit 1<<h is paired with Dir[h], and h advances
        // even for directions that dir does not include.
        for (int i = 1; i <= 8; i <<= 1)
        {
            var nowdir = (Direction) i;
            if (dir.HasFlag(nowdir))
            {
                result.Pos = click.position + Vector2.Scale(Dir[h], (click.size + bubble + offset) / 100f);
                if (wouldRect.Contains(result.Pos))
                {
                    result.Dir = nowdir;
                    return result;
                }
            }
            h++;
        }
        // The fallback uses fillDir without checking that it fits inside the canvas.
        result.Dir = fillDir;
        result.Pos = click.position + Vector2.Scale(Dir[fillDir.GetIntPos()], (click.size + bubble + offset) / 100f);
        return result;
    }

    /// <summary>
    /// Result holder: the chosen position and the direction that produced it.
    /// </summary>
    public class Bubble
    {
        public Vector2 Pos;
        public Direction Dir;
    }

    // 如果赛季有奖杯宝箱没领取，则需要提示信息
    public static bool HasScoreChestNeedReceive()
    {
        // A pending score chest shows a red tip and returns true, so callers can block other
        // actions.
        if (ProfileMgr.ScoreChestProfile.CanReceive)
        {
            var chestName = LocalizeUtils.GetScoreChestName(ProfileMgr.ScoreChestProfile.ChestId);
            var warn = LanguageManager.GetValue("ReceiveScoreChestFirst", chestName);
            MonoSingletonAC<TipsMar>.Inst.Create(warn, Color.red);
            return true;
        }
        return false;
    }

    /// <summary>
    /// 资源不足的一般提示框
    /// </summary>
    public static void WarnLackRes(CostType costType, string fromPage = "", Action action = null)
    {
        // fromPage is only added to the parameters when it is non-empty.
        if (string.IsNullOrEmpty(fromPage))
            PageMgr.ShowPopPage("PopPage_LackRes", PageParam.Hash("resType", costType, "Action", action));
        else
            PageMgr.ShowPopPage("PopPage_LackRes", PageParam.Hash("resType", costType, "fromPage", fromPage, "Action", action));
    }

    /// <summary>
    /// Removes items from the end down to index count, so lower indexes stay valid while removing.
    /// For example, 5 items with count 3 removes indexes 4 and then 3. Nothing is removed when
    /// count is at least ItemsCount or when the collection is null.
    /// </summary>
    public static void RemoveMoreoutItem<T>(int count, T collection) where T : UIBinding.Collection
    {
        if (collection != null)
        {
            var existIteme = collection.ItemsCount;
            for (int i = existIteme - 1; i >= count; i--)
                collection.Remove(i);
        }
    }
}
