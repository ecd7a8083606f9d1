/*
 * Lists the player's tanks in a scrolling grid, lets the player select one and shows action
 * buttons on the selected cell. When the page is brought in, a coroutine rebuilds the bound
 * TankList from TankInfoManager's garage list, then InitSelected picks a cell and ShowNewTank may
 * scroll toward the newest tank. OnItemSelect, raised by the list binding, moves the shared btns
 * transform into the tapped cell, resizes cells through ControlBtn and scrolls the cell into view.
 * A "SwitchBattleTank" message marks the equipped tank and plays a short turret and barrel nudge,
 * and Update hides the buttons after a quick tap on empty viewport space. OnCreate must run before
 * OnBringIn, because it sets scroll and tankInfoMgr and subscribes OnItemSelect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class Garage_TankPage : AbstractPage
{
	private UIBinding.BoolProperty _privateBtnShowProperty = new UIBinding.BoolProperty();
	private UIBinding.BoolProperty _privateCanUpgradeProperty = new UIBinding.BoolProperty();
	private UIBinding.BoolProperty _privateIsEquipedProperty = new UIBinding.BoolProperty();
	private UIBinding.BoolProperty _privateIsOwnedProperty = new UIBinding.BoolProperty();
	private UIBinding.Collection<GarageTankModel> _privateTankList = new UIBinding.Collection<GarageTankModel>();
	/// <summary>
	/// Id used by the upgrade, buy and use handlers; every place that sets it also writes
	/// tankInfoMgr.CurSelectedTankId.
	/// </summary>
	private int _selectedTankId;
	private List<TankEtcInfo> tankEtcInfoList = new List<TankEtcInfo>();
	private TankInfoManager tankInfoMgr;
	private ScrollRect scroll;
	/// <summary>
	/// True when the garage list has an odd count. The list then gets a hidden cell at index 0, so
	/// each bound index is one more than its data index.
	/// </summary>
	private bool isOdd;
	/// <summary>
	/// The previous index lets a new selection collapse the old cell. activeIndex holds the
	/// equipped tank's index, and -1 means none was found yet.
	/// </summary>
	private int selectedIndex = -1;
	private int lastSelectedIndex = -1;
	private int activeIndex = -1;
	/// <summary>
	/// The first InitSelected call selects by activeIndex, and later calls look up TankGarage's
	/// current tank instead.
	/// </summary>
	private bool initSelected;

	public Transform btns;

	[Header("选中框相关")]
	public Vector2 originSize = new Vector2(336f, 288f);
	public Vector2 oneBtnSize = new Vector2(336f, 318f);
	public Vector2 expandSize = new Vector2(336f, 400f);
	public float duration = 0.5f;
	public Ease ease = Ease.OutQuad;

	[Header("切换战斗坦克")]
	public Vector3 turretRotate = new Vector3(0f, 25f, 0f);
	[Space]
	public Vector3 barrelRotate = new Vector3(-8f, 0f, 0f);
	[Space]
	public float forwardDuration = 1f;
	public AnimationCurve forwardEase = AnimationCurve.Linear(0f, 0f, 1f, 1f);
	public float backDuration = 0.8f;
	public AnimationCurve backEase = AnimationCurve.Linear(0f, 0f, 1f, 1f);

	public CanvasGroup contentGroup;

	/// <summary>
	/// Realtime seconds of the last blank-area press and release. The release time starts 0.6 ahead
	/// of the press time, so no tap counts before a real press.
	/// </summary>
	private float _clickScrollBlankDownTime;
	private float _clickScrollBlankUpTime = 0.6f;
	private Camera uiCam;

	public bool BtnShow
	{
		get { return _privateBtnShowProperty.GetValue(); }
		set { _privateBtnShowProperty.SetValue(value); }
	}

	public bool CanUpgrade
	{
		get { return _privateCanUpgradeProperty.GetValue(); }
		set { _privateCanUpgradeProperty.SetValue(value); }
	}

	public bool IsEquiped
	{
		get { return _privateIsEquipedProperty.GetValue(); }
		set { _privateIsEquipedProperty.SetValue(value); }
	}

	public bool IsOwned
	{
		get { return _privateIsOwnedProperty.GetValue(); }
		set { _privateIsOwnedProperty.SetValue(value); }
	}

	public UIBinding.Collection<GarageTankModel> TankList
	{
		get { return _privateTankList; }
	}

	/// <summary>
	/// Refreshes the manager's list, reads it and records its parity. For example, 7 tanks gives
	/// isOdd true and 8 cells.
	/// </summary>
	private void GetListSortByOrd()
	{
		tankInfoMgr.RefreshGarageTankList();
		tankEtcInfoList = tankInfoMgr.garageTankList;
		isOdd = tankEtcInfoList.Count % 2 != 0;
	}

	/// <summary>
	/// Reparents the shared btns under the cell's "Selected" child and zeroes its position and
	/// scale so it sits on that child. A cell without that child leaves btns where it is.
	/// </summary>
	private void PlaceBtns(Transform child)
	{
		Transform selected = TransformHelper.FindChild(child, "Selected");
		if (selected != null)
		{
			btns.SetParent(selected);
			btns.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
			btns.localScale = Vector3.one;
		}
	}

	/// <summary>
	/// On the first call, if no equipped tank was found, this selects the last index and jumps the
	/// scroll there. On later calls it matches CurrentTankId, and selectedIndex keeps its old value
	/// if nothing matches. Either way the chosen cell ends selected, at its original size, with
	/// buttons hidden.
	/// </summary>
	private void InitSelected()
	{
		int count = TankList.Count;
		if (!initSelected)
		{
			int lastIndex = count - 1;
			activeIndex = activeIndex < 0 ? lastIndex : activeIndex;
			selectedIndex = activeIndex;
			scroll.content.anchoredPosition = GetContentPos(selectedIndex);
			initSelected = true;
		}
		else
		{
			for (int i = 0; i < count; i++)
			{
				GarageTankModel model = TankList.GetItem(i);
				if (model.tankId == MonoSingleton<TankGarage>.Inst.CurrentTankId)
				{
					selectedIndex = model.index;
					break;
				}
			}
			// Resets the previously selected cell so only one cell stays marked and enlarged.
			if (lastSelectedIndex >= 0 && lastSelectedIndex != selectedIndex)
			{
				Transform lastChild = scroll.content.GetChild(lastSelectedIndex);
				GarageTankModel lastModel = TankList.GetItem(lastSelectedIndex);
				if (lastChild != null)
				{
					lastModel.Selected = false;
					lastModel.Sibling = 0;
					lastModel.SelectSize = originSize;
					lastChild.GetComponentInChildren<Slider>(true).gameObject.SetActive(true);
				}
			}
		}

		GarageTankModel selectedModel = TankList.GetItem(selectedIndex);
		_selectedTankId = selectedModel.tankId;
		tankInfoMgr.CurSelectedTankId = _selectedTankId;
		selectedModel.Selected = true;
		selectedModel.Sibling = 0;
		selectedModel.SelectSize = originSize;
		BtnShow = false;

		if (scroll.content.childCount > 0)
		{
			Transform selectedChild = scroll.content.GetChild(selectedIndex);
			if (selectedChild != null)
			{
				selectedChild.GetComponentInChildren<Slider>(true).gameObject.SetActive(true);
			}
		}
		// A buy in progress (keepTankSelect) or a pending newest tank skips the jump, leaving
		// scrolling to ShowNewTank.
		if (!tankInfoMgr.keepTankSelect && !HasNewTank())
		{
			scroll.content.anchoredPosition = GetContentPos(selectedIndex);
		}
		lastSelectedIndex = selectedIndex;
	}

	/// <summary>
	/// Rows are counted from the end of the list. For count 8, column 2 and target 1, row =
	/// (8-1-1)/2 = 3, so targetY = 3*(cellY+spacingY)+padTop+cellY/2. contentHeight uses
	/// count/column rows. The result is clamped to [0, contentHeight - viewport height], which is 0
	/// when the content is shorter than the viewport.
	/// </summary>
	private Vector2 GetContentPos(int targetIndex)
	{
		int count = TankList.Count;
		GridLayoutGroup grid = scroll.content.GetComponent<GridLayoutGroup>();
		int column = grid.constraintCount;
		int row = (count - 1 - targetIndex) / column;
		row = Mathf.Max(0, row);
		float targetY = (grid.cellSize.y + grid.spacing.y) * row + grid.padding.top + grid.cellSize.y / 2f;
		float contentHeight = (grid.cellSize.y + grid.spacing.y) * (count / column) + grid.padding.top + grid.padding.bottom - grid.spacing.y;
		float offset = -(grid.cellSize.y / column + grid.padding.top);
		float posY = offset + targetY;
		float maxY = Mathf.Max(0f, contentHeight - scroll.viewport.rect.height);
		posY = Mathf.Clamp(posY, 0f, maxY);
		return new Vector2(0f, posY);
	}

	/// <summary>
	/// Tapping the already selected cell toggles the buttons, and tapping a new cell shows them. A
	/// tank that is neither unlocked nor owned never shows buttons. The old cell is collapsed after
	/// the new state is applied, and the tapped cell is then scrolled into view.
	/// </summary>
	public void OnItemSelect(UIBinding.ItemContext item)
	{
		GarageTankModel model = item as GarageTankModel;
		selectedIndex = model.index;
		_selectedTankId = model.tankId;
		tankInfoMgr.CurSelectedTankId = _selectedTankId;
		Transform child = scroll.content.GetChild(selectedIndex);
		PlaceBtns(child);
		model.Selected = true;

		int level = tankInfoMgr.GetTankLevel(_selectedTankId);
		CanUpgrade = tankInfoMgr.CanbeUpgrade(_selectedTankId, level);
		IsEquiped = tankInfoMgr.IsEquiped(_selectedTankId);
		IsOwned = tankInfoMgr.IsOwned(_selectedTankId);

		// A mark value of 1 plays the got-tank particle when a TankGarage exists. The unlock data
		// is then removed and the mark flag recomputed, so a later tap doesn't repeat this.
		if (model.IsNeedMark)
		{
			if (MonoSingleton<MarkUpdata>.Inst.Tank[model.tankId] == 1 && MonoSingleton<TankGarage>.Exist())
			{
				MonoSingleton<TankGarage>.Inst.MakeGotTankParticle();
			}
			MonoSingleton<MarkUpdata>.Inst.Tank.RemoveUnlockData(model.tankId);
			model.IsNeedMark = MonoSingleton<MarkUpdata>.Inst.Tank.IsNeedMark(model.tankId);
		}
		MonoSingleton<MarkUpdata>.Inst.Garage();

		bool usable = tankInfoMgr.IsUnlocked(_selectedTankId) || IsOwned;
		if (usable)
		{
			if (selectedIndex == lastSelectedIndex)
			{
				BtnShow = !BtnShow;
			}
			else
			{
				BtnShow = true;
			}
		}
		else
		{
			BtnShow = false;
		}
		ControlBtn(model, child, BtnShow);

		if (lastSelectedIndex >= 0 && lastSelectedIndex != selectedIndex)
		{
			Transform lastChild = scroll.content.GetChild(lastSelectedIndex);
			GarageTankModel lastModel = TankList.GetItem(lastSelectedIndex);
			if (lastChild != null)
			{
				lastModel.Selected = false;
				ControlBtn(lastModel, lastChild, false);
			}
		}
		lastSelectedIndex = selectedIndex;
		AlignItem(child);
		TankList.SelectedItem = null;
		tankInfoMgr.RefreshTankShape();
	}

	/// <summary>
	/// Showing raises the cell's Sibling, hides its blueprint slider and enlarges it by ownership.
	/// Hiding restores the slider, size and Sibling 0.
	/// </summary>
	private void ControlBtn(GarageTankModel model, Transform child, bool visible)
	{
		if (visible)
		{
			model.Sibling = 1;
			child.GetComponentInChildren<Slider>(true).gameObject.SetActive(false);
			model.SelectSize = model.StateId == 2 ? expandSize : oneBtnSize;
		}
		else
		{
			model.Sibling = 0;
			model.SelectSize = originSize;
			child.GetComponentInChildren<Slider>(true).gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// GetWorldCorners returns bottom-left, top-left, top-right, bottom-right, so index 1 is the
	/// top and index 0 the bottom. Overflow above the viewport tweens the content down by the
	/// excess, and overflow below tweens it up. The two checks are independent.
	/// </summary>
	private void AlignItem(Transform item)
	{
		Transform selected = TransformHelper.FindChild(item, "Selected");
		Vector3[] corners = new Vector3[4];
		selected.GetComponent<RectTransform>().GetWorldCorners(corners);
		float top = corners[1].y;
		float bottom = corners[0].y;
		float limitUp = GetAlignLimitUpInWorld();
		float limitDown = GetAlignLimitDownInWorld();
		if (top > limitUp)
		{
			float delta = top - limitUp;
			float contentY = scroll.content.position.y;
			scroll.content.DOMoveY(contentY - delta, duration).SetEase(ease);
		}
		if (bottom < limitDown)
		{
			float delta = limitDown - bottom;
			float contentY = scroll.content.position.y;
			scroll.content.DOMoveY(contentY + delta, duration).SetEase(ease);
		}
	}

	private float GetAlignLimitUpInWorld()
	{
		Vector3[] corners = new Vector3[4];
		scroll.viewport.GetWorldCorners(corners);
		return corners[1].y;
	}

	private float GetAlignLimitDownInWorld()
	{
		Vector3[] corners = new Vector3[4];
		scroll.viewport.GetWorldCorners(corners);
		return corners[0].y;
	}

	/// <summary>
	/// Handler for "SwitchBattleTank": only the model whose tankId equals id is flagged equipped,
	/// and activeIndex follows it.
	/// </summary>
	private void SetIsEquiped(int id)
	{
		IsEquiped = true;
		for (int i = 0; i < TankList.Count; i++)
		{
			GarageTankModel model = TankList.GetItem(i);
			model.IsEquiped = model.tankId == id;
			if (model.IsEquiped)
			{
				activeIndex = i;
			}
		}
		OnSwitchBattleTank();
	}

	/// <summary>
	/// Uses TankGarage's CurrentTankId, not the broadcast id. No tip, sound or tween plays when the
	/// stand has no keeper or lacks a turret or barrel.
	/// </summary>
	private void OnSwitchBattleTank()
	{
		ShowTankHierarchyKeeper tankModel = MonoSingleton<TankGarage>.Inst.Stand.GetComponentInChildren<ShowTankHierarchyKeeper>();
		if (tankModel == null)
		{
			return;
		}
		Sequence sequence = DOTween.Sequence().SetAutoKill(true);
		if (tankModel.Turret == null || tankModel.Barrel == null)
		{
			return;
		}
		int tankId = MonoSingleton<TankGarage>.Inst.CurrentTankId;
		string tankName = LocalizeUtils.GetTankName(tankId);
		MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("SwitchBattleTankTip", tankName), Color.white);
		AudioHelper.PlayClip("SwitchBattleTank", tankModel.transform.position);
		TankType tankType = CfgDataCollection.GetTankEtcInfoCfgData(true).GetTankEtcInfo(tankId).TankType;
		// TD tanks keep the turret still, except tank id 141.
		bool rotateTurret = tankType != TankType.TD || tankId == 141;

		if (rotateTurret)
		{
			// The forward phase tweens from zero to the offsets in parallel, and the appended back
			// phase returns to zero. The turret and barrel move together when the turret rotates.
			sequence.Join(DOTween.To(() => Vector3.zero, x => tankModel.Turret.localEulerAngles = x, turretRotate, forwardDuration).SetEase(forwardEase));
		}
		sequence.Join(DOTween.To(() => Vector3.zero, x => tankModel.Barrel.localEulerAngles = x, barrelRotate, forwardDuration).SetEase(forwardEase));
		if (rotateTurret)
		{
			sequence.Append(tankModel.Turret.DOLocalRotate(Vector3.zero, backDuration, RotateMode.Fast).SetEase(backEase));
			sequence.Join(tankModel.Barrel.DOLocalRotate(Vector3.zero, backDuration, RotateMode.Fast).SetEase(backEase));
		}
		else
		{
			sequence.Append(tankModel.Barrel.DOLocalRotate(Vector3.zero, backDuration, RotateMode.Fast).SetEase(backEase));
		}
	}

	/// <summary>
	/// Called on bring-in and on each "UserProfileUpdate" message, and each call starts a new
	/// coroutine.
	/// </summary>
	private void RefreshTankList()
	{
		StartCoroutine("DoRefreshTankListSmooth");
	}

	public bool IsFinishInit
	{
		get;
		private set;
	}

	/// <summary>
	/// During the first build (IsFinishInit false) each cell waits a frame, spreading the work over
	/// frames, while later refreshes fill every cell in one frame. With 5 tanks there are 6 cells:
	/// cell 0 is hidden and cell 1 shows data 0.
	/// </summary>
	private IEnumerator DoRefreshTankListSmooth()
	{
		yield return Yielders.EndOfFrame;

		GetListSortByOrd();
		int count = tankEtcInfoList.Count;
		count = isOdd ? count + 1 : count;

		for (int i = 0; i < count; i++)
		{
			if (!IsFinishInit)
			{
				yield return Yielders.EndOfFrame;
			}

			GarageTankModel model = UIBinding.UIBindingHelper.GetItem<GarageTankModel>(i, TankList);
			int dataIndex = i;
			model.HideAll = false;
			if (isOdd)
			{
				if (i == 0)
				{
					model.HideAll = true;
					model.index = 0;
					continue;
				}
				dataIndex = dataIndex - 1;
			}

			TankEtcInfo info = tankEtcInfoList[dataIndex];
			int tankId = info.Id;
			int level = tankInfoMgr.GetTankLevel(tankId);
			int ownBp = ProfileMgr.BlueprintProfile.GetOwnBlueprint(tankId);
			int needBp = tankInfoMgr.GetNeedBp(tankId, level);

			model.index = i;
			model.UpgradeGold = tankInfoMgr.GetUpgradeGold(tankId, level);
			model.tankId = tankId;
			model.Icon = UIDataUtils.GetTankBlueprintSpritePath(tankId);
			model.Level = LanguageManager.GetValue("LevelNum", level);
			model.LevelColor = UIDataUtils.GetTankLevelColor(info.TankRarity);

			float staminaTime = 0f;
			model.Stamina = ProfileMgr.TankStaminaProfile.GetStaminaPoint(tankId, out staminaTime);
			// A positive stamina shows the count, and otherwise shows staminaTime formatted. The
			// label's position moves with the case.
			model.StaminaLabel = model.Stamina > 0 ? model.Stamina.ToString() : TimeFormatter.FormatTime(staminaTime, TimeFormatter.TimeUnitType.t1);
			model.StaminaPos = model.Stamina > 0 ? new Vector3(-110f, -40f, 0f) : new Vector3(-110f, 20f, 0f);

			model.BottomIcon = UIDataUtils.GetTankBlueprintBottomSpritePath(info.TankRarity);
			model.Currency = UIDataUtils.GetCurrencySprite(info.Cost.CostType);
			model.Price = info.Cost.Value;
			model.IsEquiped = tankInfoMgr.IsEquiped(tankId);
			if (model.IsEquiped)
			{
				activeIndex = i;
			}

			// StateId 2 means owned, 1 means unlocked but not owned and 0 means locked. Names show
			// only for owned tanks.
			if (tankInfoMgr.IsOwned(tankId))
			{
				model.StateId = 2;
				model.Name = tankInfoMgr.GetTankName(tankId);
			}
			else
			{
				model.Name = string.Empty;
				model.StateId = tankInfoMgr.IsUnlocked(tankId) ? 1 : 0;
			}

			// BpStateId 2 means max level, 1 means enough blueprints for the next level and 0
			// means not enough. It picks the slider's handle and fill icons.
			if (ProfileMgr.TankLevelProfile.IsLevelFull(tankId))
			{
				model.BpStateId = 2;
			}
			else if (ownBp >= needBp)
			{
				model.BpStateId = 1;
			}
			else
			{
				model.BpStateId = 0;
			}

			model.UpgradeProgress = tankInfoMgr.GetUpgradeBlueprintProgress(tankId);
			model.ProgressLabel = string.Format("{0}/{1}", ownBp, needBp);
			model.IsNeedMark = MonoSingleton<MarkUpdata>.Inst.Tank.IsNeedMark(model.tankId);
			if (model.IsNeedMark)
			{
				int mark = MonoSingleton<MarkUpdata>.Inst.Tank[model.tankId];
				model.MarkText = mark == 0 ? LanguageManager.GetValue("Unlocked") : LanguageManager.GetValue("New");
				model.MarkIcon = UIDataUtils.GetTankUnlockOrNewBKG(mark);
			}
			model.NeedAnimation = ownBp >= needBp && ProfileMgr.TankProfile.IsOwned(tankId);
			model.HandleIcon = UIDataUtils.GetBpSliderHandleIcon(model.BpStateId);
			model.FillIcon = UIDataUtils.GetBpSliderFillIcon(model.BpStateId);
		}

		// Only on the first build, frames pass before selection and new-tank scrolling. After
		// those steps the content fades in and the "Circle" child is hidden, once.
		if (!IsFinishInit)
		{
			yield return Yielders.EndOfFrame;
		}
		if (!IsFinishInit)
		{
			yield return Yielders.EndOfFrame;
		}
		InitSelected();
		if (!IsFinishInit)
		{
			yield return Yielders.EndOfFrame;
		}
		ShowNewTank();
		if (!IsFinishInit)
		{
			IsFinishInit = true;
			DOTween.To(() => contentGroup.alpha, v => contentGroup.alpha = v, 1f, 0.5f).SetEase(Ease.Linear);
			transform.Find("Circle").gameObject.SetActive(false);
		}
	}

	private bool HasNewTank()
	{
		return MonoSingleton<MarkUpdata>.Inst.Tank.GetNewestTank() > 0;
	}

	/// <summary>
	/// Animates the scroll to the newest tank's cell. This is skipped when it is the current tank,
	/// when no cell matches it, or when its index equals selectedIndex.
	/// </summary>
	private void ShowNewTank()
	{
		int newestTankId = MonoSingleton<MarkUpdata>.Inst.Tank.GetNewestTank();
		if (newestTankId <= 0)
		{
			return;
		}
		if (newestTankId != MonoSingleton<TankGarage>.Inst.CurrentTankId)
		{
			int targetIndex = selectedIndex;
			for (int i = 0; i < TankList.Count; i++)
			{
				GarageTankModel model = TankList.GetItem(i);
				if (model.tankId == newestTankId)
				{
					targetIndex = model.index;
					break;
				}
			}
			if (targetIndex == selectedIndex)
			{
				return;
			}
			Vector2 pos = GetContentPos(targetIndex);
			scroll.content.DOAnchorPos(pos, duration, false);
		}
	}

	/// <summary>
	/// Is false during a tutorial. Otherwise it is true when the pointer is inside the viewport and
	/// the EventSystem has no selected object. The UI camera comes from the parent canvas and is
	/// cached.
	/// </summary>
	private bool ClickScrollBlank()
	{
		if (TutorialMgr.Inst.IsWork)
		{
			return false;
		}
		if (uiCam == null)
		{
			uiCam = GetComponentInParent<Canvas>().worldCamera;
		}
		bool inViewport = RectTransformUtility.RectangleContainsScreenPoint(scroll.viewport, Input.mousePosition, uiCam);
		bool hasSelected = true;
		if (EventSystem.current.currentSelectedGameObject == null)
		{
			hasSelected = false;
		}
		return inViewport && !hasSelected;
	}

	/// <summary>
	/// Runs only while buttons are shown and no pop page is open. A press and release on blank
	/// viewport within 0.5 s hides the buttons; for example, a press at 10.0 and release at 10.3
	/// gives 0.3. A release elsewhere puts the release time 0.6 after the press, so the test fails.
	/// </summary>
	private void Update()
	{
		if (!BtnShow)
		{
			return;
		}
		if (MonoSingleton<PageCaches>.InstAC.AnyPopPageOn())
		{
			return;
		}
		if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
		{
			if (ClickScrollBlank())
			{
				_clickScrollBlankDownTime = Time.realtimeSinceStartup;
			}
		}
		if (Input.GetMouseButtonUp(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended))
		{
			if (ClickScrollBlank())
			{
				_clickScrollBlankUpTime = Time.realtimeSinceStartup;
			}
			else
			{
				_clickScrollBlankUpTime = _clickScrollBlankDownTime + 0.6f;
			}
		}
		if (_clickScrollBlankUpTime > _clickScrollBlankDownTime && _clickScrollBlankUpTime - _clickScrollBlankDownTime < 0.5f)
		{
			BtnShow = false;
			// Pushing the release time past the window makes one tap hide the buttons only once.
			_clickScrollBlankUpTime = _clickScrollBlankDownTime + 0.6f;
			GarageTankModel model = TankList.GetItem(selectedIndex);
			Transform child = scroll.content.GetChild(selectedIndex);
			ControlBtn(model, child, false);
		}
	}

	/// <summary>
	/// Unsubscribing before clearing stops a selection event from reaching this destroyed page.
	/// </summary>
	public override void OnDestroy()
	{
		base.OnDestroy();
		if (TankList != null)
		{
			TankList.OnItemSelect -= OnItemSelect;
			TankList.Clear();
		}
	}

	/// <summary>
	/// Repeated every second from OnBringIn, it refreshes stamina only on owned cells.
	/// </summary>
	private void RefreshStaminaTime()
	{
		int count = TankList.Count;
		for (int i = 0; i < count; i++)
		{
			GarageTankModel model = TankList.GetItem(i);
			if (model.StateId == 2)
			{
				ITankStaminaProfile profile = ProfileMgr.TankStaminaProfile;
				float staminaTime = 0f;
				model.Stamina = profile.GetStaminaPoint(model.tankId, out staminaTime);
				model.StaminaLabel = model.Stamina > 0 ? model.Stamina.ToString() : TimeFormatter.FormatTime(staminaTime, TimeFormatter.TimeUnitType.t1);
				model.StaminaPos = model.Stamina > 0 ? new Vector3(-110f, -40f, 0f) : new Vector3(-110f, 20f, 0f);
			}
		}
	}

	public override void OnCreate()
	{
		scroll = GetComponentInChildren<ScrollRect>();
		tankInfoMgr = MonoSingleton<TankInfoManager>.Inst;
		TankList.OnItemSelect += OnItemSelect;
	}

	public override void OnBringIn()
	{
		RefreshTankList();
		InvokeRepeating("RefreshStaminaTime", 0f, 1f);
		// These subscriptions are paired with the removals in OnDismiss, where CancelInvoke also
		// stops the stamina timer.
		Messenger<int>.AddListener("SwitchBattleTank", SetIsEquiped);
		Messenger.AddListener("UserProfileUpdate", RefreshTankList);
	}

	public override void OnDismiss()
	{
		CancelInvoke();
		Messenger<int>.RemoveListener("SwitchBattleTank", SetIsEquiped);
		Messenger.RemoveListener("UserProfileUpdate", RefreshTankList);
		base.OnDismiss();
	}

	/// <summary>
	/// Upgrade and info open the same pop page with the selected id.
	/// </summary>
	public void OnTapUpgrade()
	{
		PageMgr.ShowPopPage("PopPage_TankUpgrade", PageParam.Hash(new object[] { "tankId", _selectedTankId }));
	}

	public void OnTapInfo()
	{
		PageMgr.ShowPopPage("PopPage_TankUpgrade", PageParam.Hash(new object[] { "tankId", _selectedTankId }));
	}

	public void OnTapBuy()
	{
		// The flag makes the next InitSelected skip its scroll jump after the purchase refresh.
		tankInfoMgr.keepTankSelect = true;
		PageMgr.ShowPopPage("PopPage_BuyTank", PageParam.Hash(new object[] { "tankId", _selectedTankId }));
	}

	public void OnTapUse()
	{
		// The broadcast also reaches this page's own SetIsEquiped, which updates equipped flags
		// and plays the nudge.
		ProfileMgr.LocalUserProfile.ActiveTank = _selectedTankId;
		Messenger<int>.Broadcast("SwitchBattleTank", _selectedTankId, MessengerMode.DONT_REQUIRE_LISTENER);
	}
}
