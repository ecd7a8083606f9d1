/*
 * Shows reward items one at a time in a popup and animates each owned-amount change. OnBringIn
 * takes the item list and options from Param, resets the index and calls OpenChest. OpenChest
 * restarts the tweens tagged "OpenChestRotate", "OpenChestScale" and "OpenChestMoveUp", then
 * either fills the card at once or shows a pre-reveal card through BeforeAnimation. OnTap and
 * ShowReward step through the static list. Past the last item, the page opens the balance popup or
 * hides and runs the stored callback. RefreshContent and ShowBpInfo write the bound properties and
 * start a one-second linear counter tween from the snapshot value toward the current value.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopPage_Chest_Include : AbstractPage
{
    #region Data
    /// <summary>
    /// Each property in this region keeps its value in a UIBinding property object and forwards get
    /// and set to it, so assigning a property here is how the code changes the text, sprites,
    /// colours and flags the page displays.
    /// </summary>
    private UIBinding.Property<string> _privateTitleProperty = new UIBinding.Property<string>();
    public string Title
    {
        get
        {
            return _privateTitleProperty.GetValue();
        }
        set
        {
            _privateTitleProperty.SetValue(value);
        }
    }

    /// <summary>
    /// BeforeAnimation sets this to "Icon_Question" until RefreshContent or ShowBpInfo assigns the
    /// item's own sprite.
    /// </summary>
    private UIBinding.Property<string> _privateIconProperty = new UIBinding.Property<string>();
    public string Icon
    {
        get
        {
            return _privateIconProperty.GetValue();
        }
        set
        {
            _privateIconProperty.SetValue(value);
        }
    }

    private UIBinding.Property<string> _privateNumProperty = new UIBinding.Property<string>();
    public string Num
    {
        get
        {
            return _privateNumProperty.GetValue();
        }
        set
        {
            _privateNumProperty.SetValue(value);
        }
    }

    private UIBinding.Property<string> _privateOwnLabelProperty = new UIBinding.Property<string>();
    public string OwnLabel
    {
        get
        {
            return _privateOwnLabelProperty.GetValue();
        }
        set
        {
            _privateOwnLabelProperty.SetValue(value);
        }
    }

    private UIBinding.Property<string> _privateOwnIconProperty = new UIBinding.Property<string>();
    public string OwnIcon
    {
        get
        {
            return _privateOwnIconProperty.GetValue();
        }
        set
        {
            _privateOwnIconProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Branches assign Color32 literals, which convert implicitly to Color on assignment.
    /// </summary>
    private UIBinding.ColorProperty _privateOwnColorProperty = new UIBinding.ColorProperty();
    public Color OwnColor
    {
        get
        {
            return _privateOwnColorProperty.GetValue();
        }
        set
        {
            _privateOwnColorProperty.SetValue(value);
        }
    }

    private UIBinding.Property<string> _privateOwnNumProperty = new UIBinding.Property<string>();
    public string OwnNum
    {
        get
        {
            return _privateOwnNumProperty.GetValue();
        }
        set
        {
            _privateOwnNumProperty.SetValue(value);
        }
    }

    private UIBinding.Property<string> _privateBpBottomProperty = new UIBinding.Property<string>();
    public string BpBottom
    {
        get
        {
            return _privateBpBottomProperty.GetValue();
        }
        set
        {
            _privateBpBottomProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Set true only in the "LT" branches of RefreshContent and BeforeAnimation, and false for
    /// every other handled key.
    /// </summary>
    private UIBinding.BoolProperty _privateIsBpProperty = new UIBinding.BoolProperty();
    public bool IsBp
    {
        get
        {
            return _privateIsBpProperty.GetValue();
        }
        set
        {
            _privateIsBpProperty.SetValue(value);
        }
    }

    /// <summary>
    /// RefreshContent clears this for "LT" items, and ShowBpInfo sets it back to true, either at
    /// once or at the start of RndBp.
    /// </summary>
    private UIBinding.BoolProperty _privateShowBpProperty = new UIBinding.BoolProperty();
    public bool ShowBp
    {
        get
        {
            return _privateShowBpProperty.GetValue();
        }
        set
        {
            _privateShowBpProperty.SetValue(value);
        }
    }

    private UIBinding.Property<string> _privateBpTypeLabelProperty = new UIBinding.Property<string>();
    public string BpTypeLabel
    {
        get
        {
            return _privateBpTypeLabelProperty.GetValue();
        }
        set
        {
            _privateBpTypeLabelProperty.SetValue(value);
        }
    }

    private readonly UIBinding.Property<string> _privateFillIconProperty = new UIBinding.Property<string>();
    public string FillIcon
    {
        get
        {
            return _privateFillIconProperty.GetValue();
        }
        set
        {
            _privateFillIconProperty.SetValue(value);
        }
    }

    private readonly UIBinding.BoolProperty _privateHasHandleProperty = new UIBinding.BoolProperty();
    public bool HasHandle
    {
        get
        {
            return _privateHasHandleProperty.GetValue();
        }
        set
        {
            _privateHasHandleProperty.SetValue(value);
        }
    }

    private readonly UIBinding.Property<string> _privateHandleIconProperty = new UIBinding.Property<string>();
    public string HandleIcon
    {
        get
        {
            return _privateHandleIconProperty.GetValue();
        }
        set
        {
            _privateHandleIconProperty.SetValue(value);
        }
    }

    private UIBinding.Property<string> _privateBpNumProperty = new UIBinding.Property<string>();
    public string BpNum
    {
        get
        {
            return _privateBpNumProperty.GetValue();
        }
        set
        {
            _privateBpNumProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Inside the counter tween this is SnapshotBp divided by needBp, clamped to 0..1, for example
    /// 25/50 gives 0.5; it stays 0 when needBp is 0.
    /// </summary>
    private UIBinding.FloatProperty _privateBpProgressProperty = new UIBinding.FloatProperty();
    public float BpProgress
    {
        get
        {
            return _privateBpProgressProperty.GetValue();
        }
        set
        {
            _privateBpProgressProperty.SetValue(value);
        }
    }

    private UIBinding.Property<string> _privateTipProperty = new UIBinding.Property<string>();
    public string Tip
    {
        get
        {
            return _privateTipProperty.GetValue();
        }
        set
        {
            _privateTipProperty.SetValue(value);
        }
    }

    private UIBinding.ColorProperty _privateTipColorProperty = new UIBinding.ColorProperty();
    public Color TipColor
    {
        get
        {
            return _privateTipColorProperty.GetValue();
        }
        set
        {
            _privateTipColorProperty.SetValue(value);
        }
    }

    private UIBinding.BoolProperty _privateIsLevelFullProperty = new UIBinding.BoolProperty();
    public bool IsLevelFull
    {
        get
        {
            return _privateIsLevelFullProperty.GetValue();
        }
        set
        {
            _privateIsLevelFullProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Number of items after the current one, for example 5 items at index 0 give 4, written after
    /// the language spacing string.
    /// </summary>
    private readonly UIBinding.Property<string> _privateRemainingNumProperty = new UIBinding.Property<string>();
    public string RemainingNum
    {
        get
        {
            return _privateRemainingNumProperty.GetValue();
        }
        set
        {
            _privateRemainingNumProperty.SetValue(value);
        }
    }

    private UIBinding.BoolProperty _privateHideLeftProperty = new UIBinding.BoolProperty();
    public bool HideLeft
    {
        get
        {
            return _privateHideLeftProperty.GetValue();
        }
        set
        {
            _privateHideLeftProperty.SetValue(value);
        }
    }

    /// <summary>
    /// 1 for the "JB", "ZS" and "LJ" cards, and 1.42 once ShowBpInfo shows an "LT" item.
    /// </summary>
    private readonly UIBinding.FloatProperty _privateIconScaleProperty = new UIBinding.FloatProperty();
    public float IconScale
    {
        get
        {
            return _privateIconScaleProperty.GetValue();
        }
        set
        {
            _privateIconScaleProperty.SetValue(value);
        }
    }

    /// <summary>
    /// RefreshContent clears this for each item; only ShowBpInfo refills it, when part of the
    /// item's amount is not reflected in the owned count.
    /// </summary>
    private readonly UIBinding.Property<string> _privateBpExtraGoldProperty = new UIBinding.Property<string>();
    public string BpExtraGold
    {
        get
        {
            return _privateBpExtraGoldProperty.GetValue();
        }
        set
        {
            _privateBpExtraGoldProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Static, so the list is shared by every instance and survives between shows; OnBringIn
    /// replaces it only when Param carries "rewardContent", and ShowReward hands this same list to
    /// the balance page.
    /// </summary>
    private static List<RewardContentItem> allRewardItems = new List<RewardContentItem>();
    /// <summary>
    /// Static index into allRewardItems; OnBringIn resets it to 0 with a new list, and ShowReward
    /// increments it before checking it against Count.
    /// </summary>
    private static int curDisplayItemIdx = 0;
    /// <summary>
    /// When true, finishing the list opens "PopPage_Chest_Balance" instead of running lastHandle
    /// directly.
    /// </summary>
    private bool displayBalance = true;
    private bool isRandomBp = false;
    /// <summary>
    /// Callback for when the sequence ends; it is either passed on to the balance page or invoked
    /// once and cleared.
    /// </summary>
    private Action lastHandle = null;
    public DOTweenAnimation Shake;
    public float rotateClickTime = 0.5f; //宝箱界面出现后多久才可以跳过轮转动画
    #endregion

    /// <summary>
    /// Seeded from the snapshot in OnBringIn and again per item in RefreshContent, so each counter
    /// starts from the pre-reward value.
    /// </summary>
    private int goldInt = 0;           //用于滚动的int值
    private int diamondInt = 0;        //用于滚动的int值
    private int metalInt = 0;          //用于滚动的int值

    /// <summary>
    /// Non-null only while RndBp runs; OnTap ignores taps during that time, and OnBringIn clears
    /// it.
    /// </summary>
    private Coroutine enumerator = null;
    /// <summary>
    /// Latest counter tween; ShowReward finishes and kills it before opening the next item, so it
    /// cannot keep writing OwnNum or BpNum for a stale item.
    /// </summary>
    private Tween rollTween = null;

    #region Op
    /// <summary>
    /// If RndBp is running, the tap is ignored; if the rotate tween is playing, the tap finishes it
    /// at once and, for multi-item lists, advances after rotateClickTime; otherwise the tap
    /// advances immediately.
    /// </summary>
    public void OnTap()
    {
        if (enumerator != null)
        {
            return;
        }
        // The true argument makes the check count only tweens that are currently playing, so a
        // finished or paused rotation falls through to the else branch.
        if (DOTween.IsTweening("OpenChestRotate", true))
        {
            DOTween.Complete("OpenChestRotate", true);
            // With a single item nothing is scheduled, so the next tap reaches ShowReward through
            // the else branch.
            if (allRewardItems.Count != 1)
            {
                StartCoroutine(ShowReward(rotateClickTime));
            }
        }
        else
        {
			ShowReward();
        }
    }

    /// <summary>
    /// Delayed advance started from OnTap; it waits through the Yielders cache, then calls
    /// ShowReward.
    /// </summary>
    IEnumerator ShowReward(float time)
    {
        yield return Yielders.GetWaitForSeconds(time);
        ShowReward();
    }

    /// <summary>
    /// Resets didRollTween so ShowBpInfo builds a fresh counter for the next item; with 3 items,
    /// calls move the index to 1 and 2 and open them, and the third call reaches 3 and ends the
    /// sequence.
    /// </summary>
    private void ShowReward()
    {
        didRollTween = false;
        curDisplayItemIdx += 1;
        if (curDisplayItemIdx < allRewardItems.Count)
        {
            // Rewind then Complete(true) jumps the old counter to its end and fires its callbacks
            // so the final numbers are written; Kill is needed because ShowBpInfo's tween is set
            // not to auto-kill.
            if (rollTween != null)
            {
                rollTween.Rewind();
                rollTween.Complete(true);
                rollTween.Kill(true);
            }
            OpenChest();
        }
        else
        {
            // The balance page receives the full list and the callback, so the callback is not
            // invoked here in that case.
            if (displayBalance)
            {
                PageMgr.ShowPopPage("PopPage_Chest_Balance", PageParam.Hash("rewardContent", allRewardItems, "handle", lastHandle));
                Hide();
            }
            else
            {
                Hide();
                // The callback is invoked at most once, and clearing both references keeps it from
                // running again.
                if (lastHandle != null)
                {
                    lastHandle();
                    lastHandle = null;
                    ProfileUtils.lastShowRewardHandle = null;
                }
            }
        }
    }

    /// <summary>
    /// Returns without changing anything when the static index lies outside the list, for example
    /// after the last item.
    /// </summary>
    public void RefreshContent()
    {
        if (curDisplayItemIdx >= allRewardItems.Count || curDisplayItemIdx < 0)
        {
            return;
        }
        var item = allRewardItems[curDisplayItemIdx];
        // Cleared first because only the "LT" path may set it again, so a previous item's text
        // never carries over.
        BpExtraGold = "";
        switch (item.k1)
        {
            case "JB":
            {
                IsBp = false;
                Title = LocalizeUtils.GetCostName(CostType.JB);
                Icon = "IAP_Gold_1";
                Num = "x" + item.amount.ToString();
                OwnLabel = LanguageManager.GetValue("YourGold");
                OwnColor = new Color32(255, 220, 60, 255);
                IconScale = 1f;
                // Worked cases: with max 1000, owned 1000, snapshot 950 and amount 100, 1050
                // exceeds 1000, so the counter rolls from 950 to 1000; with snapshot 1000 there is
                // no tween and "1000" is shown; below the cap, snapshot 200 plus amount 50 rolls
                // to 250.
                var goldMax = CfgDataCollection.GetExpCfgData(true).GetMaxGold(ProfileMgr.PrimeProfile.Level);
                var ownGold = ProfileMgr.PlayerWallet.Gold;
                var snapshotGold = ProfileMgr.SnapshotProfile.Gold;
                var rolibleGold = 0;
                bool needTween = true;
                if (ownGold < goldMax)
                {
                    rolibleGold = snapshotGold + item.amount;
                }
                else
                {
                    if (snapshotGold + item.amount > ownGold)
                    {
                        rolibleGold = ownGold;
                        if (snapshotGold >= ownGold)
                        {
                            needTween = false;
                        }
                    }
                    else
                    {
                        rolibleGold = snapshotGold + item.amount;
                    }
                }
                goldInt = snapshotGold;
                if (needTween)
                {
                    // This counter has no OnComplete, so the last OnUpdate writes the final text.
                    rollTween = DOTween.To(() => goldInt, (pNewValue) => goldInt = pNewValue, rolibleGold, 1).SetEase(Ease.Linear).OnUpdate(() => OwnNum = goldInt.ToString());
                }
                else
                {
                    OwnNum = rolibleGold.ToString();
                }
                OwnIcon = "Icon_Gold";
                BpBottom = "Tank_Bottom_Common";
                break;
            }
            case "ZS":
            {
                IsBp = false;
                Title = LocalizeUtils.GetCostName(CostType.ZS);
                Icon = "IAP_1";
                Num = "x" + item.amount.ToString();
                OwnLabel = LanguageManager.GetValue("YourDiamond");
                OwnColor = new Color32(75, 155, 255, 255);
                IconScale = 1f;
                // Mathf.Max clamps a negative snapshot to 0; the tween rolls toward the current
                // wallet value, and OnComplete writes that value exactly.
                diamondInt = Mathf.Max(ProfileMgr.SnapshotProfile.Diamond, 0);
                OwnNum = diamondInt.ToString();
                rollTween = DOTween.To(() => diamondInt, (pNewValue) => diamondInt = pNewValue, ProfileMgr.PlayerWallet.Diamond, 1).SetEase(Ease.Linear).OnUpdate(() => OwnNum = diamondInt.ToString()).OnComplete(() => OwnNum = ProfileMgr.PlayerWallet.Diamond.ToString());
                OwnIcon = "Icon_Diamond";
                BpBottom = "Tank_Bottom_Common";
                break;
            }
            case "LJ":
            {
                IsBp = false;
                Title = LocalizeUtils.GetCostName(CostType.LJ);
                Icon = "IAP_Part";
                Num = "x" + item.amount.ToString();
                OwnLabel = LanguageManager.GetValue("YourMetal");
                OwnColor = new Color32(225, 225, 255, 255);
                IconScale = 1f;
                // Same pattern as the "ZS" branch, using the Metal fields of the snapshot and the
                // wallet.
                metalInt = Mathf.Max(ProfileMgr.SnapshotProfile.Metal, 0);
                OwnNum = metalInt.ToString();
                rollTween = DOTween.To(() => metalInt, (pNewValue) => metalInt = pNewValue, ProfileMgr.PlayerWallet.Metal, 1).SetEase(Ease.Linear).OnUpdate(() => OwnNum = metalInt.ToString()).OnComplete(() => OwnNum = ProfileMgr.PlayerWallet.Metal.ToString());
                OwnIcon = "Icon_Part";
                BpBottom = "Tank_Bottom_Common";
                break;
            }
            // Clears the title, tip and labels so that ShowBpInfo, not the previous item, fills
            // them; int.Parse throws a FormatException if k2 is not an integer.
            case "LT":
            {
                IsBp = true;
                Num = "x" + item.amount.ToString();
                Title = string.Empty;
                ShowBp = false;
                Tip = "";
                OwnLabel = "";
                BpTypeLabel = "";
                int tankId = int.Parse(item.k2);
                TankRarity rarityType = MonoSingleton<TankInfoManager>.Inst.GetTankRarity(tankId);
                BpBottom = UIDataUtils.GetTankBlueprintBottomSpritePath(rarityType);
                // In random mode the info is filled through RndBp, which also blocks taps for one
                // second via enumerator.
                if (isRandomBp)
                {
                    enumerator = StartCoroutine(RndBp(item, 1f));
                }
                else
                {
                    ShowBpInfo(item);
                }
                break;
            }
        }
    }

    /// <summary>
    /// Card shown before the reveal finishes, with only the amount, the Icon_Question sprite and
    /// the bottom sprite set; the caller must make sure curDisplayItemIdx is a valid index, because
    /// the list is read without a range check.
    /// </summary>
    public void BeforeAnimation()
    {
        RemainingNum = MonoSingleton<LanguageManager>.Inst.GetLanguageSpace() + (allRewardItems.Count - curDisplayItemIdx - 1);
        var item = allRewardItems[curDisplayItemIdx];
        Tip = "";
        IconScale = 1f;
        Icon = "Icon_Question";
        switch (item.k1)
        {
            case "JB":
            {
                IsBp = false;
                Num = "x" + item.amount.ToString();
                BpBottom = "Tank_Bottom_Common";
                break;
            }
            case "ZS":
            {
                IsBp = false;
                Num = "x" + item.amount.ToString();
                BpBottom = "Tank_Bottom_Common";
                break;
            }
            case "LJ":
            {
                IsBp = false;
                Num = "x" + item.amount.ToString();
                BpBottom = "Tank_Bottom_Common";
                break;
            }
            case "LT":
            {
                IsBp = true;
                Num = "x" + item.amount.ToString();
                int tankId = int.Parse(item.k2);
                TankRarity rarityType = MonoSingleton<TankInfoManager>.Inst.GetTankRarity(tankId);
                BpBottom = UIDataUtils.GetTankBlueprintBottomSpritePath(rarityType);
                break;
            }
        }
    }

    /// <summary>
    /// Rewinding before Restart makes each tagged tween replay from its start for every item, not
    /// only the first.
    /// </summary>
    public void OpenChest()
    {
        DOTween.Rewind("OpenChestRotate");
        DOTween.Rewind("OpenChestScale");
        DOTween.Rewind("OpenChestMoveUp");
        DOTween.Restart("OpenChestRotate");
        DOTween.Restart("OpenChestScale");
        DOTween.Restart("OpenChestMoveUp");
        // A single non-random item is filled at once, and the rotate tween is completed so no
        // rotation plays; all other cases show the pre-reveal card first.
        if (!isRandomBp && allRewardItems.Count == 1)
        {
            RefreshContent();
            DOTween.Rewind("OpenChestRotate");
            DOTween.Complete("OpenChestRotate", true);
        }
        else
        {
            BeforeAnimation();
        }
    }

    /// <summary>
    /// Fills the info, then keeps enumerator non-null for the given seconds so OnTap ignores taps
    /// during that time.
    /// </summary>
    IEnumerator RndBp(RewardContentItem chestItem, float seconds)
    {
        ShowBpInfo(chestItem);
        yield return Yielders.GetWaitForSeconds(seconds);
        enumerator = null;
    }

    /// <summary>
    /// Tween-driven count that starts at the snapshot value and rises toward the owned count; the
    /// BpNum and BpProgress updates read it.
    /// </summary>
    private int SnapshotBp;
    /// <summary>
    /// Limits ShowBpInfo to one counter tween per item; it is reset only in ShowReward.
    /// </summary>
    private bool didRollTween = false;

    /// <summary>
    /// Fills the "LT" card from the tank's rarity, level, owned and snapshot counts, and starts the
    /// count-up tween from the snapshot value to the owned value.
    /// </summary>
    private void ShowBpInfo(RewardContentItem chestItem)
    {
        int tankId = int.Parse(chestItem.k2);
        TankRarity rarityType = MonoSingleton<TankInfoManager>.Inst.GetTankRarity(tankId);     // 品阶
        int curTankLevel = MonoSingleton<TankInfoManager>.Inst.GetTankLevel(tankId);        // 当前等级
        int ownBp = ProfileMgr.BlueprintProfile.GetOwnBlueprint(tankId);                       // 持有图纸量
        SnapshotBp = ProfileMgr.SnapshotProfile.GetBlueprint(tankId);                          // 快照图纸量
        int needBp = MonoSingleton<TankInfoManager>.Inst.GetNeedBp(tankId, curTankLevel);      // 升级需要的图纸量
        bool isOwned = MonoSingleton<TankInfoManager>.Inst.IsOwned(tankId);                    // 是否拥有
        bool canUpgrade = ownBp >= needBp;                                                     // 能否升级
        bool isLevelFull = ProfileMgr.TankLevelProfile.IsLevelFull(tankId);                    // 是否满级
        // 图纸信息
        ShowBp = true;
        Title = MonoSingleton<TankInfoManager>.Inst.GetTankName(tankId);
        BpTypeLabel = LocalizeUtils.GetBpTypeName(rarityType);
        BpBottom = UIDataUtils.GetTankBlueprintBottomSpritePath(rarityType);
        Icon = UIDataUtils.GetTankBlueprintSpritePath(tankId);
        IconScale = 1.42f;
        if (isOwned)
        {
            OwnLabel = string.Format(LanguageManager.GetValue("LevelNum"), curTankLevel);
        }
        else
        {
            OwnLabel = string.Empty;
        }
        OwnColor = UIDataUtils.GetTankBottomColor(rarityType);
        OwnNum = string.Format("");
        var snapshotBp = ProfileMgr.SnapshotProfile.GetBlueprint(tankId);
        // Part of the amount not reflected in the owned count; for example amount 10, owned 105
        // and snapshot 100 give 5, so the text shows 5 times the exchange gold for the rarity.
        var extrac = chestItem.amount - (ownBp - snapshotBp);
        if (extrac > 0) //赠送金币
        {
            var oneGold = CfgDataCollection.GetTankBlueprintCfgData(true).GetExchageGold(rarityType);
            var goldAll = oneGold * extrac;
            BpExtraGold = LanguageManager.GetValue("GotExtraGold", "+" + goldAll);
        }
        // 滑动条
        FillIcon = UIDataUtils.GetTankSliderFillIcon(tankId);
        // The handle shows only for an owned tank below full level; its arrow is green when the
        // owned count covers needBp.
        HasHandle = isOwned && !isLevelFull;
        HandleIcon = (canUpgrade && isOwned) ? "Arrow_Green" : "Arrow_Blue";
        BpNum = string.Format("{0}/{1}", SnapshotBp, needBp);

        // Evaluated once before the tween, so the OnUpdate check uses this result for the whole
        // animation.
        bool CurBpIsMaxLevel = ProfileMgr.TankLevelProfile.GetTankUpgradeToLevelWithOwnedBp(tankId) >= CfgDataCollection.GetTankBlueprintCfgData(true).GetMaxLevel(rarityType);

        if (!didRollTween)
        {
            didRollTween = true;
            // SetAutoKill(false) keeps the tween alive after it finishes, so ShowReward can still
            // rewind and complete it.
            rollTween = DOTween.To(() => SnapshotBp, (pNewValue) => SnapshotBp = pNewValue, ownBp, 1f).SetEase(Ease.Linear).SetAutoKill(false).OnUpdate(() =>
            {
                // At full level, or when the owned count already reaches the rarity's maximum
                // level, the bar shows the manager's progress and final numbers instead of the
                // rolling count.
                if (ProfileMgr.TankLevelProfile.IsLevelFull(tankId) || CurBpIsMaxLevel)
                {
                    BpProgress = MonoSingleton<TankInfoManager>.Inst.GetUpgradeBlueprintProgress(tankId);
                    BpNum = string.Format("{0}/{1}", ownBp, needBp);
                    return;
                }
                float progress = 0f;
                if (needBp != 0)
                {
                    progress = ((float)SnapshotBp) / ((float)needBp);
                }
                progress = Mathf.Clamp(progress, 0f, 1f);      // 进度条填充量
                BpProgress = progress;
                BpNum = string.Format("{0}/{1}", SnapshotBp, needBp);
                // Restarting only when Shake is not already playing stops every frame from
                // resetting the shake.
                if (ProfileMgr.TankProfile.IsOwned(tankId) && !ProfileMgr.TankLevelProfile.IsLevelFull(tankId) && !Shake.tween.IsPlaying())
                {
                    Shake.DORestart(false);
                }
            }).OnComplete(() =>
            {
                // Writes the final progress and count, and returns Shake to its start pose.
                BpProgress = MonoSingleton<TankInfoManager>.Inst.GetUpgradeBlueprintProgress(tankId);
                BpNum = string.Format("{0}/{1}", ownBp, needBp);
                Shake.DORewind();
            });
        }

        // An owned tank that cannot upgrade keeps the Tip text already cleared by RefreshContent
        // or BeforeAnimation.
        IsLevelFull = isLevelFull;
        if (isOwned)
        {
            if (!isLevelFull && canUpgrade)    // 满足升级条件
            {
                Tip = LanguageManager.GetValue("CanUpgrade");
                TipColor = new Color32(50, 220, 80, 255);
            }
        }
        else    // 图纸展示
        {
            TipColor = new Color32(153, 153, 153, 255);
            Tip = LanguageManager.GetValue("NotOwnTank");
        }
    }
    #endregion

    public override void OnCreate()
    {
    }

    /// <summary>
    /// Without "rewardContent" the old static list and index are kept, and the current item opens
    /// again; each optional key falls back to its default so values from an earlier show do not
    /// leak, and a wrongly typed value makes the cast throw.
    /// </summary>
    public override void OnBringIn()
    {
        goldInt = ProfileMgr.SnapshotProfile.Gold;              // 金币快照
        diamondInt = ProfileMgr.SnapshotProfile.Diamond;        // 钻石快照
        metalInt = ProfileMgr.SnapshotProfile.Metal;            // 金属快照
        if (Param.ContainsKey("rewardContent"))                 // 接收宝箱物品
        {
            allRewardItems = ((List<RewardContentItem>)Param["rewardContent"]);
            if (Param.ContainsKey("balance"))
            {
                displayBalance = (bool)Param["balance"];
            }
            else
            {
                displayBalance = true;
            }
            if (Param.ContainsKey("rnd"))
            {
                isRandomBp = (bool)Param["rnd"];
            }
            else
            {
                isRandomBp = false;
            }
            if (Param.ContainsKey("handle"))
            {
                lastHandle = (Action)Param["handle"];
            }
            else
            {
                lastHandle = null;
            }
            if(Param.ContainsKey("hideLeft"))
            {
                HideLeft = (bool)Param["hideLeft"];
            }
            else
            {
                HideLeft = false;
            }
            curDisplayItemIdx = 0;
        }
        coroutine = null;
        enumerator = null;
        OpenChest();
    }

    /// <summary>
    /// Removes the keys this page reads, so the next show takes a new list and options only if the
    /// caller supplies them again.
    /// </summary>
    public override void OnDismiss()
    {
        base.OnDismiss();
        if (Param.ContainsKey("rewardContent"))
        {
            Param.Remove("rewardContent");
        }
        if (Param.ContainsKey("balance"))
        {
            Param.Remove("balance");
        }
        if (Param.ContainsKey("rnd"))
        {
            Param.Remove("rnd");
        }
        if (Param.ContainsKey("handle"))
        {
            Param.Remove("handle");
        }
        if(Param.ContainsKey("hideLeft"))
        {
            Param.Remove("hideLeft");
        }
    }
    private Coroutine coroutine = null;

    /// <summary>
    /// Uses the negation of OpenChest's immediate case, so the "BPswitch" sound plays only when the
    /// rotation actually runs, after a 0.8 second delay.
    /// </summary>
    public void PlayAudioClip_Rotate()
    {
        if (isRandomBp || allRewardItems.Count != 1)
        {
            if (coroutine == null)
            {
                StartCoroutine(Audio("BPswitch", 0.8f));
            }
            else
            {
                StopCoroutine(coroutine);
                AudioHelper.PlayUIClip("BPswitch");
                coroutine = null;
            }
        }
    }

    /// <summary>
    /// Waits the delay through the Yielders cache, then plays the named UI clip.
    /// </summary>
    public IEnumerator Audio(string audioClipName, float delay)
    {
        yield return Yielders.GetWaitForSeconds(delay);
        AudioHelper.PlayUIClip(audioClipName);
    }

    /// <summary>
    /// Plays "BPout" at once, with no delay and no condition.
    /// </summary>
    public void PlayAudioClip_Move()
    {
        AudioHelper.PlayUIClip("BPout");
    }
}
