/*
 * Presents a pop-up list of tanks that can take a given coat, lets the player pick one, and
 * confirms putting the coat on it. OnBringIn reads the coat id and the optional period and voucher
 * ids from Param. When the coat id is positive, Refresh fills TankList from the "tanks" entry and
 * routes each item's click to OnItemSelect. OnItemSelect toggles the action buttons, moves the
 * selection and button markers onto the clicked item, resizes the marker and scrolls it into view.
 * Update collapses the buttons on a short tap on blank scroll area, and OnDismiss clears the
 * selection and the Param keys this page reads.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UIBinding;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PopPage_SetCoat : AbstractPage
{
    [HeaderAttribute("选中框相关")]
    public ScrollRect scroll;
    public RectTransform selectMark;

    public RectTransform btnMark;

    /// <summary>
    /// Size of selectMark with the action buttons hidden; expandSize is used while they are shown
    /// and is 130 units taller (412 - 282) to make room for them.
    /// </summary>
    public Vector2 originSize = new Vector2(336, 282);
    public Vector2 expandSize = new Vector2(336, 412);
    /// <summary>
    /// Anchored position given to both markers after PlaceBtn reparents them onto the clicked item.
    /// </summary>
    public Vector2 anchorPos = new Vector2(0, 140);

    /// <summary>
    /// Length and easing of the DOTween move AlignItem uses to scroll the content.
    /// </summary>
    public float duration = 0.5f;
    public Ease ease = Ease.OutQuad;

    private readonly UIBinding.Property<string> _privateTitleProperty = new UIBinding.Property<string>();
    private readonly UIBinding.Property<string> _privateTipProperty = new UIBinding.Property<string>();
    private readonly UIBinding.BoolProperty _privateBtnShowProperty = new UIBinding.BoolProperty();
    private readonly UIBinding.IntProperty _privateSelectIndexProperty = new UIBinding.IntProperty();
    private readonly UIBinding.Collection<BlueprintItemMode> _privateTankList = new UIBinding.Collection<BlueprintItemMode>();

    /// <summary>
    /// Start with the release time 0.6 after the press time, so the gap is not under 0.5 and Update
    /// sees no tap until a real press and release are recorded.
    /// </summary>
    private float _clickScrollBlankDownTime = 0f;
    private float _clickScrollBlankUpTime = 0.6f;
    private Camera uiCam;
    /// <summary>
    /// Compared with the currently selected object in OnItemSelect to tell a repeat click from a
    /// new one; _lastClickItem supplies the tank id to ClickInfo, ClickEquip and ExchangeCoat and
    /// is null until the first selection.
    /// </summary>
    private GameObject _lastClickGo;
    private BlueprintItemMode _lastClickItem;
    /// <summary>
    /// Both are -1 when missing from Param, and ExchangeCoat only sends its request when both are 0
    /// or more.
    /// </summary>
    private int periodId;
    private int voucherId;

    private int coatId;
    /// <summary>
    /// Duration in days (ClickEquip multiplies it by 86400 seconds); 0 is shown as forever.
    /// </summary>
    private int sustain;
    private List<int> suitableTanks = new List<int>();

    public string Title
    {
        get
        {
            Property<string> privateTitleProperty = this._privateTitleProperty;
            return privateTitleProperty.GetValue();
        }
        set
        {
            Property<string> privateTitleProperty = this._privateTitleProperty;
            privateTitleProperty.SetValue(value);
        }
    }

    public string Tip
    {
        get
        {
            Property<string> privateTipProperty = this._privateTipProperty;
            return privateTipProperty.GetValue();
        }
        set
        {
            Property<string> privateTipProperty = this._privateTipProperty;
            privateTipProperty.SetValue(value);
        }
    }

    public bool BtnShow
    {
        get
        {
            Property<bool> privateBtnShowProperty = this._privateBtnShowProperty;
            return privateBtnShowProperty.GetValue();
        }
        set
        {
            Property<bool> privateBtnShowProperty = this._privateBtnShowProperty;
            privateBtnShowProperty.SetValue(value);
        }
    }

    public int SelectIndex
    {
        get
        {
            Property<int> privateSelectIndexProperty = this._privateSelectIndexProperty;
            return privateSelectIndexProperty.GetValue();
        }
        set
        {
            Property<int> privateSelectIndexProperty = this._privateSelectIndexProperty;
            privateSelectIndexProperty.SetValue(value);
        }
    }

    public UIBinding.Collection<BlueprintItemMode> TankList
    {
        get
        {
            UIBinding.Collection<BlueprintItemMode> privateTankList = this._privateTankList;
            return privateTankList;
        }
    }

    /// <summary>
    /// SelectIndex -1 means no tank is selected.
    /// </summary>
    public override void OnCreate()
    {
        Title = LanguageManager.GetValue("SelectTank");
        SelectIndex = -1;
    }

    /// <summary>
    /// Needs _lastClickGo to be set. Both markers become children of the clicked item, with scale
    /// and rotation reset so they line up with it. selectMark goes first among the siblings so it
    /// draws behind the item's content, and btnMark goes last so it draws on top.
    /// </summary>
    private void PlaceBtn()
    {
        Transform transform;
        transform = this._lastClickGo.transform;
        Transform ts = (Transform)this.selectMark;
        ts.SetParent(transform);
        this.selectMark.anchoredPosition = anchorPos;
        Transform ts1 = ts;
        ts1.localScale = Vector3.one;
        ts1.localRotation = Quaternion.identity;
        ts1.SetAsFirstSibling();
        ts1.gameObject.SetActive(true);
        Transform ts2 = (Transform)this.btnMark;
        ts2.SetParent(transform);
        this.btnMark.anchoredPosition = anchorPos;
        ts2.localScale = Vector3.one;
        ts2.localRotation = Quaternion.identity;
        ts2.SetAsLastSibling();
    }

    /// <summary>
    /// Clicking the same object again toggles the buttons, while clicking a new one always shows
    /// them and restores the progress bar on the previous item. The clicked item hides its progress
    /// whenever buttons show. Example: click A gives BtnShow true and A.ShowProgress false; click A
    /// again gives BtnShow false and A.ShowProgress true.
    /// </summary>
    private void OnItemSelect(ItemContext itemcontext)
    {
        BlueprintItemMode mode;
        mode = (BlueprintItemMode)itemcontext;
        GameObject go;
        // The object identity comes from the event system's selected object, not from the item
        // context.
        go = EventSystem.current.currentSelectedGameObject;
        if (go == this._lastClickGo)
            BtnShow = !BtnShow;
        else
        {
            BtnShow = true;
            if (this._lastClickItem != null)
                this._lastClickItem.ShowProgress = true;
        }
        this._lastClickGo = go;
        this._lastClickItem = mode;
        mode.ShowProgress = !BtnShow;
        this.SelectIndex = mode.Index;
        this.PlaceBtn();
        if (BtnShow)
            this.selectMark.sizeDelta = expandSize; else
            this.selectMark.sizeDelta = originSize;
        // Runs after the resize so the alignment uses the marker's final height.
        this.AlignItem();
    }

    /// <summary>
    /// True when the pointer lies inside the scroll viewport while the event system has no selected
    /// object. The UI camera is taken from the parent Canvas on the first call and cached.
    /// </summary>
    private bool ClickScrollBlank()
    {
        bool blank, over;
        GameObject go;
        go = EventSystem.current.currentSelectedGameObject;
        if (this.uiCam == null)
            this.uiCam = this.GetComponentInParent<Canvas>().worldCamera;
        blank = RectTransformUtility.RectangleContainsScreenPoint(
            this.scroll.viewport, Input.mousePosition, this.uiCam);
        over = true;
        if (go == null)
            over = false;
        return blank && !over;
    }

    /// <summary>
    /// Works only while the buttons are shown and no other pop page is open. A release on blank
    /// area stamps the release time; any other release pushes it to press time + 0.6 so it cannot
    /// count. Example: press at 10.0 and blank release at 10.3 give a gap of 0.3 &lt; 0.5, so the
    /// buttons collapse; a release at 10.7 does nothing.
    /// </summary>
    private void Update()
    {
        if (this.BtnShow)
        {
            if (MonoSingleton<PageCaches>.InstAC.AnyPopPageOn())
                return;
            if (Input.GetMouseButtonDown(0) ||
                (Input.touchCount >= 1 && Input.GetTouch(0).phase == TouchPhase.Began))
            {
                if (ClickScrollBlank())
                    this._clickScrollBlankDownTime = Time.realtimeSinceStartup;
            }
            if (Input.GetMouseButtonUp(0) ||
                (Input.touchCount >= 1 && Input.GetTouch(0).phase == TouchPhase.Ended))
            {
                if (ClickScrollBlank())
                    this._clickScrollBlankUpTime = Time.realtimeSinceStartup;
                else
                    this._clickScrollBlankUpTime = this._clickScrollBlankDownTime + 0.6f;
            }
            if (this._clickScrollBlankUpTime > this._clickScrollBlankDownTime &&
                this._clickScrollBlankUpTime - this._clickScrollBlankDownTime < 0.5f)
            {
                this.BtnShow = false;
                // Resetting the release time keeps the same tap from collapsing again on later
                // frames.
                this._clickScrollBlankUpTime = this._clickScrollBlankDownTime + 0.6f;
                this.selectMark.sizeDelta = originSize;
                this._lastClickItem.ShowProgress = true;
            }
        }
    }

    /// <summary>
    /// GetWorldCorners returns bottom-left, top-left, top-right, bottom-right, so index 1 is the
    /// marker's top and index 0 its bottom. The content tweens down by any overflow above the
    /// viewport and up by any overflow below. Example: top at 5.2 against a viewport top of 5.0
    /// moves the content down 0.2. A marker taller than the viewport starts both tweens.
    /// </summary>
    private void AlignItem()
    {
        Vector3[] corners;
        float firstY, lastY, limitUp, limitDown;
        corners = new Vector3[4];
        this.selectMark.GetWorldCorners(corners);
        firstY = corners[1].y;
        lastY = corners[0].y;
        limitUp = GetAlignLimitUpInWorld();
        limitDown = GetAlignLimitDownInWorld();
        if (firstY > limitUp)
        {
            float dis;
            Vector3 tmp;
            float y;
            dis = firstY - limitUp;
            tmp = this.scroll.content.position;
            y = tmp.y;
            this.scroll.content.DOMoveY(y - dis, this.duration).SetEase(this.ease);
        }
        if (lastY < limitDown)
        {
            float dis;
            Vector3 tmp;
            float y;
            dis = limitDown - lastY;
            tmp = this.scroll.content.position;
            y = tmp.y;
            this.scroll.content.DOMoveY(y + dis, this.duration).SetEase(this.ease);
        }
    }

    /// <summary>
    /// Top and bottom world y of the viewport, read from the same corner order as AlignItem.
    /// </summary>
    private float GetAlignLimitUpInWorld()
    {
        Vector3[] corners;
        corners = new Vector3[4];
        this.scroll.viewport.GetWorldCorners(corners);
        return corners[1].y;
    }

    private float GetAlignLimitDownInWorld()
    {
        Vector3[] corners;
        corners = new Vector3[4];
        this.scroll.viewport.GetWorldCorners(corners);
        return corners[0].y;
    }

    /// <summary>
    /// sustain defaults to 0, and a missing "tanks" entry leaves TankList untouched. Each item is
    /// fetched by position, given its tank id and set up, and gets its position as Index so
    /// OnItemSelect can report it through SelectIndex.
    /// </summary>
    private void Refresh()
    {
        Title = LanguageManager.GetValue("SelectTank");
        Tip = LanguageManager.GetValue("SelectTankForCoat");
        this.sustain = Param.ContainsKey("sustain") ? (int)Param["sustain"] : 0;
        this.suitableTanks = Param.ContainsKey("tanks") ? (List<int>)Param["tanks"] : null;
        if (this.suitableTanks != null)
        {
            for (int i = 0; i < suitableTanks.Count; i++)
            {
                BlueprintItemMode mode;
                mode = UIBindingHelper.GetItem<BlueprintItemMode>(i, this.TankList);
                mode.TankId = suitableTanks[i];
                mode.ShowProgress = true;
                mode.CanRequest = true;
                mode.SetUp(mode.TankId);
                mode.Index = i;
                mode.OnItemClick = this.OnItemSelect;
            }
        }
    }

    /// <summary>
    /// Without a "coatId" key nothing is read, and a coat id of 0 or less skips Refresh.
    /// </summary>
    public override void OnBringIn()
    {
        if (Param.ContainsKey("coatId"))
        {
            this.coatId = (int)Param["coatId"];
            this.periodId = Param.ContainsKey("periodId") ? (int)Param["periodId"] : -1;
            this.voucherId = Param.ContainsKey("voucherId") ? (int)Param["voucherId"] : -1;
            if (this.coatId > 0)
                Refresh();
        }
    }

    /// <summary>
    /// Hides the marker, clears the selection and removes the keys OnBringIn and Refresh read, so a
    /// later opening does not pick up stale values.
    /// </summary>
    public override void OnDismiss()
    {
        this.SelectIndex = -1;
        this.selectMark.gameObject.SetActive(false);
        this.BtnShow = false;
        this.TankList.SelectedItem = null;
        if (this.Param.ContainsKey("coatId"))
            this.Param.Remove("coatId");
        if (this.Param.ContainsKey("tanks"))
            this.Param.Remove("tanks");
        if (this.Param.ContainsKey("sustain"))
            this.Param.Remove("sustain");
        if (this.Param.ContainsKey("voucherId"))
            this.Param.Remove("voucherId");
        if (this.Param.ContainsKey("periodId"))
            this.Param.Remove("periodId");
    }

    public void OnTapClose()
    {
        this.Hide();
    }

    public void ClickInfo()
    {
        // Uses the tank from the last selection.
        PageMgr.ShowPopPage("Personal_TankInfo", PageParam.Hash("tankId", this._lastClickItem.TankId));
    }

    public void ClickEquip()
    {
        int id;
        string title, message, time;
        id = _lastClickItem.TankId;
        title = LanguageManager.GetValue("Confirm2Use");
        message = string.Empty;
        // Example: sustain 7 formats 604800 seconds; sustain 0 shows the "Forever" text.
        time = sustain > 0 ? TimeFormatter.FormatTime(sustain * 86400,
            TimeFormatter.TimeUnitType.t1) : LanguageManager.GetValue("Forever");
        // If the tank already has this coat available, the message also includes the coat's
        // remaining time on that tank; otherwise it names only the coat, the tank and the new
        // duration.
        if (ProfileMgr.CoatProfile.IsCoatAvailable(id, this.coatId))
            message = LanguageManager.GetValue("ExchangeTip_2",
                LocalizeUtils.GetTankName(id),
                LocalizeUtils.GetPaintingName(this.coatId),
                TimeFormatter.FormatTime(ProfileMgr.CoatProfile.GetCoatLeftTime(id, coatId),
                TimeFormatter.TimeUnitType.t1),
                time);
        else message = LanguageManager.GetValue("ExchangeTip_1",
            LocalizeUtils.GetPaintingName(this.coatId),
            LocalizeUtils.GetTankName(id),
            time);

        // Only the OK button's callback runs ExchangeCoat; Cancel has no action.
        DialogPage.Show(title, message, LanguageManager.GetValue("Cancel"), null,
            LanguageManager.GetValue("Ok"), () =>
            {
                ExchangeCoat();
            },true , null);
    }

    /// <summary>
    /// With both ids present, this records the voucher exchange, sends the FestivalExchange request
    /// with period, voucher and tank id, and sets the coat active locally. The page hides either
    /// way, even when no request was sent.
    /// </summary>
    private void ExchangeCoat()
    {
        int id;
        id = _lastClickItem.TankId;
        if (this.voucherId >= 0 && this.periodId >= 0)
        {
            ProfileMgr.FestivalExchangeProfile.AddExchangeTime(voucherId);
            MonoSingleton<Server>.Inst.HandRequest("FestivalExchange",
               new object[] { this.periodId, this.voucherId, id });
            ProfileMgr.CoatProfile.SetTankActiveCoat(id, coatId);
        }
        this.Hide();
    }
}
