/*
 * Shows a pop-up that lists the player's tanks in two grids: those whose blueprints can be
 * requested as donations (PickList) and those that cannot (BanList). Each rebuild checks every
 * configured tank with CanShow and then CanRequestOnTank, and places it in the next free slot of
 * one list. Tapping a slot moves a shared selection mark and button bar onto it, resizes the mark
 * and scrolls the viewport to keep it visible. A short tap on empty space in the scroll view
 * collapses the buttons again. The request button checks the tank again before sending
 * "DonationRequest" to the server; a "UserProfileUpdate" message rebuilds the grids while the page
 * is open.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UIBinding;

public class PopPage_DonationRequest : AbstractPage
{
    #region UIBinding Properties 

    readonly Property<string> _privateTitleProperty = new Property<string>();

    readonly Property<string> _privateTipProperty = new Property<string>();

    readonly Collection<BlueprintItemMode> _privatePickList = new Collection<BlueprintItemMode>();

    readonly Collection<BlueprintItemMode> _privateBanList = new Collection<BlueprintItemMode>();

    /// <summary>
    /// Slot index of the selected tank within PickList or BanList, matching the child index under
    /// pickTrans or banTrans; -1 means nothing is selected.
    /// </summary>
    readonly IntProperty _privateSelectIndexProperty = new IntProperty();

    readonly BoolProperty _privateCanRequestProperty = new BoolProperty();

    readonly BoolProperty _privateBtnShowProperty = new BoolProperty();

    /// <summary>
    /// Number of non-empty BanList slots, recounted at the end of UpdateGrid.
    /// </summary>
    readonly IntProperty _privateBanCountProperty = new IntProperty();

    public bool BtnShow
    {
        get { return _privateBtnShowProperty.GetValue(); }
        set { _privateBtnShowProperty.SetValue(value); }
    }

    public int BanCount
    {
        get { return _privateBanCountProperty.GetValue(); }
        set { _privateBanCountProperty.SetValue(value); }
    }

    #endregion

    public string Title
    {
        get { return _privateTitleProperty.GetValue(); }
        set { _privateTitleProperty.SetValue(value); }
    }

    public string Tip
    {
        get { return _privateTipProperty.GetValue(); }
        set { _privateTipProperty.SetValue(value); }
    }

    public Collection<BlueprintItemMode> PickList
    {
        get { return _privatePickList; }
    }

    public Collection<BlueprintItemMode> BanList
    {
        get { return _privateBanList; }
    }

    public int SelectIndex
    {
        get { return _privateSelectIndexProperty.GetValue(); }
        set { _privateSelectIndexProperty.SetValue(value); }
    }

    public bool CanRequest
    {
        get { return _privateCanRequestProperty.GetValue(); }
        set { _privateCanRequestProperty.SetValue(value); }
    }

    private int _selectedTankId;

    /// <summary>
    /// Compared by reference with the EventSystem's selected object, so a second tap on the same
    /// slot object toggles the buttons instead of reopening them.
    /// </summary>
    private GameObject _lastClickGo;

    private BlueprintItemMode _lastClickItem;
    #region 

    public RectTransform pickTrans;
    public RectTransform banTrans;

    #endregion

    #region 选中框相关

    [Header("选中框相关")]
    public ScrollRect scroll;
    public RectTransform selectMark;
    public RectTransform btnMark;
    /// <summary>
    /// The selection mark uses originSize while the buttons are hidden and expandSize while they
    /// are shown; AlignItem tweens the scroll content for duration seconds with ease.
    /// </summary>
    public Vector2 originSize = new Vector2(336, 282);
    public Vector2 expandSize = new Vector2(336, 412);
    public Vector2 anchorPos = new Vector2(0, 140);
    public float duration = 0.5f;
    public Ease ease = Ease.OutQuad;
    #endregion

    private float _clickScrollBlankDownTime;
    /// <summary>
    /// Starting 0.6 s after the zero press time keeps the gap out of the under-0.5 s window in
    /// Update, so nothing collapses before the first real press.
    /// </summary>
    private float _clickScrollBlankUpTime = 0.6f;

    /// <summary>
    /// Canvas camera used to test the pointer against the viewport rect; looked up once, on the
    /// first OnBringIn.
    /// </summary>
    private Camera uiCam;

    public override void OnCreate()
    {
        Title = LanguageManager.GetValue("DonationRequestTitle");
        SelectIndex = -1;
    }

    void PlaceBtn(RectTransform root)
    {
        // Needs SelectIndex to be a valid child index of root, since the mark is reparented under
        // that child.
        var aTrans = root.GetChild(SelectIndex);
        selectMark.SetParent(aTrans);
        selectMark.anchoredPosition = anchorPos;
        selectMark.localScale = Vector3.one;
        selectMark.localRotation = Quaternion.identity;
        // First sibling draws the mark behind the slot's content, while btnMark as last sibling
        // draws above it.
        selectMark.SetAsFirstSibling();
        selectMark.gameObject.SetActive(true);
        btnMark.SetParent(aTrans);
        btnMark.anchoredPosition = anchorPos;
        btnMark.localScale = Vector3.one;
        btnMark.localRotation = Quaternion.identity;
        btnMark.SetAsLastSibling();
    }

    void OnItemSelect(ItemContext itemcontext)
    {
        var context = (BlueprintItemMode)itemcontext;

        _selectedTankId = context.TankId;

        GameObject curGo = EventSystem.current.currentSelectedGameObject;
        // The same object tapped again toggles the buttons; a different one always opens them and
        // gives the previously tapped item its progress display back.
        if (curGo == _lastClickGo)
        {
            BtnShow = !BtnShow;
        }
        else
        {
            BtnShow = true;
            if (_lastClickItem != null)
            {
                _lastClickItem.ShowProgress = true;
            }
        }
        _lastClickGo = curGo;
        _lastClickItem = context;
        // The progress display and the button bar take turns: progress hides while the buttons
        // show.
        context.ShowProgress = !BtnShow;

        SelectIndex = context.Index;

        if (context.CanRequest)
        {
            PlaceBtn(pickTrans);
        }
        else
        {
            PlaceBtn(banTrans);
        }

        if (BtnShow)
        {
            selectMark.sizeDelta = expandSize;
        }
        else
        {
            selectMark.sizeDelta = originSize;
        }

        int reason = 0;
        // The page-level CanRequest is recomputed from live profile data rather than copied from
        // the item's flag.
        CanRequest = CanRequestOnTank(_selectedTankId, out reason);

        // Run after the mark's size has been set, because alignment reads the mark's world
        // corners.
        AlignItem();
    }

    bool ClickScrollBlank()
    {
        var curGo = EventSystem.current.currentSelectedGameObject;
        var tag1 = RectTransformUtility.RectangleContainsScreenPoint(scroll.viewport, Input.mousePosition, uiCam);
        var tag2 = true;
        if (curGo == null)
        {
            tag2 = false;
        }
        // True only when the pointer is inside the viewport and the EventSystem has no selected
        // object.
        return tag1 && !tag2;
    }

    void Update()
    {
        if (BtnShow)
        {
            // Input is ignored while AnyPopPageOn reports true.
            if (MonoSingleton<PageCaches>.InstAC.AnyPopPageOn())
            {
                return;
            }

            if (Input.GetMouseButtonDown(0) ||
                (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
            {
                if (ClickScrollBlank())
                {
                    _clickScrollBlankDownTime = Time.realtimeSinceStartup;
                }
            }
            if (Input.GetMouseButtonUp(0) ||
                (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended))
            {
                if (ClickScrollBlank())
                {
                    _clickScrollBlankUpTime = Time.realtimeSinceStartup;
                }
                else
                {
                    // A release outside the blank area pushes the gap to 0.6 s, cancelling the
                    // pending collapse.
                    _clickScrollBlankUpTime = _clickScrollBlankDownTime + 0.6f;
                }
            }
            // Example: press at 10.0 and release at 10.3 gives 0.3 < 0.5, so the buttons collapse;
            // holding until 10.7 gives 0.7 and nothing happens.
            if (_clickScrollBlankUpTime > _clickScrollBlankDownTime && _clickScrollBlankUpTime - _clickScrollBlankDownTime < 0.5f)
            {
                BtnShow = false;
                selectMark.sizeDelta = originSize;
                // Resets the gap to 0.6 s so this branch does not fire again on the next frame.
                _clickScrollBlankUpTime = _clickScrollBlankDownTime + 0.6f;

                _lastClickItem.ShowProgress = true;
            }
        }
    }

    public void OnTapClose()
    {
        Hide();
    }

    public void ClickInfo()
    {
        PageMgr.ShowPopPage("Personal_TankInfo", PageParam.Hash("tankId", _selectedTankId));
    }

    /// <summary>
    /// The reason is the first failed check, in this order: 3 when the league property for the
    /// medal ("p1" for Orid rarity, "p2" otherwise) is zero or less; 4 when the tank's level is
    /// full or its blueprint count has reached the maximum for its rarity and level; 5 when the
    /// tank is not owned. A tank with no config returns false with reason 0.
    /// </summary>
    bool CanRequestOnTank(int tankId, out int reason)
    {
        reason = 0;
        var tankInfo = CfgDataCollection.GetTankEtcInfoCfgData().GetTankEtcInfo(tankId);
        if(tankInfo != null)
        {
            var medal = ProfileMgr.TankMedalProfile.GetMedal();
            var p1 = CfgDataCollection.GetLeagueCfgData().GetProperty(medal, (tankInfo.TankRarity == TankRarity.Orid) ? "p1" : "p2");
            if (p1 <= 0)
            {
                reason = 3;
                return false;
            }

            var blueprint = ProfileMgr.BlueprintProfile.GetOwnBlueprint(tankId);
            var level = ProfileMgr.TankLevelProfile.GetTankLevel(tankId);
            var max = CfgDataCollection.GetTankBlueprintCfgData().GetMaxBlueprint(tankInfo.TankRarity, level);

            if (ProfileMgr.TankLevelProfile.IsLevelFull(tankId) || blueprint >= max)
            {
                reason = 4;
                return false;
            }
            if (!ProfileMgr.TankProfile.IsOwned(tankId))
            {
                reason = 5;
                return false;
            }

            return true;
        }
        return false;

    }

    public void ClickRequest()
    {
        int reason = 0;
        if (!CanRequestOnTank(_selectedTankId, out reason))
        {
            // Reason 0 (no tank config) logs only and shows no tip.
            Debug.Log("不能请求捐赠的原因：" + reason);

            if (reason == 3)
            {
                MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("CanotRequestBpWithLowLevel"), Color.red);
            }
            if (reason == 4)
            {
                MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("CanotRequestBp"), Color.red);
            }
            if (reason == 5)
            {
                MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("NotOwnTank"), Color.red);
            }
            return;
        }

        // The tank is checked again here because profile data may have changed since the list was
        // built.
        MonoSingleton<Server>.Inst.HandRequest("DonationRequest", _selectedTankId);

        GameAnalysis.DonationRequestEvent(_selectedTankId.ToString());
        Hide();
    }

    private void AlignItem()
    {
        var corners = new Vector3[4];
        selectMark.GetWorldCorners(corners);
        // Unity returns corners clockwise from bottom-left, so index 1 is the top edge and index 0
        // the bottom edge.
        var y_up = corners[1].y;
        var y_down = corners[0].y;

        var limitUp = GetAlignLimitUpInWorld();
        var limitDown = GetAlignLimitDownInWorld();

        // Example: mark top at 5.2 and viewport top at 5.0 tweens the content down by 0.2; the
        // second check pushes it up by the same kind of gap at the bottom.
        if (y_up > limitUp)
        {
            var addY = y_up - limitUp;
            var pos = scroll.content.position;
            var curY = pos.y;
            scroll.content.DOMoveY(curY - addY, duration).SetEase(ease);
        }
        if (y_down < limitDown)
        {
            var addY = limitDown - y_down;
            var pos = scroll.content.position;
            var curY = pos.y;
            scroll.content.DOMoveY(curY + addY, duration).SetEase(ease);
        }
    }

    private float GetAlignLimitUpInWorld()
    {
        var corners = new Vector3[4];
        scroll.viewport.GetWorldCorners(corners);
        return corners[1].y;
    }

    private float GetAlignLimitDownInWorld()
    {
        var corners = new Vector3[4];
        scroll.viewport.GetWorldCorners(corners);
        return corners[0].y;
    }

    public override void OnBringIn()
    {
        BtnShow = false;

        if (uiCam == null)
        {
            uiCam = GetComponentInParent<Canvas>().worldCamera;
        }
        // Paired with the removal in OnDismiss; each profile update while the page is open
        // rebuilds the grids and the tip.
        Messenger.AddListener("UserProfileUpdate", OnFinishBringIn);
    }

    public override void OnFinishBringIn()
    {
        StartCoroutine(UpdateGrid());
        GetTip();
    }

    private void GetTip()
    {
        var medal = ProfileMgr.TankMedalProfile.GetMedal();
        var level = CfgDataCollection.GetLeagueCfgData().GetLevel(medal);
        // League levels below 4 show a tip with only "p1"; from level 4 the tip also includes
        // "p2".
        if (level < 4)
        {
            Tip = LanguageManager.GetValue("DonationRequestTip1", level, CfgDataCollection.GetLeagueCfgData().GetProperty(medal, "p1"));
        }
        else
        {
            Tip = LanguageManager.GetValue("DonationRequestTip2", level, CfgDataCollection.GetLeagueCfgData().GetProperty(medal, "p1"), CfgDataCollection.GetLeagueCfgData().GetProperty(medal, "p2"));
        }
    }

    bool CanShow(TankEtcInfo tankEtcInfo)
    {
        var tankId = tankEtcInfo.Id;

        // A tank shows only if its rarity's numeric value is at most 2000 and it passes the check
        // below.
        var tag2 = (int)tankEtcInfo.TankRarity <= 2000;

        bool tag = false;
        // Push tanks need to be open and owned; other tanks only need to be unlocked.
        if (CfgDataCollection.GetTankEtcInfoCfgData().IsPushTank(tankId))
        {
            if (tankEtcInfo.IsOpen && ProfileMgr.TankProfile.IsOwned(tankId))
            {
                tag = true;
            }
        }
        else
        {
            tag = CfgDataCollection.GetTankEtcInfoCfgData().IsTankUnlocked(tankEtcInfo.Id);
        }
        if(tag && tag2)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    private IEnumerator UpdateGrid()
    {
        yield return Yielders.EndOfFrame;

        var tankEtcInfos = CfgDataCollection.GetTankEtcInfoCfgData().GetAllTankInfo();
        var list = new List<int>();
        foreach (var item in tankEtcInfos)
        {
            if (CanShow(item))
            {
                list.Add(item.Id);
            }
        }

        var count = list.Count;

        var pickIndex = 0;
        var banIndex = 0;
        // Each pass fills exactly one slot in one of the two lists, so the loop runs once per
        // listed tank; here count equals list.Count, so the index below is just i.
        for (int i = 0; pickIndex + banIndex < count; i++)
        {
            var tankId = list[i - (count - list.Count)];
            int reason = 0;
            var bl = CanRequestOnTank(tankId, out reason);

            if (bl)
            {
                var item = UIBindingHelper.GetItem<BlueprintItemMode>(pickIndex, PickList);
                item.SetUp(tankId);
                item.CanRequest = bl;
                item.Index = pickIndex;
                item.ShowProgress = true;
                item.OnItemClick = OnItemSelect;

                pickIndex++;
            }
            else
            {
                var item = UIBindingHelper.GetItem<BlueprintItemMode>(banIndex, BanList);
                item.SetUp(tankId);
                item.CanRequest = bl;
                item.Index = banIndex;
                item.ShowProgress = true;
                item.OnItemClick = OnItemSelect;

                banIndex++;
            }

            // When the last tank has been placed, slots left over from an earlier, longer rebuild
            // are set empty instead of removed.
            if (pickIndex + banIndex >= count)
            {
                for (int ii = pickIndex; ii < PickList.Count; ii++)
                {
                    PickList.GetItem(ii).SetUpEmpty();
                }
                for (int ii = banIndex; ii < BanList.Count; ii++)
                {
                    BanList.GetItem(ii).SetUpEmpty();
                }
            }
        }
        var r = 0;
        for (int i = 0; i < BanList.Count; i++)
        {
            var en = BanList.GetItem(i).IsEmpty;
            if (!en)
            {
                r++;
            }
        }
        // BanCount is written only when the count changes.
        if(BanCount != r)
        {
            BanCount = r;
        }
        // Keeps an existing selection attached to its tank after the lists are reordered.
        if (SelectIndex >= 0)
        {
            RefreshSelection();
        }
    }

    /// <summary>
    /// Moves the selection mark to the slot that now holds the selected unit, or clears the
    /// selection when that unit is no longer listed.
    /// </summary>
    private void RefreshSelection()
    {
        int reason = 0;
        // Remembers which list held the tank before, so a move between lists is detected as a
        // changed slot.
        bool couldRequest = CanRequest;
        CanRequest = CanRequestOnTank(_selectedTankId, out reason);
        var list = CanRequest ? PickList : BanList;
        for (int i = 0; i < list.Count; i++)
        {
            var item = list.GetItem(i);
            if (!item.IsEmpty && item.TankId == _selectedTankId)
            {
                // A unit that moved to another slot is not the object tapped last, so a tap on
                // its new slot opens the buttons rather than toggling them.
                if (item.Index != SelectIndex || CanRequest != couldRequest)
                {
                    _lastClickGo = null;
                }
                _lastClickItem = item;
                item.ShowProgress = !BtnShow;
                SelectIndex = item.Index;
                PlaceBtn(CanRequest ? pickTrans : banTrans);
                return;
            }
        }
        // The tank is gone from its list, so the mark is hidden and the buttons closed, the same
        // state OnDismiss leaves.
        _lastClickGo = null;
        SelectIndex = -1;
        selectMark.gameObject.SetActive(false);
        BtnShow = false;
    }

    public override void OnDismiss()
    {
        // SelectedItem on both lists is cleared so the next showing starts with no slot
        // highlighted.
        Messenger.RemoveListener("UserProfileUpdate", OnFinishBringIn);

        SelectIndex = -1;

        selectMark.gameObject.SetActive(false);
        BtnShow = false;
        BanList.SelectedItem = null;
        PickList.SelectedItem = null;
    }

}
