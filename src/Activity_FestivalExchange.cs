/// <summary>
/// Builds and maintains the festival exchange page, with one bound ExchangeModel row for each
/// voucher in the period active at ActivityManager's Now time. Each row lists what the voucher
/// costs and what it grants, and GetState marks the row as exhausted, affordable or short of
/// resources. OnCreate loads the config and profile and runs a full Refresh. Later bring-ins and
/// every "UserProfileUpdate" message run RefreshState, which only recomputes row states unless the
/// voucher list no longer matches. GetState can also start the UpdateGrid coroutine to bring an
/// affordable row into view, and the shared scrolled and scrollToIndex fields limit how often that
/// happens.
/// </summary>
public class Activity_FestivalExchange : AbstractPage
{

	private readonly UIBinding.Property<string> _privateTimeProperty = new UIBinding.Property<string>();

	private readonly UIBinding.Property<string> _privateDesProperty = new UIBinding.Property<string>();

	private readonly UIBinding.Collection<ExchangeModel> _privateTaskList = new UIBinding.Collection<ExchangeModel>();

	/// <summary>
	/// Set in OnCreate and cleared at the first OnDismiss, so the OnBringIn that follows creation
	/// skips RefreshState, since Refresh has just run.
	/// </summary>
	private bool firstShow = false;

	private IFestivalExchangeCfgData exchangeCfg = null;

	private IFestivalExchangeProfile exchangeProfile = null;

	/// <summary>
	/// Set while a scroll is pending or after row 0 is found affordable, and it blocks further
	/// scroll requests until UpdateGrid finishes or RefreshState resets it.
	/// </summary>
	private bool scrolled = false;

	/// <summary>
	/// This is the row index UpdateGrid scrolls to, and it stays -1 until the first scroll. A row
	/// already at this index does not start a second scroll.
	/// </summary>
	private int scrollToIndex = -1;

	public UnityEngine.UI.ScrollRect scroll = null;

	[UnityEngine.Header("兑换列表基本单元大小")]
	public UnityEngine.Vector2 cellSize = new UnityEngine.Vector2(150f, 140f);

	public string Time
	{
		get
		{
			return _privateTimeProperty.GetValue();
		}
		set
		{
			_privateTimeProperty.SetValue(value);
		}
	}

	public string Des
	{
		get
		{
			return _privateDesProperty.GetValue();
		}
		set
		{
			_privateDesProperty.SetValue(value);
		}
	}

	public UIBinding.Collection<ExchangeModel> TaskList
	{
		get
		{
			return _privateTaskList;
		}
	}

	public Activity_FestivalExchange()
	{
	}

	private void GetState(ExchangeModel model, FestivalExchangeVoucher item)
	{
		// Cost entries hold "id:amount" strings written by GetExchangeItem, and each one is split
		// again so the owned count is current. For example, "A:5" with 3 owned shows "3/5".
		int collectCount = model.CollectList.Count;
		for (int i = 0; i < collectCount; i++)
		{
			ActivityRewardModel collect = model.CollectList.GetItem(i);
			if (!string.IsNullOrEmpty(collect.reward))
			{
				string[] parts = collect.reward.Split(':');
				string resId = parts[0];
				int owned = ProfileMgr.MiscResProfile.GetResAmount(resId);
				int required = 0;
				// If the amount part fails to parse, required stays 0.
				int.TryParse(parts[1], out required);
				collect.Amount = string.Format("{0}/{1}", owned, required);
			}
		}

		int times = exchangeProfile.GetExchangeTimes(item.voucherId);
		// Clamping keeps the title in range. For example, 5 recorded uses with a cap of 3 show 3
		// of 3, and the row is marked exhausted.
		times = UnityEngine.Mathf.Clamp(times, 0, item.maxExchangeTimes);
		model.Title = LanguageManager.GetValue("CanExchangeTip", times, item.maxExchangeTimes);
		// StateId is 2 when the cap is reached, 1 when every cost resource is enough, and 0
		// otherwise.
		if (times >= item.maxExchangeTimes)
		{
			model.StateId = 2;
		}
		else
		{
			bool enough = true;
			foreach (ActivityRes res in item.fromRes)
			{
				if (!ProfileMgr.MiscResProfile.IsResEnough(res))
				{
					enough = false;
					break;
				}
			}
			model.StateId = enough ? 1 : 0;
		}

		if (model.StateId == 1)
		{
			// When row 0 is affordable, the list jumps to the top and scrolled is set, so later
			// rows in the same pass start no scroll.
			if (model.PositionIndex == 0)
			{
				scrolled = true;
				scroll.verticalNormalizedPosition = 1f;
			}
			if (scroll != null && !scrolled && scrollToIndex != model.PositionIndex)
			{
				scrollToIndex = model.PositionIndex;
				scrolled = true;
				StartCoroutine(UpdateGrid());
			}
		}
	}

	private System.Collections.IEnumerator UpdateGrid()
	{
		// Waits until the content has a child at scrollToIndex, so that GetChild can find the row.
		yield return new UnityEngine.WaitUntil(() => scroll.content.childCount > scrollToIndex);
		UnityEngine.RectTransform target = scroll.content.GetChild(scrollToIndex).GetComponent<UnityEngine.RectTransform>();
		// The offset is half the viewport height left over around the row. For example, a 600
		// viewport and a 140 row give 230.
		ScrollEx.ScrollRow(scroll, target, 1f, (ScrollEx.Height(scroll.viewport) - ScrollEx.Height(target)) / 2f, 0f);
		// Clearing the flag lets a later state pass request a scroll again.
		scrolled = false;
	}

	private void GetExchangeItem(string id, int amount, ActivityRewardModel model)
	{
		model.IconScale = UnityEngine.Vector3.one * 0.8f;
		model.IconEuler = UnityEngine.Vector3.zero;
		model.HasBottom = false;
		model.Icon = UIDataUtils.GetActivityRewardIcon(id);
		int owned = ProfileMgr.MiscResProfile.GetResAmount(id);
		model.Amount = string.Format("{0}/{1}", owned, amount);
		// Stored so that GetState can split it later and recount the owned amount.
		model.reward = string.Format("{0}:{1}", id, amount);
	}

	private void Refresh()
	{
		// With no active period, the page keeps whatever rows it already has.
		FestivalExchangePeriod period = exchangeCfg.GetActivePeriod(MonoSingleton<ActivityManager>.Inst.Now);
		if (period == null)
		{
			return;
		}
		Time = MonoSingleton<ActivityManager>.Inst.GetActivityTime(ActivityType.FestivalExchange);
		Des = LocalizeUtils.GetActivityDes(period.tag);

		System.Collections.Generic.List<FestivalExchangeVoucher> vouchers = period.voucherList;
		int count = vouchers.Count;
		for (int i = 0; i < count; i++)
		{
			ExchangeModel model = UIBinding.UIBindingHelper.GetItem<ExchangeModel>(i, TaskList);
			FestivalExchangeVoucher voucher = vouchers[i];
			model.taskIdx = i;
			model.voucherId = voucher.voucherId;

			System.Collections.Generic.List<ActivityRes> fromRes = voucher.fromRes;
			// Strip width grows with the item count. For example, 3 costs give 450 by 140 with the
			// default cell size.
			model.CollectSize = new UnityEngine.Vector3(cellSize.x * fromRes.Count, cellSize.y, 0f);
			model.CollectNum = fromRes.Count;
			for (int j = 0; j < fromRes.Count; j++)
			{
				GetExchangeItem(fromRes[j].ID, fromRes[j].Amount, UIBinding.UIBindingHelper.GetItem<ActivityRewardModel>(j, model.CollectList));
			}

			System.Collections.Generic.List<ActivityRes> toRes = voucher.toRes;
			model.RewardSize = new UnityEngine.Vector3(cellSize.x * toRes.Count, cellSize.y, 0f);
			for (int j = 0; j < toRes.Count; j++)
			{
				string reward = string.Format("{0}:{1}", toRes[j].ID, toRes[j].Amount);
				// Each grant is formatted as "id:amount" and handed to ActivityManager together
				// with the row's RewardList.
				MonoSingleton<ActivityManager>.Inst.GetActivityRewardModel(reward, model.RewardList);
			}

			GetState(model, voucher);
		}
		// Passes the voucher count so that TaskList is cut to match it.
		PageHepler.RemoveMoreoutItem<UIBinding.Collection<ExchangeModel>>(count, TaskList);
	}

	/// <summary>
	/// Updates only the states of the existing rows. If the active period no longer matches the
	/// rows, the whole list is rebuilt instead.
	/// </summary>
	private void RefreshState()
	{
		// Resets the flag so this pass can request a scroll again.
		scrolled = false;
		FestivalExchangePeriod period = exchangeCfg.GetActivePeriod(MonoSingleton<ActivityManager>.Inst.Now);
		if (period == null)
		{
			return;
		}
		System.Collections.Generic.List<FestivalExchangeVoucher> vouchers = period.voucherList;
		if (vouchers.Count != TaskList.Count)
		{
			Refresh();
			return;
		}
		for (int i = 0; i < TaskList.Count; i++)
		{
			ExchangeModel model = TaskList.GetItem(i);
			FestivalExchangeVoucher voucher = vouchers[i];
			// A voucher id mismatch at any index means the rows no longer match the period, so the
			// whole list is rebuilt.
			if (model.voucherId != voucher.voucherId)
			{
				Refresh();
				return;
			}
			GetState(model, voucher);
		}
	}

	public override void OnCreate()
	{
		firstShow = true;
		exchangeCfg = CfgDataCollection.GetFestivalExchangeCfgData(true);
		exchangeProfile = ProfileMgr.FestivalExchangeProfile;
		Refresh();
	}

	public override void OnBringIn()
	{
		if (!firstShow)
		{
			RefreshState();
		}
		// Every bring-in subscribes RefreshState, and OnDismiss removes the same handler.
		Messenger.AddListener("UserProfileUpdate", new Messegers.Callback(RefreshState));
	}

	public override void OnDismiss()
	{
		Messenger.RemoveListener("UserProfileUpdate", new Messegers.Callback(RefreshState));
		if (firstShow)
		{
			firstShow = false;
		}
		base.OnDismiss();
	}
}
