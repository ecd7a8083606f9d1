/*
 * Runs a popup page with a score-chest progress bar, a daily-gift panel and three mission panels,
 * exposing its state through UIBinding properties that the view binds to. Every member first
 * checks its own static XLua DelegateBridge and, when one is assigned, runs that instead of the C#
 * body. OnCreate builds the four models and caches the two profiles. OnBringIn calls RefreshData,
 * starts a one-second RefreshPerSec timer and subscribes RefreshData to two Messenger events, and
 * OnDismiss undoes all three. Panels grow or shrink through CollapsePanel, while receiveDelay,
 * giftDelay and firstShow set how long each refresh step waits.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UIBinding;
using XLua;

/// <summary>
/// Page lifecycle (OnCreate, OnBringIn, OnDismiss, Hide) and StartCoroutine/InvokeRepeating come
/// from AbstractPage. The public Transform fields gift, collect, fight and special are the panel
/// roots that CollapsePanel resizes.
/// </summary>
public class PopPage_MissionLog : AbstractPage
{
	/// <summary>
	/// Like every bound property here, both accessors forward through their DelegateBridge when it
	/// is set; otherwise they read or write the backing UIBinding property, so bound views see the
	/// change. It is assigned curScore when the chest progress tween finishes.
	/// </summary>
	public int TotalScore
	{
		get
		{
			DelegateBridge hotfix = __Hotfix0_get_TotalScore;
			if (hotfix != null)
			{
				return hotfix.__Gen_Delegate_Imp69(this);
			}
			return this._privateTotalScoreProperty.GetValue();
		}
		set
		{
			DelegateBridge hotfix = __Hotfix0_set_TotalScore;
			if (hotfix != null)
			{
				hotfix.__Gen_Delegate_Imp74(this, value);
			}
			else
			{
				this._privateTotalScoreProperty.SetValue(value);
			}
		}
	}

	public string GoldNum
	{
		get
		{
			DelegateBridge hotfix = __Hotfix0_get_GoldNum;
			if (hotfix != null)
			{
				return hotfix.__Gen_Delegate_Imp36(this);
			}
			return this._privateGoldNumProperty.GetValue();
		}
		set
		{
			DelegateBridge hotfix = __Hotfix0_set_GoldNum;
			if (hotfix != null)
			{
				hotfix.__Gen_Delegate_Imp17(this, value);
			}
			else
			{
				this._privateGoldNumProperty.SetValue(value);
			}
		}
	}

	public int ChestBp
	{
		get
		{
			DelegateBridge hotfix = __Hotfix0_get_ChestBp;
			if (hotfix != null)
			{
				return hotfix.__Gen_Delegate_Imp69(this);
			}
			return this._privateChestBpProperty.GetValue();
		}
		set
		{
			DelegateBridge hotfix = __Hotfix0_set_ChestBp;
			if (hotfix != null)
			{
				hotfix.__Gen_Delegate_Imp74(this, value);
			}
			else
			{
				this._privateChestBpProperty.SetValue(value);
			}
		}
	}

	public int ChestBpF
	{
		get
		{
			DelegateBridge hotfix = __Hotfix0_get_ChestBpF;
			if (hotfix != null)
			{
				return hotfix.__Gen_Delegate_Imp69(this);
			}
			return this._privateChestBpFProperty.GetValue();
		}
		set
		{
			DelegateBridge hotfix = __Hotfix0_set_ChestBpF;
			if (hotfix != null)
			{
				hotfix.__Gen_Delegate_Imp74(this, value);
			}
			else
			{
				this._privateChestBpFProperty.SetValue(value);
			}
		}
	}

	public string ChestBpFName
	{
		get
		{
			DelegateBridge hotfix = __Hotfix0_get_ChestBpFName;
			if (hotfix != null)
			{
				return hotfix.__Gen_Delegate_Imp36(this);
			}
			return this._privateChestBpFNameProperty.GetValue();
		}
		set
		{
			DelegateBridge hotfix = __Hotfix0_set_ChestBpFName;
			if (hotfix != null)
			{
				hotfix.__Gen_Delegate_Imp17(this, value);
			}
			else
			{
				this._privateChestBpFNameProperty.SetValue(value);
			}
		}
	}

	public string ChestBpFIcon
	{
		get
		{
			DelegateBridge hotfix = __Hotfix0_get_ChestBpFIcon;
			if (hotfix != null)
			{
				return hotfix.__Gen_Delegate_Imp36(this);
			}
			return this._privateChestBpFIconProperty.GetValue();
		}
		set
		{
			DelegateBridge hotfix = __Hotfix0_set_ChestBpFIcon;
			if (hotfix != null)
			{
				hotfix.__Gen_Delegate_Imp17(this, value);
			}
			else
			{
				this._privateChestBpFIconProperty.SetValue(value);
			}
		}
	}

	public int ChestBpS
	{
		get
		{
			DelegateBridge hotfix = __Hotfix0_get_ChestBpS;
			if (hotfix != null)
			{
				return hotfix.__Gen_Delegate_Imp69(this);
			}
			return this._privateChestBpSProperty.GetValue();
		}
		set
		{
			DelegateBridge hotfix = __Hotfix0_set_ChestBpS;
			if (hotfix != null)
			{
				hotfix.__Gen_Delegate_Imp74(this, value);
			}
			else
			{
				this._privateChestBpSProperty.SetValue(value);
			}
		}
	}

	public string ChestBpSName
	{
		get
		{
			DelegateBridge hotfix = __Hotfix0_get_ChestBpSName;
			if (hotfix != null)
			{
				return hotfix.__Gen_Delegate_Imp36(this);
			}
			return this._privateChestBpSNameProperty.GetValue();
		}
		set
		{
			DelegateBridge hotfix = __Hotfix0_set_ChestBpSName;
			if (hotfix != null)
			{
				hotfix.__Gen_Delegate_Imp17(this, value);
			}
			else
			{
				this._privateChestBpSNameProperty.SetValue(value);
			}
		}
	}

	public string ChestBpSIcon
	{
		get
		{
			DelegateBridge hotfix = __Hotfix0_get_ChestBpSIcon;
			if (hotfix != null)
			{
				return hotfix.__Gen_Delegate_Imp36(this);
			}
			return this._privateChestBpSIconProperty.GetValue();
		}
		set
		{
			DelegateBridge hotfix = __Hotfix0_set_ChestBpSIcon;
			if (hotfix != null)
			{
				hotfix.__Gen_Delegate_Imp17(this, value);
			}
			else
			{
				this._privateChestBpSIconProperty.SetValue(value);
			}
		}
	}

	/// <summary>
	/// Copied from the cached scoreChest profile in GetChestData for display. OnTapChestReceive
	/// checks the live profile itself rather than this value.
	/// </summary>
	public bool CanReceive
	{
		get
		{
			DelegateBridge hotfix = __Hotfix0_get_CanReceive;
			if (hotfix != null)
			{
				return hotfix.__Gen_Delegate_Imp22(this);
			}
			return this._privateCanReceiveProperty.GetValue();
		}
		set
		{
			DelegateBridge hotfix = __Hotfix0_set_CanReceive;
			if (hotfix != null)
			{
				hotfix.__Gen_Delegate_Imp73(this, value);
			}
			else
			{
				this._privateCanReceiveProperty.SetValue(value);
			}
		}
	}

	public string ChestName
	{
		get
		{
			DelegateBridge hotfix = __Hotfix0_get_ChestName;
			if (hotfix != null)
			{
				return hotfix.__Gen_Delegate_Imp36(this);
			}
			return this._privateChestNameProperty.GetValue();
		}
		set
		{
			DelegateBridge hotfix = __Hotfix0_set_ChestName;
			if (hotfix != null)
			{
				hotfix.__Gen_Delegate_Imp17(this, value);
			}
			else
			{
				this._privateChestNameProperty.SetValue(value);
			}
		}
	}

	/// <summary>
	/// Ratio of curScore to the chest's target score, rewritten on every step of the chest tween.
	/// For example, curScore 30 with target 120 gives 0.25.
	/// </summary>
	public float ChestProgress
	{
		get
		{
			DelegateBridge hotfix = __Hotfix0_get_ChestProgress;
			if (hotfix != null)
			{
				return hotfix.__Gen_Delegate_Imp75(this);
			}
			return this._privateChestProgressProperty.GetValue();
		}
		set
		{
			DelegateBridge hotfix = __Hotfix0_set_ChestProgress;
			if (hotfix != null)
			{
				hotfix.__Gen_Delegate_Imp76(this, value);
			}
			else
			{
				this._privateChestProgressProperty.SetValue(value);
			}
		}
	}

	/// <summary>
	/// Text of the form "current/target", with current clamped to the target, so 150 against 100
	/// shows "100/100".
	/// </summary>
	public string ProgressLabel
	{
		get
		{
			DelegateBridge hotfix = __Hotfix0_get_ProgressLabel;
			if (hotfix != null)
			{
				return hotfix.__Gen_Delegate_Imp36(this);
			}
			return this._privateProgressLabelProperty.GetValue();
		}
		set
		{
			DelegateBridge hotfix = __Hotfix0_set_ProgressLabel;
			if (hotfix != null)
			{
				hotfix.__Gen_Delegate_Imp17(this, value);
			}
			else
			{
				this._privateProgressLabelProperty.SetValue(value);
			}
		}
	}

	public string ChestIcon
	{
		get
		{
			DelegateBridge hotfix = __Hotfix0_get_ChestIcon;
			if (hotfix != null)
			{
				return hotfix.__Gen_Delegate_Imp36(this);
			}
			return this._privateChestIconProperty.GetValue();
		}
		set
		{
			DelegateBridge hotfix = __Hotfix0_set_ChestIcon;
			if (hotfix != null)
			{
				hotfix.__Gen_Delegate_Imp17(this, value);
			}
			else
			{
				this._privateChestIconProperty.SetValue(value);
			}
		}
	}

	/// <summary>
	/// Backed by a plain field rather than a binding property. It stays null until OnCreate creates
	/// a MissionDailyModel, so any use before OnCreate reads null.
	/// </summary>
	public MissionDailyModel Gift
	{
		get
		{
			DelegateBridge hotfix = __Hotfix0_get_Gift;
			if (hotfix != null)
			{
				return hotfix.__Gen_Delegate_Imp314(this);
			}
			return this.giftModel;
		}
		set
		{
			DelegateBridge hotfix = __Hotfix0_set_Gift;
			if (hotfix != null)
			{
				hotfix.__Gen_Delegate_Imp17(this, value);
			}
			else
			{
				this.giftModel = value;
			}
		}
	}

	/// <summary>
	/// Same plain-field pattern as Gift. GetCollectData refreshes it and reads StateId from it to
	/// decide whether the collect panel collapses.
	/// </summary>
	public MissionModel Collect
	{
		get
		{
			DelegateBridge hotfix = __Hotfix0_get_Collect;
			if (hotfix != null)
			{
				return hotfix.__Gen_Delegate_Imp315(this);
			}
			return this.collectModel;
		}
		set
		{
			DelegateBridge hotfix = __Hotfix0_set_Collect;
			if (hotfix != null)
			{
				hotfix.__Gen_Delegate_Imp17(this, value);
			}
			else
			{
				this.collectModel = value;
			}
		}
	}

	public MissionModel Fight
	{
		get
		{
			DelegateBridge hotfix = __Hotfix0_get_Fight;
			if (hotfix != null)
			{
				return hotfix.__Gen_Delegate_Imp315(this);
			}
			return this.fightModel;
		}
		set
		{
			DelegateBridge hotfix = __Hotfix0_set_Fight;
			if (hotfix != null)
			{
				hotfix.__Gen_Delegate_Imp17(this, value);
			}
			else
			{
				this.fightModel = value;
			}
		}
	}

	public MissionModel Special
	{
		get
		{
			DelegateBridge hotfix = __Hotfix0_get_Special;
			if (hotfix != null)
			{
				return hotfix.__Gen_Delegate_Imp315(this);
			}
			return this.specialModel;
		}
		set
		{
			DelegateBridge hotfix = __Hotfix0_set_Special;
			if (hotfix != null)
			{
				hotfix.__Gen_Delegate_Imp17(this, value);
			}
			else
			{
				this.specialModel = value;
			}
		}
	}

	public string ReplaceIcon
	{
		get
		{
			DelegateBridge hotfix = __Hotfix0_get_ReplaceIcon;
			if (hotfix != null)
			{
				return hotfix.__Gen_Delegate_Imp36(this);
			}
			return this._privateReplaceIconProperty.GetValue();
		}
		set
		{
			DelegateBridge hotfix = __Hotfix0_set_ReplaceIcon;
			if (hotfix != null)
			{
				hotfix.__Gen_Delegate_Imp17(this, value);
			}
			else
			{
				this._privateReplaceIconProperty.SetValue(value);
			}
		}
	}

	/// <summary>
	/// Recomputed from CommonTaskProfile.CanReplaceToday() each time GetMissionData runs.
	/// </summary>
	public bool CanReplace
	{
		get
		{
			DelegateBridge hotfix = __Hotfix0_get_CanReplace;
			if (hotfix != null)
			{
				return hotfix.__Gen_Delegate_Imp22(this);
			}
			return this._privateCanReplaceProperty.GetValue();
		}
		set
		{
			DelegateBridge hotfix = __Hotfix0_set_CanReplace;
			if (hotfix != null)
			{
				hotfix.__Gen_Delegate_Imp73(this, value);
			}
			else
			{
				this._privateCanReplaceProperty.SetValue(value);
			}
		}
	}

	public int ContentCount
	{
		get
		{
			DelegateBridge hotfix = __Hotfix0_get_ContentCount;
			if (hotfix != null)
			{
				return hotfix.__Gen_Delegate_Imp69(this);
			}
			return this._privateContentCountProperty.GetValue();
		}
		set
		{
			DelegateBridge hotfix = __Hotfix0_set_ContentCount;
			if (hotfix != null)
			{
				hotfix.__Gen_Delegate_Imp74(this, value);
			}
			else
			{
				this._privateContentCountProperty.SetValue(value);
			}
		}
	}

	public string LeagueName
	{
		get
		{
			DelegateBridge hotfix = __Hotfix0_get_LeagueName;
			if (hotfix != null)
			{
				return hotfix.__Gen_Delegate_Imp36(this);
			}
			return this._privateLeagueNameProperty.GetValue();
		}
		set
		{
			DelegateBridge hotfix = __Hotfix0_set_LeagueName;
			if (hotfix != null)
			{
				hotfix.__Gen_Delegate_Imp17(this, value);
			}
			else
			{
				this._privateLeagueNameProperty.SetValue(value);
			}
		}
	}

	/// <summary>
	/// Set to true by the callback handed to the score-chest receive workflow, and reset to false
	/// in OnDismiss so a later showing starts without the flag.
	/// </summary>
	public bool ChestAnim
	{
		get
		{
			DelegateBridge hotfix = __Hotfix0_get_ChestAnim;
			if (hotfix != null)
			{
				return hotfix.__Gen_Delegate_Imp22(this);
			}
			return this._privateChestAnimProperty.GetValue();
		}
		set
		{
			DelegateBridge hotfix = __Hotfix0_set_ChestAnim;
			if (hotfix != null)
			{
				hotfix.__Gen_Delegate_Imp73(this, value);
			}
			else
			{
				this._privateChestAnimProperty.SetValue(value);
			}
		}
	}

	/// <summary>
	/// Field initializers have already run when this body starts, so the bridge call only adds to a
	/// fully initialised object.
	/// </summary>
	public PopPage_MissionLog()
	{
		DelegateBridge hotfix = _c__Hotfix0_ctor;
		if (hotfix != null)
		{
			hotfix.__Gen_Delegate_Imp21(this);
		}
	}

	/// <summary>
	/// Checks the live ScoreChestProfile, not the bound CanReceive copy. Tapping while nothing is
	/// receivable does nothing. ChestAnim flips only when PageHepler invokes the callback it is
	/// given.
	/// </summary>
	public void OnTapChestReceive()
	{
		DelegateBridge hotfix = __Hotfix0_OnTapChestReceive;
		if (hotfix != null)
		{
			hotfix.__Gen_Delegate_Imp21(this);
		}
		else
		{
			if (ProfileMgr.ScoreChestProfile.CanReceive)
			{
				PageHepler.Workflow_ReceiveScoreChest(new Action(delegate {
					this.ChestAnim = true;
				}));
			}
		}
	}

	/// <summary>
	/// Animates a panel's sizeDelta over duration. In countdown mode it shrinks to collapseSize and
	/// hides the child layout once the tween completes. Otherwise it grows to collapseSize.x by the
	/// LayoutElement's preferred height and shows the layout as soon as the tween starts playing,
	/// so content is visible while the panel grows.
	/// </summary>
	private void CollapsePanel(Transform target, bool isCountdown)
	{
		DelegateBridge hotfix = __Hotfix0_CollapsePanel;
		if (hotfix != null)
		{
			hotfix.__Gen_Delegate_Imp212(this, target, isCountdown);
		}
		else
		{
			RectTransform targetTransform = target.GetComponent<RectTransform>();
			LayoutGroup layout = target.GetComponentInChildren<LayoutGroup>();
			if (isCountdown)
			{
				// The layout is hidden only after the shrink completes, so the content stays
				// visible while the panel closes. A null layout skips both the hiding and the
				// gift-list clearing.
				TweenSettingsExtensions.OnComplete<Tweener>(targetTransform.DOSizeDelta(this.collapseSize, this.duration, false), delegate {
					if (layout != null)
					{
						layout.gameObject.SetActive(false);
						// The panel is compared by reference to the gift field. Clearing GiftList
						// only for that panel means the next expansion in GetGiftDataRoutine
						// rebuilds every slot from index 0.
						if (target == this.gift)
						{
							this.Gift.GiftList.Clear();
						}
					}
				});
			}
			else
			{
				// Expanding needs a LayoutElement on target. Without one, GetComponent returns
				// null and reading preferredHeight throws.
				Vector2 endValue = new Vector2(this.collapseSize.x, target.GetComponent<LayoutElement>().preferredHeight);
				TweenSettingsExtensions.OnPlay<Tweener>(targetTransform.DOSizeDelta(endValue, this.duration, false), delegate {
					if (layout != null)
					{
						layout.gameObject.SetActive(true);
					}
				});
			}
		}
	}

	/// <summary>
	/// Starts the progress-bar coroutine, then fills the chest icon and name and the league title.
	/// The player's medal count maps to a league level through the league config, and that level is
	/// localised into LeagueName.
	/// </summary>
	private void GetChestData()
	{
		DelegateBridge hotfix = __Hotfix0_GetChestData;
		if (hotfix != null)
		{
			hotfix.__Gen_Delegate_Imp21(this);
		}
		else
		{
			int chestId;
			// The coroutine runs synchronously up to its first yield, and it always yields at
			// least once on the receiveDelay wait. So the tween starts after this method has set
			// the text fields.
			base.StartCoroutine(this.PlayChestAnim());
			chestId = ProfileMgr.ScoreChestProfile.ChestId;
			this.CanReceive = this.scoreChest.CanReceive;
			this.ChestIcon = UIDataUtils.GetBattleChestSpriteName(chestId);
			this.ChestName = LocalizeUtils.GetScoreChestName(chestId);
			int value = ProfileMgr.TankMedalProfile.GetMedal();
			int level = CfgDataCollection.GetLeagueCfgData(true).GetLevel(value);
			this.LeagueName = LocalizeUtils.GetLeagueTitle(level);
		}
	}

	/// <summary>
	/// Keeping the bridge check in this wrapper, apart from the iterator method, makes the check
	/// happen immediately when called. An iterator body would not run until the first MoveNext.
	/// </summary>
	private IEnumerator PlayChestAnim()
	{
		DelegateBridge hotfix = __Hotfix0_PlayChestAnim;
		if (hotfix != null)
		{
			return hotfix.__Gen_Delegate_Imp65(this);
		}
		return this.PlayChestAnimRoutine();
	}

	/// <summary>
	/// Waits per frame while giftDelay is set, capped by WaitTooLong, then waits receiveDelay
	/// seconds. It then tweens curScore over one second to min(CurrentScore, target). With curScore
	/// 0, CurrentScore 150 and target 100, the bar ends at 1.0 and the label at "100/100".
	/// </summary>
	private IEnumerator PlayChestAnimRoutine()
	{
		// This shared field is also written by GetGiftDataRoutine and read by WaitTooLong.
		// Whichever routine starts last resets the timeout for both wait loops.
		this.recordStartTime = Time.timeSinceLevelLoad;
		while (this.giftDelay && !this.WaitTooLong())
		{
			yield return null;
		}
		yield return Yielders.GetWaitForSeconds(this.receiveDelay);
		// The target is captured once, so every setter call during this tween divides by the same
		// value, even if the profile changes mid-tween.
		int targetScore = this.scoreChest.TargetScore;
		// curScore keeps its value between refreshes. A later RefreshData therefore animates only
		// from the last shown score toward the new one, not from zero.
		TweenSettingsExtensions.OnComplete<Tweener>(DOTween.To(() => this.curScore, delegate (int pNewValue) {
			this.curScore = pNewValue;
			this.ChestProgress = (float)this.curScore / (float)targetScore;
			this.ProgressLabel = string.Format("{0}/{1}", Mathf.Min(this.curScore, targetScore), targetScore);
		}, Mathf.Min(this.scoreChest.CurrentScore, targetScore), 1f), delegate {
			// Zeroing receiveDelay after the first full tween removes the pause from later chest
			// tweens, gift refreshes and mission reward receipts.
			this.receiveDelay = 0f;
			this.TotalScore = this.curScore;
		});
	}

	/// <summary>
	/// True only when strictly more than waitTime seconds have passed since recordStartTime. With
	/// recordStartTime 10 and waitTime 300, it returns false at 310 and true just after.
	/// </summary>
	private bool WaitTooLong()
	{
		DelegateBridge hotfix = __Hotfix0_WaitTooLong;
		if (hotfix != null)
		{
			return hotfix.__Gen_Delegate_Imp22(this);
		}
		if (Time.timeSinceLevelLoad > (this.recordStartTime + this.waitTime))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Bridge wrapper for the gift coroutine, built on the same pattern as PlayChestAnim.
	/// </summary>
	private IEnumerator GetGiftData()
	{
		DelegateBridge hotfix = __Hotfix0_GetGiftData;
		if (hotfix != null)
		{
			return hotfix.__Gen_Delegate_Imp65(this);
		}
		return this.GetGiftDataRoutine();
	}

	/// <summary>
	/// On the first showing after OnCreate, with giftDelay false, nothing here yields. The gift
	/// panel is then laid out and filled synchronously inside RefreshData, before the chest and
	/// mission data.
	/// </summary>
	private IEnumerator GetGiftDataRoutine()
	{
		this.recordStartTime = Time.timeSinceLevelLoad;
		while (this.giftDelay && !this.WaitTooLong())
		{
			yield return null;
		}
		// Skipping receiveDelay on the first showing makes the gift panel appear at once when the
		// page first opens.
		if (!this.firstShow)
		{
			yield return Yielders.GetWaitForSeconds(this.receiveDelay);
		}
		bool isCountDown = false;
		// The panel switches to countdown mode only when a gift day is active and the gift
		// numbered MaxGiftId is already Received. Outside a gift day, or before that last gift is
		// received, the list is shown instead.
		bool inGiftDay = this.freeChest.IsInGiftDay();
		if (inGiftDay)
		{
			DailyGiftState state = this.freeChest.GetDailyGiftStateBrief(this.freeChest.MaxGiftId);
			if (state == DailyGiftState.Received)
			{
				isCountDown = true;
			}
		}
		// Collapsing starts before the list is touched. In countdown mode the collapse's
		// completion clears GiftList, so no slots are refreshed in that branch.
		this.CollapsePanel(this.gift, isCountDown);
		// On later showings, one frame passes after the resize starts before the list is rebuilt.
		if (!this.firstShow)
		{
			yield return null;
		}
		if (!isCountDown)
		{
			this.Gift.IsCountDown = isCountDown;
			int maxGiftId = this.freeChest.MaxGiftId;
			// Slot i is refreshed with id i + 1, so ids run from 1 to MaxGiftId. With MaxGiftId 7,
			// the slots get ids 1 through 7. RemoveMoreoutItem is then passed MaxGiftId and the
			// list.
			for (int i = 0; i < maxGiftId; i++)
			{
				DailyGiftModel item = UIBindingHelper.GetItem<DailyGiftModel>(i, this.Gift.GiftList);
				item.Refresh(i + 1);
			}
			PageHepler.RemoveMoreoutItem<UIBinding.Collection<DailyGiftModel>>(maxGiftId, this.Gift.GiftList);
		}
		else
		{
			// IsCountDown is set to true here, and the non-countdown branch sets it back to false.
			this.Gift.IsCountDown = isCountDown;
			// The countdown text is formatted once from TimeManager's seconds-to-tomorrow at
			// refresh time.
			this.Gift.CountDownTime = TimeFormatter.FormatTime(MonoSingleton<TimeManager>.Inst.SecondsToTomorrow, TimeFormatter.TimeUnitType.t1);
		}
	}

	/// <summary>
	/// Refreshes the three mission panels and then sets duration to 0.5. Any CollapsePanel call
	/// before the first run here, after OnCreate zeroed duration, uses a zero-length tween, and
	/// later ones use 0.5 seconds.
	/// </summary>
	private void GetMissionData()
	{
		DelegateBridge hotfix = __Hotfix0_GetMissionData;
		if (hotfix != null)
		{
			hotfix.__Gen_Delegate_Imp21(this);
		}
		else
		{
			if (ProfileMgr.CommonTaskProfile.CanReplaceToday())
			{
				this.CanReplace = true;
			}
			else
			{
				this.CanReplace = false;
			}
			this.GetCollectData();
			this.GetFightData();
			this.GetSpecialData();
			this.duration = 0.5f;
		}
	}

	/// <summary>
	/// Resolves the slot key for the "Collect" type. A null or empty key leaves the panel and model
	/// as they are. Otherwise the model is refreshed, and StateId 1 collapses the panel into
	/// countdown mode while any other value expands it.
	/// </summary>
	private void GetCollectData()
	{
		DelegateBridge hotfix = __Hotfix0_GetCollectData;
		if (hotfix != null)
		{
			hotfix.__Gen_Delegate_Imp21(this);
		}
		else
		{
			string slotKeyByType = LocalizeUtils.GetMissionSlotKeyByType("Collect");
			if (string.IsNullOrEmpty(slotKeyByType))
			{
				return;
			}
			this.Collect.Refresh(slotKeyByType);
			bool isCountDown = this.Collect.StateId == 1;
			this.CollapsePanel(this.collect, isCountDown);
		}
	}

	/// <summary>
	/// Same flow as GetCollectData for the "Fight" slot type and the fight panel.
	/// </summary>
	private void GetFightData()
	{
		DelegateBridge hotfix = __Hotfix0_GetFightData;
		if (hotfix != null)
		{
			hotfix.__Gen_Delegate_Imp21(this);
		}
		else
		{
			string slotKeyByType = LocalizeUtils.GetMissionSlotKeyByType("Fight");
			if (string.IsNullOrEmpty(slotKeyByType))
			{
				return;
			}
			this.Fight.Refresh(slotKeyByType);
			bool isCountDown = this.Fight.StateId == 1;
			this.CollapsePanel(this.fight, isCountDown);
		}
	}

	/// <summary>
	/// Same flow as GetCollectData, keyed by the "PSI" slot type and driving the special panel.
	/// </summary>
	private void GetSpecialData()
	{
		DelegateBridge hotfix = __Hotfix0_GetSpecialData;
		if (hotfix != null)
		{
			hotfix.__Gen_Delegate_Imp21(this);
		}
		else
		{
			string slotKeyByType = LocalizeUtils.GetMissionSlotKeyByType("PSI");
			if (string.IsNullOrEmpty(slotKeyByType))
			{
				return;
			}
			this.Special.Refresh(slotKeyByType);
			bool isCountDown = this.Special.StateId == 1;
			this.CollapsePanel(this.special, isCountDown);
		}
	}

	/// <summary>
	/// Called once per second by InvokeRepeating and cancelled in OnDismiss, both by this method's
	/// name as a string. Renaming the method silently stops the timer.
	/// </summary>
	private void RefreshPerSec()
	{
		DelegateBridge hotfix = __Hotfix0_RefreshPerSec;
		if (hotfix != null)
		{
			hotfix.__Gen_Delegate_Imp21(this);
		}
		else
		{
			this.Gift.DoTiming();
			this.Collect.DoTiming();
			this.Fight.DoTiming();
			this.Special.DoTiming();
		}
	}

	/// <summary>
	/// Runs on bring-in and on each "UserProfileUpdate" or "RefreshMission" message. Every call
	/// starts a new gift coroutine and a new chest-progress coroutine, then refreshes the mission
	/// panels and finally calls Gift.CheckIfStale.
	/// </summary>
	private void RefreshData()
	{
		DelegateBridge hotfix = __Hotfix0_RefreshData;
		if (hotfix != null)
		{
			hotfix.__Gen_Delegate_Imp21(this);
		}
		else
		{
			base.StartCoroutine(this.GetGiftData());
			this.GetChestData();
			this.GetMissionData();
			this.Gift.CheckIfStale();
		}
	}

	/// <summary>
	/// Opens the chest bubble for the current chest and league level, offset by Vector2.left * 100,
	/// which is (-100, 0).
	/// </summary>
	public void OnTapChest()
	{
		DelegateBridge hotfix = __Hotfix0_OnTapChest;
		if (hotfix != null)
		{
			hotfix.__Gen_Delegate_Imp21(this);
		}
		else
		{
			int chestId = ProfileMgr.ScoreChestProfile.ChestId;
			int value = ProfileMgr.TankMedalProfile.GetMedal();
			int level = CfgDataCollection.GetLeagueCfgData(true).GetLevel(value);
			PageHepler.CallChestBubble(chestId, Direction.Left, level, Vector2.left * 100f, Direction.Top);
		}
	}

	/// <summary>
	/// Caches both profiles and sets firstShow, which stays true until the first OnDismiss. Models
	/// are created only when null, so a repeated OnCreate keeps existing models. Zeroing
	/// receiveDelay and duration overrides the field defaults of 0.8 and 0.5.
	/// </summary>
	public override void OnCreate()
	{
		DelegateBridge hotfix = __Hotfix0_OnCreate;
		if (hotfix != null)
		{
			hotfix.__Gen_Delegate_Imp21(this);
		}
		else
		{
			this.firstShow = true;
			this.scoreChest = ProfileMgr.ScoreChestProfile;
			this.freeChest = ProfileMgr.DailyGiftProfile;
			if (this.Gift == null)
			{
				this.Gift = new MissionDailyModel();
			}
			if (this.Collect == null)
			{
				this.Collect = new MissionModel();
			}
			if (this.Fight == null)
			{
				this.Fight = new MissionModel();
			}
			if (this.Special == null)
			{
				this.Special = new MissionModel();
			}
			this.receiveDelay = 0f;
			this.duration = 0f;
		}
	}

	/// <summary>
	/// Data is filled before the per-second timer's first tick, one second later, and before the
	/// message listeners are added.
	/// </summary>
	public override void OnBringIn()
	{
		DelegateBridge hotfix = __Hotfix0_OnBringIn;
		if (hotfix != null)
		{
			hotfix.__Gen_Delegate_Imp21(this);
		}
		else
		{
			this.RefreshData();
			base.InvokeRepeating("RefreshPerSec", 1f, 1f);
			Messenger.AddListener("UserProfileUpdate", new Messegers.Callback(this.RefreshData));
			Messenger.AddListener("RefreshMission", new Messegers.Callback(this.RefreshData));
		}
	}

	/// <summary>
	/// Stops the timer and listeners, and clears ChestAnim and firstShow before the base dismissal.
	/// A later showing therefore waits receiveDelay and one frame in the gift routine.
	/// </summary>
	public override void OnDismiss()
	{
		DelegateBridge hotfix = __Hotfix0_OnDismiss;
		if (hotfix != null)
		{
			hotfix.__Gen_Delegate_Imp21(this);
		}
		else
		{
			base.CancelInvoke("RefreshPerSec");
			Messenger.RemoveListener("UserProfileUpdate", new Messegers.Callback(this.RefreshData));
			Messenger.RemoveListener("RefreshMission", new Messegers.Callback(this.RefreshData));
			this.ChestAnim = false;
			this.firstShow = false;
			base.OnDismiss();
		}
	}

	public void OnTapClose()
	{
		DelegateBridge hotfix = __Hotfix0_OnTapClose;
		if (hotfix != null)
		{
			hotfix.__Gen_Delegate_Imp21(this);
		}
		else
		{
			this.Hide();
		}
	}

	/// <summary>
	/// Public entry for claiming a mission reward. The claim runs in a coroutine so it can wait
	/// receiveDelay first.
	/// </summary>
	public void ReceiveMissionRewardHandle(string slotKey)
	{
		DelegateBridge hotfix = __Hotfix0_ReceiveMissionRewardHandle;
		if (hotfix != null)
		{
			hotfix.__Gen_Delegate_Imp17(this, slotKey);
		}
		else
		{
			base.StartCoroutine(this.ReceiveMissionReward(slotKey));
		}
	}

	private IEnumerator ReceiveMissionReward(string slotKey)
	{
		DelegateBridge hotfix = __Hotfix0_ReceiveMissionReward;
		if (hotfix != null)
		{
			return hotfix.__Gen_Delegate_Imp218(this, slotKey);
		}
		return this.ReceiveMissionRewardRoutine(slotKey);
	}

	/// <summary>
	/// Waits receiveDelay seconds, which is 0 once OnCreate has run, then asks CommonTaskProfile to
	/// receive the reward for the given slot key.
	/// </summary>
	private IEnumerator ReceiveMissionRewardRoutine(string slotKey)
	{
		yield return Yielders.GetWaitForSeconds(this.receiveDelay);
		ProfileMgr.CommonTaskProfile.ReceiveCommonTaskReward(slotKey);
	}

	/// <summary>
	/// Compared by reference inside CollapsePanel to decide whether GiftList is cleared after
	/// collapsing.
	/// </summary>
	public Transform gift;

	public Transform collect;

	public Transform fight;

	public Transform special;

	private UIBinding.IntProperty _privateTotalScoreProperty = new UIBinding.IntProperty();
	private UIBinding.Property<string> _privateGoldNumProperty = new UIBinding.Property<string>();
	private UIBinding.IntProperty _privateChestBpProperty = new UIBinding.IntProperty();
	private UIBinding.IntProperty _privateChestBpFProperty = new UIBinding.IntProperty();
	private UIBinding.Property<string> _privateChestBpFNameProperty = new UIBinding.Property<string>();
	private UIBinding.Property<string> _privateChestBpFIconProperty = new UIBinding.Property<string>();
	private UIBinding.IntProperty _privateChestBpSProperty = new UIBinding.IntProperty();
	private UIBinding.Property<string> _privateChestBpSNameProperty = new UIBinding.Property<string>();
	private UIBinding.Property<string> _privateChestBpSIconProperty = new UIBinding.Property<string>();
	private UIBinding.BoolProperty _privateCanReceiveProperty = new UIBinding.BoolProperty();
	private UIBinding.Property<string> _privateChestNameProperty = new UIBinding.Property<string>();
	private UIBinding.FloatProperty _privateChestProgressProperty = new UIBinding.FloatProperty();
	private UIBinding.Property<string> _privateProgressLabelProperty = new UIBinding.Property<string>();
	private UIBinding.Property<string> _privateChestIconProperty = new UIBinding.Property<string>();
	/// <summary>
	/// Backing fields for Gift, Collect, Fight and Special, filled by OnCreate when null.
	/// </summary>
	private MissionDailyModel giftModel;
	private MissionModel collectModel;
	private MissionModel fightModel;
	private MissionModel specialModel;

	/// <summary>
	/// Starts at 0 and is written only by the chest tween, so each new tween starts from the last
	/// value shown.
	/// </summary>
	private int curScore;
	/// <summary>
	/// Both profiles are cached in OnCreate. The chest id and league data are still read from
	/// ProfileMgr each time they are needed.
	/// </summary>
	private IScoreChestProfile scoreChest;
	private IDailyGiftProfile freeChest;
	private UIBinding.Property<string> _privateReplaceIconProperty = new UIBinding.Property<string>();
	private UIBinding.BoolProperty _privateCanReplaceProperty = new UIBinding.BoolProperty();
	private UIBinding.IntProperty _privateContentCountProperty = new UIBinding.IntProperty();
	private UIBinding.Property<string> _privateLeagueNameProperty = new UIBinding.Property<string>();
	/// <summary>
	/// The width is used in both collapsed and expanded states, and the height of 134 applies only
	/// when collapsed.
	/// </summary>
	public Vector2 collapseSize = new Vector2(1495f, 134f);
	public bool clickReceiveBtn;
	private UIBinding.BoolProperty _privateChestAnimProperty = new UIBinding.BoolProperty();

	/// <summary>
	/// Length in seconds of each panel resize tween.
	/// </summary>
	[Tooltip("面板伸缩动画时长")]
	public float duration = 0.5f;
	/// <summary>
	/// Pause before the chest tween, before later gift refreshes and before each reward claim.
	/// </summary>
	public float receiveDelay = 0.8f;
	/// <summary>
	/// While true, both the chest and gift routines wait frame by frame, bounded by waitTime.
	/// </summary>
	public bool giftDelay;
	public float recordStartTime;
	/// <summary>
	/// Maximum wait, in seconds of Time.timeSinceLevelLoad, while giftDelay holds the routines.
	/// </summary>
	public float waitTime = 300f;
	private bool firstShow;

	/// <summary>
	/// One static bridge per member. A null bridge means the C# body runs.
	/// </summary>
	private static DelegateBridge _c__Hotfix0_ctor;
	private static DelegateBridge __Hotfix0_get_TotalScore;
	private static DelegateBridge __Hotfix0_set_TotalScore;
	private static DelegateBridge __Hotfix0_get_GoldNum;
	private static DelegateBridge __Hotfix0_set_GoldNum;
	private static DelegateBridge __Hotfix0_get_ChestBp;
	private static DelegateBridge __Hotfix0_set_ChestBp;
	private static DelegateBridge __Hotfix0_get_ChestBpF;
	private static DelegateBridge __Hotfix0_set_ChestBpF;
	private static DelegateBridge __Hotfix0_get_ChestBpFName;
	private static DelegateBridge __Hotfix0_set_ChestBpFName;
	private static DelegateBridge __Hotfix0_get_ChestBpFIcon;
	private static DelegateBridge __Hotfix0_set_ChestBpFIcon;
	private static DelegateBridge __Hotfix0_get_ChestBpS;
	private static DelegateBridge __Hotfix0_set_ChestBpS;
	private static DelegateBridge __Hotfix0_get_ChestBpSName;
	private static DelegateBridge __Hotfix0_set_ChestBpSName;
	private static DelegateBridge __Hotfix0_get_ChestBpSIcon;
	private static DelegateBridge __Hotfix0_set_ChestBpSIcon;
	private static DelegateBridge __Hotfix0_get_CanReceive;
	private static DelegateBridge __Hotfix0_set_CanReceive;
	private static DelegateBridge __Hotfix0_get_ChestName;
	private static DelegateBridge __Hotfix0_set_ChestName;
	private static DelegateBridge __Hotfix0_get_ChestProgress;
	private static DelegateBridge __Hotfix0_set_ChestProgress;
	private static DelegateBridge __Hotfix0_get_ProgressLabel;
	private static DelegateBridge __Hotfix0_set_ProgressLabel;
	private static DelegateBridge __Hotfix0_get_ChestIcon;
	private static DelegateBridge __Hotfix0_set_ChestIcon;
	private static DelegateBridge __Hotfix0_get_Gift;
	private static DelegateBridge __Hotfix0_set_Gift;
	private static DelegateBridge __Hotfix0_get_Collect;
	private static DelegateBridge __Hotfix0_set_Collect;
	private static DelegateBridge __Hotfix0_get_Fight;
	private static DelegateBridge __Hotfix0_set_Fight;
	private static DelegateBridge __Hotfix0_get_Special;
	private static DelegateBridge __Hotfix0_set_Special;
	private static DelegateBridge __Hotfix0_get_ReplaceIcon;
	private static DelegateBridge __Hotfix0_set_ReplaceIcon;
	private static DelegateBridge __Hotfix0_get_CanReplace;
	private static DelegateBridge __Hotfix0_set_CanReplace;
	private static DelegateBridge __Hotfix0_get_ContentCount;
	private static DelegateBridge __Hotfix0_set_ContentCount;
	private static DelegateBridge __Hotfix0_get_LeagueName;
	private static DelegateBridge __Hotfix0_set_LeagueName;
	private static DelegateBridge __Hotfix0_get_ChestAnim;
	private static DelegateBridge __Hotfix0_set_ChestAnim;
	private static DelegateBridge __Hotfix0_OnTapChestReceive;
	private static DelegateBridge __Hotfix0_CollapsePanel;
	private static DelegateBridge __Hotfix0_GetChestData;
	private static DelegateBridge __Hotfix0_PlayChestAnim;
	private static DelegateBridge __Hotfix0_WaitTooLong;
	private static DelegateBridge __Hotfix0_GetGiftData;
	private static DelegateBridge __Hotfix0_GetMissionData;
	private static DelegateBridge __Hotfix0_GetCollectData;
	private static DelegateBridge __Hotfix0_GetFightData;
	private static DelegateBridge __Hotfix0_GetSpecialData;
	private static DelegateBridge __Hotfix0_RefreshPerSec;
	private static DelegateBridge __Hotfix0_RefreshData;
	private static DelegateBridge __Hotfix0_OnTapChest;
	private static DelegateBridge __Hotfix0_OnCreate;
	private static DelegateBridge __Hotfix0_OnBringIn;
	private static DelegateBridge __Hotfix0_OnDismiss;
	private static DelegateBridge __Hotfix0_OnTapClose;
	private static DelegateBridge __Hotfix0_ReceiveMissionRewardHandle;
	private static DelegateBridge __Hotfix0_ReceiveMissionReward;
}
