/*
 * Builds the data-bound view models of an events screen and keeps them current: one challenge
 * entry per 3v3 mode in ChallengeList and a single bounty entry in BountyList. Each entry is
 * filled from the act-mode record's status, the ticket config's "fai"/"suc" limits and the reward
 * tables. OnCreate must run first, because it loads actCfg and actProfile, which every other
 * method reads. OnBringIn calls Refresh, which rebuilds all three entries and starts a one-second
 * timer that keeps the bounty's remaining time current; a "UserProfileUpdate" message triggers the
 * same rebuild until OnDismiss stops the timers and unsubscribes. Win and fail counts stored under
 * "actWin_"/"actFail_" keys let PlayAnim animate only the gains made since the last stored values,
 * for the mode named by "lastPlayActMode2".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Main_EventsPage : AbstractPage
{
	/// <summary>
	/// Challenge entries. Slot 0 holds Classic3v3 and slot 1 any other mode, as chosen in
	/// GetChallengeItemData.
	/// </summary>
	private readonly UIBinding.Collection<ActModel> _privateChallengeList;

	/// <summary>
	/// Backing value for BountyOpen. It is set false when the bounty has no status, is outside its
	/// notice window, or its period check ends it.
	/// </summary>
	private UIBinding.BoolProperty _privateBountyOpenProperty;

	private UIBinding.BoolProperty _privateAdvanceNoticeBountyProperty;

	/// <summary>
	/// Countdown text shown while the bounty is in its advance-notice window.
	/// </summary>
	private readonly UIBinding.Property<string> _privateTimeToOpenBountyProperty;

	/// <summary>
	/// Holds a single bounty entry, which is always read and written at index 0.
	/// </summary>
	private readonly UIBinding.Collection<BountyModel> _privateBountyList;

	public ScrollRect scroll;

	/// <summary>
	/// Mode config loaded in OnCreate. It is null until then, so no refresh may run before
	/// OnCreate.
	/// </summary>
	private IActModeCfgData actCfg;

	private IActModeProfile actProfile;

	/// <summary>
	/// True only when OnCreate found no stored last-played mode; in that case the stored counts are
	/// seeded.
	/// </summary>
	private bool firstShow;

	/// <summary>
	/// Mode read from "lastPlayActMode2". Only the entry for this mode runs PlayAnim. Without the
	/// key it keeps the enum's default value.
	/// </summary>
	private ActMode _lastActMode;

	/// <summary>
	/// Threshold compared against the outDayLeft value from CalcActModePeriodStatus, in the same
	/// unit. Below it, the bounty shows a countdown instead of staying hidden.
	/// </summary>
	private static int BountyModeAdvanceNotice = 43200;

	public UIBinding.Collection<ActModel> ChallengeList
	{
		get
		{
			return _privateChallengeList;
		}
	}

	public bool BountyOpen
	{
		get
		{
			return _privateBountyOpenProperty.GetValue();
		}
		set
		{
			_privateBountyOpenProperty.SetValue(value);
		}
	}

	public bool AdvanceNoticeBounty
	{
		get
		{
			return _privateAdvanceNoticeBountyProperty.GetValue();
		}
		set
		{
			_privateAdvanceNoticeBountyProperty.SetValue(value);
		}
	}

	public string TimeToOpenBounty
	{
		get
		{
			return _privateTimeToOpenBountyProperty.GetValue();
		}
		set
		{
			_privateTimeToOpenBountyProperty.SetValue(value);
		}
	}

	public UIBinding.Collection<BountyModel> BountyList
	{
		get
		{
			return _privateBountyList;
		}
	}

	/// <summary>
	/// Creates every binding up front, so the properties never read a null binding, even before
	/// OnCreate.
	/// </summary>
	public Main_EventsPage()
	{
		_privateChallengeList = new UIBinding.Collection<ActModel>();
		_privateBountyOpenProperty = new UIBinding.BoolProperty();
		_privateAdvanceNoticeBountyProperty = new UIBinding.BoolProperty();
		_privateTimeToOpenBountyProperty = new UIBinding.Property<string>();
		_privateBountyList = new UIBinding.Collection<BountyModel>();
	}

	/// <summary>
	/// Fills the challenge entry for actMode from its record. Statuses AdvanceNotice, DeferCalc,
	/// GotDeferReward and None leave the collection untouched. StateId 1 shows the join price and
	/// the reward range from zero wins to MaxVictory wins. StateId 2 shows the current reward plus
	/// the next-win increment, or a pending stage reward. StateId 3 shows the final reward and
	/// chest.
	/// </summary>
	private void GetChallengeItemData(ActMode actMode, UIBinding.Collection<ActModel> collection)
	{
        ActModeRecord actModeRecord = actProfile.GetActModeRecord(actMode);
        ActModeStatus status = actModeRecord.GetStatus();
        if (status == ActModeStatus.AdvanceNotice || status == ActModeStatus.DeferCalc || status == ActModeStatus.GotDeferReward || status == ActModeStatus.None)
        {
            return;
        }
        ActModeTicketItem actModeTicketItem = actCfg.GetActModeTicketItem(actMode);
        Dictionary<string, object> oriParam = actModeTicketItem.oriParam;
        // Classic3v3 goes to slot 0; Final3v3, the only other mode Refresh passes in, goes to slot
        // 1.
        int index = ((actMode != ActMode.Classic3v3) ? 1 : 0);
        ActModel item = UIBinding.UIBindingHelper.GetItem<ActModel>(index, collection);
        item.actMode = actMode;
        item.record = actModeRecord;
        DateTime clientTrustyNowTime = MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime;
        // Only outDayForward is used here; the second output is discarded.
        actCfg.CalcActModePeriodStatus(clientTrustyNowTime, actMode, out var outDayForward, out var _);
        // StateId 0 is provisional: each of the three status branches below replaces it.
        if (outDayForward <= 0)
        {
            item.StateId = 0;
        }
        item.Title = LocalizeUtils.GetActName(actMode);
        if (actMode == ActMode.Classic3v3)
        {
            item.TitleIcon = "Events_Title_Inner_Green";
        }
        else
        {
            item.TitleIcon = "Events_Title_Inner_Bule";
        }
        // int.Parse throws if "fai" or "suc" is missing or not a whole number, which aborts the
        // rest of the refresh.
        item.MaxFail = int.Parse(oriParam["fai"].ToString());
        item.MaxVictory = int.Parse(oriParam["suc"].ToString());
        item.CurFail = actModeRecord.failCnt;
        item.CurVictory = actModeRecord.successCnt;
        item.WinMore = false;
        item.FailAnim = 0;
        // Float division gives the bar fill; for example, 3 wins of 12 give 0.25 and the label
        // "3/12". A "suc" of zero gives a non-finite value rather than an exception.
        item.Progress = (float)item.CurVictory / (float)item.MaxVictory;
        item.ProgressLabel = $"{item.CurVictory}/{item.MaxVictory}";
        // For a completed run, the reward looked up at the achieved win count is shown. "JB"
        // amounts go to the gold field and "LT" amounts to the Bp field; other item kinds are
        // ignored.
        if (status == ActModeStatus.GotCompleteReward)
        {
            item.StateId = 3;
            item.HasRwd = true;
            List<RewardContentItem> list = actCfg.GetReward(actMode, actModeRecord.successCnt);
            foreach (RewardContentItem item2 in list)
            {
                if (item2.k1 == "JB")
                {
                    item.MinGold = $"{item2.amount}";
                }
                else if (item2.k1 == "LT")
                {
                    item.MinBp = $"{item2.amount}";
                }
            }
            item.ChestIcon = UIDataUtils.GetBattleChestSpriteName(actModeRecord.boxId);
        }
        else if (status == ActModeStatus.WaitParticipate)
        {
            item.StateId = 1;
            item.HasRwd = false;
            Cost joinPrice = actModeRecord.GetJoinPrice();
            item.price = joinPrice;
            item.MoneyEnough = ProfileMgr.PlayerWallet.IsMoneyEnough(joinPrice);
            item.CostIcon = UIDataUtils.GetCurrencySprite(joinPrice.CostType);
            item.CostValue = joinPrice.Value;
            // IsFree is true when the join price equals Cost.Free.
            item.IsFree = Cost.IsEqual(joinPrice, Cost.Free);
            List<RewardContentItem> list2 = actCfg.GetReward(actMode, 0);
            foreach (RewardContentItem item3 in list2)
            {
                if (item3.k1 == "JB")
                {
                    item.MinGold = $"{item3.amount}";
                }
                else if (item3.k1 == "LT")
                {
                    item.MinBp = $"{item3.amount}";
                }
            }
            List<RewardContentItem> list3 = actCfg.GetReward(actMode, item.MaxVictory);
            foreach (RewardContentItem item4 in list3)
            {
                if (item4.k1 == "JB")
                {
                    item.MaxGold = $"{item4.amount}";
                }
                else if (item4.k1 == "LT")
                {
                    item.MaxBp = $"{item4.amount}";
                }
            }
        }
        else if (status == ActModeStatus.Participating)
        {
            item.StateId = 2;
            bool flag = false;
            List<int> rewardStageList = CfgDataCollection.GetActModeCfgData(true).GetRewardStageList(actMode);
            foreach (int item5 in rewardStageList)
            {
                bool flag2 = actModeRecord.HasStageReward(item5);
                if (flag2)
                {
                    flag = true;
                    break;
                }
            }
            item.HasRwd = flag;
            if (flag)
            {
                // The icon and amount come from the stage reward defined at CurVictory.
                RewardContentItem stageRewardDetail = actCfg.GetStageRewardDetail(actMode, item.CurVictory);
                item.ChestIcon = GetStageRwdIcon(stageRewardDetail);
                item.MinGold = $"x{stageRewardDetail.amount}";
            }
            else
            {
                // With no pending stage reward, Min fields show the reward for the current win
                // count and Max fields the gain from one more win; for example, 100 gold now and
                // 150 at the next win show "100" and "+50".
                List<RewardContentItem> list4 = actCfg.GetReward(actMode, item.CurVictory);
                int num = 0;
                int num2 = 0;
                foreach (RewardContentItem item6 in list4)
                {
                    if (item6.k1 == "JB")
                    {
                        item.MinGold = $"{item6.amount}";
                        // Kept so the next-win difference can be computed. It stays 0 if the list
                        // has no "JB" item, which makes the difference the full next amount.
                        num = item6.amount;
                    }
                    else if (item6.k1 == "LT")
                    {
                        item.MinBp = $"{item6.amount}";
                        num2 = item6.amount;
                    }
                }
                List<RewardContentItem> list5 = actCfg.GetReward(actMode, item.CurVictory + 1);
                foreach (RewardContentItem item7 in list5)
                {
                    if (item7.k1 == "JB")
                    {
                        item.MaxGold = $"+{item7.amount - num}";
                    }
                    else if (item7.k1 == "LT")
                    {
                        item.MaxBp = $"+{item7.amount - num2}";
                    }
                }
                item.ChestIcon = UIDataUtils.GetBattleChestSpriteName(actModeRecord.boxId);
            }
        }
        // Only the mode played last gets the win/fail gain animation.
        if (_lastActMode == item.actMode)
        {
            // PlayAnim receives the counts and state this call just computed.
            StartCoroutine(PlayAnim(item.CurVictory, item.CurFail, item.StateId, item.HasRwd));
        }
    }

	/// <summary>
	/// Picks the sprite for a stage reward. For "LT", the part of k2 after the first '-' names a
	/// blueprint icon (a k2 of "a-b" uses "b"); any other k1 is treated as a currency. Returns an
	/// empty string for null content, or for an "LT" whose k2 is empty or has no '-'.
	/// </summary>
	private string GetStageRwdIcon(RewardContentItem content)
	{
        if (content != null)
        {
            switch (content.k1)
            {
                case "LT":
                    if (!string.IsNullOrEmpty(content.k2))
                    {
                        string[] array = content.k2.Split('-');
                        if (array.Length > 1)
                        {
                            return UIDataUtils.GetRectBlueprintIcon(array[1]);
                        }
                    }
                    return string.Empty;
                default:
                    return UIDataUtils.GetCurrencySprite(content.k1, 0);
            }
        }
        return string.Empty;
    }

	/// <summary>
	/// Press-and-release handler for a stage marker on the bounty bar. The marker's sibling index
	/// must match its index in StageRwdList, as built by GetBountyItemData.
	/// </summary>
	public void OnTapStageIcon(Transform stageTrans, bool isDown)
	{
        if (!(stageTrans != null))
        {
            return;
        }
        int siblingIndex = stageTrans.GetSiblingIndex();
        BountyModel item = BountyList.GetItem(0);
        StageRwdModel item2 = item.StageRwdList.GetItem(siblingIndex);
        // Stages at or below the current win count are ignored on both press and release.
        if (item2.stage <= item.CurVictory)
        {
            return;
        }
        RewardContentItem stageRewardDetail = actCfg.GetStageRewardDetail(ActMode.Bounty, item2.stage);
        if (stageRewardDetail != null)
        {
            // A press shows the tapped stage's tip. A release hides it and, during an active run
            // with a pending reward, puts back the current stage's icon, amount and tip.
            if (isDown)
            {
                item.ShowStage = true;
                item.StageTip = LanguageManager.GetValue("StageTip", item2.stage);
                item.StageNum = $"x{stageRewardDetail.amount}";
                item.StageIcon = item2.Icon;
                return;
            }
            item.ShowStage = false;
            if (item.StateId == 2 && item.HasRwd)
            {
                RewardContentItem stageRewardDetail2 = actCfg.GetStageRewardDetail(ActMode.Bounty, item.CurVictory);
                item.StageIcon = GetStageRwdIcon(stageRewardDetail2);
                item.StageNum = $"x{stageRewardDetail2.amount}";
                item.StageTip = LanguageManager.GetValue("StageTip", item.CurVictory);
            }
        }
    }

	/// <summary>
	/// Runs every second while the bounty status is AdvanceNotice; GetBountyItemData starts it.
	/// </summary>
	private void RefeshBountyModeAdvanceNotice()
	{
		DateTime clientTrustyNowTime = MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime;
		actCfg.CalcActModePeriodStatus(clientTrustyNowTime, ActMode.Bounty, out var outDayForward, out var outDayLeft);
		// When outDayForward is not positive, the "Time2Begin" countdown is shown only while
		// outDayLeft is under BountyModeAdvanceNotice; otherwise the bounty is hidden.
		if (outDayForward <= 0)
		{
            if (outDayLeft < (double)BountyModeAdvanceNotice)
            {
                BountyOpen = true;
                TimeToOpenBounty = LanguageManager.GetValue("Time2Begin") + MonoSingleton<LanguageManager>.Inst.GetLanguageSpace() + TimeFormatter.FormatTime(outDayLeft, TimeFormatter.TimeUnitType.t1);
                AdvanceNoticeBounty = true;
            }
            else
            {
                BountyOpen = false;
                AdvanceNoticeBounty = false;
            }
        }
		else
		{
            AdvanceNoticeBounty = false;
            Invoke("Refresh", 1f);
        }
	}

	/// <summary>
	/// Fills the bounty entry in BountyList slot 0, plus its stage markers, from the bounty record.
	/// StateId 1 is WaitParticipate, 2 is Participating, 3 is GotCompleteReward and 4 is
	/// GotDeferReward.
	/// </summary>
	private void GetBountyItemData()
	{
        ActModeRecord actModeRecord = actProfile.GetActModeRecord(ActMode.Bounty);
        ActModeStatus status = actModeRecord.GetStatus();
        // Cancelling first keeps at most one notice timer running, whichever path this call takes.
        CancelInvoke("RefeshBountyModeAdvanceNotice");
        if (status == ActModeStatus.AdvanceNotice)
        {
            InvokeRepeating("RefeshBountyModeAdvanceNotice", 0f, 1f);
            return;
        }
        if (status == ActModeStatus.None)
        {
            BountyOpen = false;
            return;
        }
        BountyOpen = true;
        BountyModel item = UIBinding.UIBindingHelper.GetItem<BountyModel>(0, BountyList);
        // DeferCalc marks the bounty open but leaves the entry's fields as the last build set
        // them.
        if (status == ActModeStatus.DeferCalc)
        {
            return;
        }
        DateTime clientTrustyNowTime = MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime;
        actCfg.CalcActModePeriodStatus(clientTrustyNowTime, ActMode.Bounty, out var outDayForward, out var outDayLeft);
        item.ShowStage = false;
        item.LeftTime = LanguageManager.GetValue("LeftIn") + MonoSingleton<LanguageManager>.Inst.GetLanguageSpace() + TimeFormatter.FormatTime(outDayLeft, TimeFormatter.TimeUnitType.t1);
        ActModeTicketItem actModeTicketItem = actCfg.GetActModeTicketItem(ActMode.Bounty);
        Dictionary<string, object> oriParam = actModeTicketItem.oriParam;
        item.record = actModeRecord;
        item.MaxFail = int.Parse(oriParam["fai"].ToString());
        item.MaxVictory = int.Parse(oriParam["suc"].ToString());
        item.CurFail = actModeRecord.failCnt;
        item.CurVictory = actModeRecord.successCnt;
        item.WinMore = false;
        item.FailAnim = 0;
        item.Progress = (float)item.CurVictory / (float)item.MaxVictory;
        item.ProgressLabel = $"{item.CurVictory}/{item.MaxVictory}";
        // Each configured stage gets a marker at the same index in StageRwdList. PosRate places it
        // along the bar; for example, stage 3 of 12 wins sits at 0.25. A stage without reward
        // details keeps its marker's previous values.
        List<int> rewardStageList = actCfg.GetRewardStageList(ActMode.Bounty);
        for (int i = 0; i < rewardStageList.Count; i++)
        {
            int num = rewardStageList[i];
            StageRwdModel item2 = UIBinding.UIBindingHelper.GetItem<StageRwdModel>(i, item.StageRwdList);
            RewardContentItem stageRewardDetail = actCfg.GetStageRewardDetail(ActMode.Bounty, num);
            if (stageRewardDetail != null)
            {
                item2.stage = num;
                item2.Icon = GetStageRwdIcon(stageRewardDetail);
                // Lit only when the current win count sits exactly on this stage and the record
                // reports a stage reward there.
                item2.Light = num == item.CurVictory && actModeRecord.HasStageReward(num);
                item2.PosRate = (float)num / (float)item.MaxVictory;
                item2.Received = actModeRecord.IsStageRewardReceived(num);
            }
        }
        if (status == ActModeStatus.GotCompleteReward || status == ActModeStatus.GotDeferReward)
        {
            item.StateId = ((status == ActModeStatus.GotCompleteReward) ? 3 : 4);
            item.HasRwd = true;
            List<RewardContentItem> list = actCfg.GetReward(ActMode.Bounty, actModeRecord.successCnt);
            foreach (RewardContentItem item4 in list)
            {
                if (item4.k1 == "JB")
                {
                    item.MinGold = $"{item4.amount}";
                }
                else if (item4.k1 == "LT")
                {
                    item.MinBp = $"{item4.amount}";
                }
            }
            item.ChestIcon = UIDataUtils.GetBattleChestSpriteName(actModeRecord.boxId);
        }
        else if (status == ActModeStatus.WaitParticipate)
        {
            item.StateId = 1;
            item.HasRwd = false;
            Cost joinPrice = actModeRecord.GetJoinPrice();
            item.price = joinPrice;
            item.MoneyEnough = ProfileMgr.PlayerWallet.IsMoneyEnough(joinPrice);
            item.CostIcon = UIDataUtils.GetCurrencySprite(joinPrice.CostType);
            item.CostValue = joinPrice.Value;
            item.IsFree = Cost.IsEqual(joinPrice, Cost.Free);
            // The "OnceFree" label is used for a free entry and "JoinChallenge" otherwise.
            item.JoinTip = ((!item.IsFree) ? LanguageManager.GetValue("JoinChallenge") : LanguageManager.GetValue("OnceFree"));
            List<RewardContentItem> list2 = actCfg.GetReward(ActMode.Bounty, 0);
            foreach (RewardContentItem item5 in list2)
            {
                if (item5.k1 == "JB")
                {
                    item.MinGold = $"{item5.amount}";
                }
                else if (item5.k1 == "LT")
                {
                    item.MinBp = $"{item5.amount}";
                }
            }
            List<RewardContentItem> list3 = actCfg.GetReward(ActMode.Bounty, item.MaxVictory);
            foreach (RewardContentItem item6 in list3)
            {
                if (item6.k1 == "JB")
                {
                    item.MaxGold = $"{item6.amount}";
                }
                else if (item6.k1 == "LT")
                {
                    item.MaxBp = $"{item6.amount}";
                }
            }
        }
        else if (status == ActModeStatus.Participating)
        {
            item.StateId = 2;
            // Unlike the challenge entries, only the stage at the current win count is checked for
            // a pending reward.
            item.HasRwd = actModeRecord.HasStageReward(item.CurVictory);
            if (item.HasRwd)
            {
                RewardContentItem stageRewardDetail2 = actCfg.GetStageRewardDetail(ActMode.Bounty, item.CurVictory);
                // The pending stage reward is shown through the stage tip fields, which
                // OnTapStageIcon restores after a release.
                item.StageIcon = GetStageRwdIcon(stageRewardDetail2);
                item.StageNum = $"x{stageRewardDetail2.amount}";
                item.StageTip = LanguageManager.GetValue("StageTip", item.CurVictory);
            }
            else
            {
                List<RewardContentItem> list4 = actCfg.GetReward(ActMode.Bounty, item.CurVictory);
                int num2 = 0;
                int num3 = 0;
                foreach (RewardContentItem item7 in list4)
                {
                    if (item7.k1 == "JB")
                    {
                        item.MinGold = $"{item7.amount}";
                        num2 = item7.amount;
                    }
                    else if (item7.k1 == "LT")
                    {
                        item.MinBp = $"{item7.amount}";
                        num3 = item7.amount;
                    }
                }
                List<RewardContentItem> list5 = actCfg.GetReward(ActMode.Bounty, item.CurVictory + 1);
                foreach (RewardContentItem item8 in list5)
                {
                    if (item8.k1 == "JB")
                    {
                        item.MaxGold = $"+{item8.amount - num2}";
                    }
                    else if (item8.k1 == "LT")
                    {
                        item.MaxBp = $"+{item8.amount - num3}";
                    }
                }
            }
        }
        // Same last-played check as the challenge entries.
        if (_lastActMode == ActMode.Bounty)
        {
            StartCoroutine(PlayAnim(item.CurVictory, item.CurFail, item.StateId, item.HasRwd));
        }
    }

	/// <summary>
	/// Timer body that Refresh starts at one-second intervals. It does nothing unless BountyOpen is
	/// true, and it stops itself when the period check closes the bounty or the status leaves the
	/// active states.
	/// </summary>
	private void RefreshBountyLeftTime()
	{
		if (BountyOpen)
		{
            ActModeRecord actModeRecord = actProfile.GetActModeRecord(ActMode.Bounty);
            ActModeStatus status = actModeRecord.GetStatus();
            // For these statuses only the left-time text is updated. Once outDayForward drops to
            // zero or below, the bounty is hidden and the timer stops.
            if (status == ActModeStatus.GotCompleteReward || status == ActModeStatus.Participating || status == ActModeStatus.WaitParticipate)
            {
                BountyModel item = BountyList.GetItem(0);
                if (item == null)
                {
                    return;
                }
                DateTime clientTrustyNowTime = MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime;
                actCfg.CalcActModePeriodStatus(clientTrustyNowTime, ActMode.Bounty, out var outDayForward, out var outDayLeft);
                item.LeftTime = LanguageManager.GetValue("LeftIn") + MonoSingleton<LanguageManager>.Inst.GetLanguageSpace() + TimeFormatter.FormatTime(outDayLeft, TimeFormatter.TimeUnitType.t1);
                if (outDayForward <= 0)
                {
                    BountyOpen = false;
                    CancelInvoke("RefreshBountyLeftTime");
                }
            }
            else if (status == ActModeStatus.DeferCalc || status == ActModeStatus.GotDeferReward)
            {
                Refresh();
                CancelInvoke("RefreshBountyLeftTime");
                ProfileMgr.ActModeProfile.CheckActMode();
            }
            else if (status == ActModeStatus.None)
            {
                BountyOpen = false;
                CancelInvoke("RefreshBountyLeftTime");
            }
        }
	}

	/// <summary>
	/// Animates gains since the counts stored under "actWin_"/"actFail_" for _lastActMode, then
	/// stores the new counts so the same gain is not shown twice. Only StateId 2 and above animate,
	/// after a one-second delay.
	/// </summary>
	private IEnumerator PlayAnim(int curWin, int curFail, int stateId, bool hasRwd)
	{
        if (stateId >= 2)
        {
            yield return Yielders.GetWaitForSeconds(1f);
            string str2 = "actWin_" + _lastActMode.ToString();
            string str = "actFail_" + _lastActMode.ToString();
            int int_record_actWin = SGData.GetInt(str2, 0, SGData.DataScope.Game);
            // On a win gain, the gold and Bp figures are tweened over two seconds from the
            // previous win count's reward to the current one, but only for StateId 2. The
            // "WinMore" tweens restart in either case.
            if (int_record_actWin < curWin)
            {
                List<RewardContentItem> curlist = actCfg.GetReward(_lastActMode, curWin);
                // Mathf.Max keeps the lookup at zero or above.
                List<RewardContentItem> list = actCfg.GetReward(_lastActMode, Mathf.Max(0, curWin - 1));
                int foreGold = 0;
                int foreBp = 0;
                int curGold = 0;
                int curBp = 0;
                foreach (RewardContentItem item in list)
                {
                    if (item.k1 == "JB")
                    {
                        foreGold = item.amount;
                    }
                    else if (item.k1 == "LT")
                    {
                        foreBp = item.amount;
                    }
                }
                foreach (RewardContentItem item2 in curlist)
                {
                    if (item2.k1 == "JB")
                    {
                        curGold = item2.amount;
                    }
                    else if (item2.k1 == "LT")
                    {
                        curBp = item2.amount;
                    }
                }
                if (_lastActMode == ActMode.Bounty)
                {
                    BountyModel model = BountyList.GetItem(0);
                    model.WinMore = true;
                    if (stateId == 2)
                    {
                        DOTween.To(() => foreGold, delegate (int x)
                        {
                            model.MinGold = $"{x}";
                        }, curGold, 2f);
                        DOTween.To(() => foreBp, delegate (int x)
                        {
                            model.MinBp = $"{x}";
                        }, curBp, 2f);
                    }
                    DOTween.Rewind("WinMore");
                    DOTween.Restart("WinMore");
                }
                else
                {
                    // Finds the challenge entry by its mode rather than by its slot.
                    for (int j = 0; j < ChallengeList.Count; j++)
                    {
                        ActModel model2 = ChallengeList.GetItem(j);
                        if (model2.actMode == _lastActMode)
                        {
                            model2.WinMore = true;
                            if (stateId == 2)
                            {
                                DOTween.To(() => foreGold, delegate (int x)
                                {
                                    model2.MinGold = $"{x}";
                                }, curGold, 2f);
                                DOTween.To(() => foreBp, delegate (int x)
                                {
                                    model2.MinBp = $"{x}";
                                }, curBp, 2f);
                            }
                            DOTween.Rewind("WinMore");
                            DOTween.Restart("WinMore");
                        }
                    }
                }
                SGData.Put(str2, curWin, SGData.DataScope.Game);
            }
            // A count of zero resets the stored value, so a run starting again from zero animates
            // from its first win. A drop to a nonzero count leaves the stored value unchanged.
            if (curWin == 0)
            {
                SGData.Put(str2, 0, SGData.DataScope.Game);
            }
            int int_record_actFail = SGData.GetInt(str, 0, SGData.DataScope.Game);
            // A fail gain sets FailAnim to the new fail count on the matching entry.
            if (int_record_actFail < curFail)
            {
                if (_lastActMode == ActMode.Bounty)
                {
                    BountyList.GetItem(0).FailAnim = curFail;
                }
                else
                {
                    for (int i = 0; i < ChallengeList.Count; i++)
                    {
                        ActModel item3 = ChallengeList.GetItem(i);
                        if (item3.actMode == _lastActMode)
                        {
                            item3.FailAnim = curFail;
                        }
                    }
                }
                SGData.Put(str, curFail, SGData.DataScope.Game);
            }
            if (curFail == 0)
            {
                SGData.Put(str, 0, SGData.DataScope.Game);
            }
        }
    }

	/// <summary>
	/// Seeds the stored counts with the record's current counts, so PlayAnim finds no gain for
	/// progress made before this point.
	/// </summary>
	private void RecordActDataOnGameLoad()
	{
        RecordActData(ActMode.Bounty);
        RecordActData(ActMode.Classic3v3);
        RecordActData(ActMode.Final3v3);
    }

	/// <summary>
	/// Modes with no record are skipped. The keys match the ones PlayAnim reads.
	/// </summary>
	private void RecordActData(ActMode actMode)
	{
        ActModeRecord actModeRecord = actProfile.GetActModeRecord(actMode);
        if (actModeRecord != null)
        {
            string key = "actWin_" + actMode;
            string key2 = "actFail_" + actMode;
            SGData.Put(key, actModeRecord.successCnt, SGData.DataScope.Game);
            SGData.Put(key2, actModeRecord.failCnt, SGData.DataScope.Game);
        }
    }

	/// <summary>
	/// Rebuilds Classic3v3 and Final3v3 first, then the bounty, and re-arms the left-time timer on
	/// each call.
	/// </summary>
	private void Refresh()
	{
        GetChallengeItemData(ActMode.Classic3v3, ChallengeList);
        GetChallengeItemData(ActMode.Final3v3, ChallengeList);
        GetBountyItemData();
        InvokeRepeating("RefreshBountyLeftTime", 1f, 1f);
    }

	/// <summary>
	/// Loads the config and profile, then restores the last played mode. When either 3v3 mode is
	/// stored, the scroll view moves to the bottom.
	/// </summary>
	public override void OnCreate()
	{
        firstShow = true;
        actCfg = CfgDataCollection.GetActModeCfgData(true);
        actProfile = ProfileMgr.ActModeProfile;
        if (SGData.HasKey("lastPlayActMode2", SGData.DataScope.Game))
        {
            firstShow = false;
            _lastActMode = (ActMode)SGData.Get("lastPlayActMode2", SGData.DataScope.Game);
            if ((_lastActMode == ActMode.Classic3v3 || _lastActMode == ActMode.Final3v3) && scroll != null)
            {
                scroll.verticalNormalizedPosition = 0f;
            }
        }
        // Without a stored mode, the baseline counts are recorded.
        if (firstShow)
        {
            RecordActDataOnGameLoad();
        }
    }

	/// <summary>
	/// The profile check runs before the first rebuild. The "UserProfileUpdate" listener added here
	/// is removed in OnDismiss.
	/// </summary>
	public override void OnBringIn()
	{
        ProfileMgr.ActModeProfile.CheckActMode();
        Refresh();
        Messenger.AddListener("UserProfileUpdate", Refresh);
    }

	public override void OnDismiss()
	{
        // Stops the left-time timer, the notice timer and any pending Refresh before the listener
        // is removed.
        CancelInvoke();
        firstShow = false;
        Messenger.RemoveListener("UserProfileUpdate", Refresh);
        base.OnDismiss();
    }

	/// <summary>
	/// param[0] must be a boxed int: 1 opens the info popup for Classic3v3 and 2 for Bounty. Other
	/// values, and null or empty arrays, do nothing.
	/// </summary>
	public void OnTapInfo(object[] param)
	{
        if (param != null && param.Length > 0)
        {
            int num = (int)param[0];
            if (num == 1)
            {
                PageMgr.ShowPopPage("PopPage_EventsInfo", PageParam.Hash("actMode", ActMode.Classic3v3));
            }
            else if (num == 2)
            {
                PageMgr.ShowPopPage("PopPage_EventsInfo", PageParam.Hash("actMode", ActMode.Bounty));
            }
        }
    }
}
