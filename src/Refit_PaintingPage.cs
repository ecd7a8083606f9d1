/*
 * Shows the paint schemes that fit the current garage tank in three bound grids (common, VIP and
 * time-limited), lets the player preview one on the tank, and offers buy and use buttons under the
 * selected cell. OnCreate caches the managers and hooks OnItemSelect to all three collections.
 * OnBringIn runs Refresh, which calls Init (and InitData when the tank changed) and then
 * RefreshModel for each id list, and it starts a once-per-second countdown refresh. Selecting a
 * cell updates the bound properties, resizes and scrolls to the cell, moves the button panel into
 * it and retextures the tank through SetCoat. OnDismiss restores the equipped coat unless a
 * preview is being kept.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Page for TankChange UI Refited
/// </summary>
public class Refit_PaintingPage : AbstractPage
{
    #region UI Binding Context
    /// <summary>
    /// Backing stores for the bound properties below. The typed property subclasses are read and
    /// written through Property&lt;T&gt; casts in the getters and setters.
    /// </summary>
    private readonly UIBinding.Property<string>      _privateNameProperty = new UIBinding.Property<string>();
    private readonly UIBinding.Property<string>      _privateEffectProperty = new UIBinding.Property<string>();
    private readonly UIBinding.BoolProperty          _privateHasEffectProperty = new UIBinding.BoolProperty();
    private readonly UIBinding.Vector3Property       _privateMinSizeProperty = new UIBinding.Vector3Property();
    /// <summary>
    /// RefreshModel sets 0 when the coat is not available, 1 when it is owned with a non-negative
    /// left time, and 2 for a permanent coat or the base coat (id 0).
    /// </summary>
    private readonly UIBinding.IntProperty           _privateStateIdProperty = new UIBinding.IntProperty(); //0时间商品已到期，1时间商品未到期 2非时间商品
    private readonly UIBinding.BoolProperty          _privateBtnShowProperty = new UIBinding.BoolProperty();
    private readonly UIBinding.BoolProperty          _privateCanBuyProperty = new UIBinding.BoolProperty();
    private readonly UIBinding.BoolProperty          _privateIsEquipedProperty = new UIBinding.BoolProperty();
    private readonly UIBinding.BoolProperty          _privateHasTimedProperty = new UIBinding.BoolProperty();
    /// <summary>
    /// Filled index by index by RefreshModel from the matching id list. Entries with ID -1 are only
    /// padding cells.
    /// </summary>
    private readonly UIBinding.Collection<PaintingModel>    _privateCommonList = new UIBinding.Collection<PaintingModel>();
    private readonly UIBinding.Collection<PaintingModel>    _privateVipList = new UIBinding.Collection<PaintingModel>();
    private readonly UIBinding.Collection<PaintingModel>    _privateTimedList = new UIBinding.Collection<PaintingModel>();

    #region UI Bindings

    /// <summary>
    /// Name
    /// </summary>
    public string Name
    {
        get
        {
            return _privateNameProperty.GetValue();
        }
        set
        {
            _privateNameProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Efffect
    /// </summary>
    public string Effect
    {
        get
        {
            return _privateEffectProperty.GetValue();
        }
        set
        {
            _privateEffectProperty.SetValue(value);
        }
    }
    /// <summary>
    /// 是否有提升属性
    /// </summary>
    public bool HasEffect
    {
        get
        {
            return (_privateHasEffectProperty as UIBinding.Property<bool>).GetValue();
        }
        set
        {
            (_privateHasEffectProperty as UIBinding.Property<bool>).SetValue(value);
        }
    }
    /// <summary>
    /// MinSize
    /// </summary>
    public Vector3 MinSize
    {
        get
        {
            return (_privateMinSizeProperty as UIBinding.Property<Vector3>).GetValue();
        }
        set
        {
            (_privateMinSizeProperty as UIBinding.Property<Vector3>).SetValue(value);
        }
    }
    /// <summary>
    /// StateId
    /// </summary>
    public int StateId
    {
        get
        {
            return (_privateStateIdProperty as UIBinding.Property<int>).GetValue();
        }
        set
        {
            (_privateStateIdProperty as UIBinding.Property<int>).SetValue(value);
        }
    }
    /// <summary>
    /// 显示解锁按钮
    /// </summary>
    public bool BtnShow
    {
        get
        {
            return (_privateBtnShowProperty as UIBinding.Property<bool>).GetValue();
        }
        set
        {
            (_privateBtnShowProperty as UIBinding.Property<bool>).SetValue(value);
        }
    }
    /// <summary>
    /// 可购买
    /// </summary>
    public bool CanBuy
    {
        get
        {
            return (_privateCanBuyProperty as UIBinding.Property<bool>).GetValue();
        }
        set
        {
            (_privateCanBuyProperty as UIBinding.Property<bool>).SetValue(value);
        }
    }
    /// <summary>
    /// 是否装备中
    /// </summary>
    public bool IsEquiped
    {
        get
        {
            return (_privateIsEquipedProperty as UIBinding.Property<bool>).GetValue();
        }
        set
        {
            (_privateIsEquipedProperty as UIBinding.Property<bool>).SetValue(value);
        }
    }
    /// <summary>
    /// 是否有Timed中的涂装
    /// </summary>
    public bool HasTimed
    {
        get
        {
            return (_privateHasTimedProperty as UIBinding.Property<bool>).GetValue();
        }
        set
        {
            (_privateHasTimedProperty as UIBinding.Property<bool>).SetValue(value);
        }
    }
    /// <summary>
    /// CommonList
    /// </summary>
    public UIBinding.Collection<PaintingModel>  CommonList
    {
        get
        {
            return _privateCommonList;
        }
    }
    /// <summary>
    /// VipList
    /// </summary>
    public UIBinding.Collection<PaintingModel>  VipList
    {
        get
        {
            return _privateVipList;
        }
    }
    /// <summary>
    /// TimedList
    /// </summary>
    public UIBinding.Collection<PaintingModel>  TimedList
    {
        get
        {
            return _privateTimedList;
        }
    }
    /// <summary>
    /// CurSelectCoatId
    /// </summary>
    public int CurSelectCoatId
    {
        get { return _curSelectCoatId; }
        // Besides the field, the setter writes the id into TankInfoManager.curSelectedCoatId and
        // refreshes Name and Effect. It does not repaint the tank; SetCoat must be called for
        // that.
        set
        {
            _curSelectCoatId = value;
            tankInfoMgr.curSelectedCoatId = _curSelectCoatId;
            if (_curSelectCoatId > 0)
            {
                this.HasEffect = true;
                this.Name = LocalizeUtils.GetPaintingName(_curSelectCoatId);
                CoatCfgInfo info = coatCfg.GetCoatCfgInfo(_curSelectCoatId);
                // For example, an effectValue of 0.155 gives FloorToInt(15.5) = 15, which shows as
                // "<attribute name> +15%".
                this.Effect = string.Format("{0} +{1}", LocalizeUtils.GetTankAttrName(info.effectType),
                    Mathf.FloorToInt(info.effectValue * 100f) + "%");
            }
            else
            {
                // Ids of 0 or below, such as the base coat, show the localized base name with no
                // effect line.
                this.Name = LanguageManager.GetValue("BasePainting");
                this.HasEffect = false;
                this.Effect = string.Format("");
            }
        }
    }
    #endregion
    #endregion

    #region 选中框相关
    [Header("选中框相关")]
    public Transform btns;
    /// <summary>
    /// Cell sizes used for the selected item: originSize when the button panel is hidden,
    /// middleSize when the panel shows for a coat whose StateId is not 1, and largeSize when it
    /// shows for a timed coat that is owned.
    /// </summary>
    public Vector2 originSize = new Vector2(330f,240f);
    public Vector2 middleSize = new Vector2(330f, 310f);
    public Vector2 largeSize = new Vector2(330f, 380f);
    #endregion

    #region Layout相关
    [Header("Layout相关")]
    public ScrollRect scroll;
    public LayoutElement commonLayout;
    public LayoutElement vipLayout;
    public LayoutElement timedLayout;

    /// <summary>
    /// 根据Grid数量调整layout的大小
    /// </summary>
    void ChangeLayoutMinSize(int count, LayoutElement layout)
    {
        if (layout != null)
        {
            GridLayoutGroup grid = layout.GetComponent<GridLayoutGroup>();
            if (grid != null)
            {
                // Integer division, so a count of 6 with a constraintCount of 2 gives 3 rows and a
                // height of 3 × (cellY + spacingY) plus the top and bottom padding. A trailing
                // partial row is dropped, but InitData pads every list to an even length.
                int column = count / grid.constraintCount;
                float height = (grid.cellSize.y + grid.spacing.y) * column + grid.padding.top + grid.padding.bottom;
                layout.minHeight = height;
            }
        }
    }
    #endregion

    #region 自适应边界动画参数
    [Header("自适应边界动画参数")]
    public float duration = 0.5f;
    public Ease ease = Ease.OutQuad;
    #endregion

    private int tankId;
    private int _curSelectCoatId;
    private TankInfoManager tankInfoMgr;
    private ICoatProfile coatProfile;
    private ICoatCfgData coatCfg;
    private PaintingModel selectModel;
    private Transform selectTrans;
    private Camera uiCam;
    private int _detailPropertyToID;

    private List<int> commonIdList = new List<int>();
    private List<int> vipIdList = new List<int>();
    private List<int> timedIdList = new List<int>();

    /// <summary>
    /// PlaceButton移动
    /// </summary>
    void AlignItem(Transform item)
    {
        // Measures the item's "Selected" child in world space. GetWorldCorners returns
        // bottom-left, top-left, top-right and bottom-right, so index 1 is the top edge and index
        // 0 is the bottom edge.
        Transform selected = TransformHelper.FindChild(item, "Selected");
        Vector3[] corners = new Vector3[4];
        selected.GetComponent<RectTransform>().GetWorldCorners(corners);

        float itemUp = corners[1].y;
        float itemDown = corners[0].y;

        float up = GetAlignLimitUpInWorld();
        float down = GetAlignLimitDownInWorld();

        // If the top sticks out above the viewport, the content is tweened down by the overshoot.
        // For example, itemUp 5.2 against up 5.0 moves the content from y to y − 0.2.
        if (itemUp > up)
        {
            float delta = itemUp - up;
            float y = scroll.content.position.y;
            scroll.content.DOMoveY(y - delta, duration).SetEase(ease);
        }
        // If the bottom sticks out below the viewport, the content is tweened up by the gap. When
        // an item is taller than the viewport, both branches can start a tween.
        if (itemDown < down)
        {
            float delta = down - itemDown;
            float y = scroll.content.position.y;
            scroll.content.DOMoveY(y + delta, duration).SetEase(ease);
        }
    }
    /// <summary>
    /// 在以世界坐标形式得到Scroll的Up极限
    /// </summary>
    float GetAlignLimitUpInWorld()
    {
        Vector3[] corners = new Vector3[4];
        scroll.viewport.GetWorldCorners(corners);
        // Index 1 is the viewport's top-left corner, so its y is the top edge.
        return corners[1].y;
    }
    /// <summary>
    /// 在以世界坐标形式得到Scroll的Down极限
    /// </summary>
    float GetAlignLimitDownInWorld()
    {
        Vector3[] corners = new Vector3[4];
        scroll.viewport.GetWorldCorners(corners);
        // Index 0 is the bottom-left corner, so its y is the bottom edge.
        return corners[0].y;
    }
    /// <summary>
    /// 放置按钮到指定物体下
    /// </summary>
    void PlaceButton(Transform tran)
    {
        if (btns != null)
        {
            // SetParent(Transform) keeps the world transform, which is why scale and rotation are
            // reset afterwards. The offset uses the common grid's cell height for cells in all
            // three lists, so the panel sits half a cell below the cell's anchor.
            btns.SetParent(tran);
            GridLayoutGroup grid = commonLayout.GetComponent<GridLayoutGroup>();
            btns.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -grid.cellSize.y / 2f);
            btns.localScale = Vector3.one;
            btns.localRotation = Quaternion.identity;
        }
    }
    /// <summary>
    /// Item选中回调
    /// </summary>
    public void OnItemSelect(UIBinding.ItemContext itemContext)
    {
        // Handles a click from any of the three collections. The order of steps matters: the state
        // and size are set first, then the panel is placed and the view aligned, then the previous
        // selection is updated and the tank repainted.
        PaintingModel item = itemContext as PaintingModel;
        item.Selected = true;
        CurSelectCoatId = item.ID;
        StateId = item.StateId;
        IsEquiped = item.IsEquiped;
        //处理结束时间
        CoatCfgEtcInfo etcInfo = new CoatCfgEtcInfo();
        // The base coat (id 0) is not looked up in the config, so a default CoatCfgEtcInfo stands
        // in for it.
        if (item.ID > 0)
        {
           etcInfo = coatCfg.GetCoatCfgInfo(item.ID).etcInfo;
        }
        //选择相同时取反,否则显示
        if (selectModel == item)
        {
            // Clicking the already selected cell toggles the panel; clicking a different cell
            // always opens it.
            BtnShow = !BtnShow;
        }
        else
        {
            BtnShow = true;
        }
        //通过Vip剪枝
        if ((RequireVip(item.ID) && !ProfileMgr.VipProfile.IsVip())    //免费则进行剪枝
            || item.TimedMiss || (!item.TimedMiss && etcInfo.timeLimit == 1 && etcInfo.endTime < MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime))
        {
            CanBuy = false;
        }
        else
        {
            CanBuy = true;
        }
        //SelectSize改变
        if (BtnShow)
        {
            if (item.StateId != 1)       //未购买
            {
                item.SelectSize = middleSize;
            }
            else        //已购买
            {
                item.SelectSize = largeSize;
            }
        }
        else
        {
            item.SelectSize = originSize;
        }
        //放置Button
        selectTrans = EventSystem.current.currentSelectedGameObject.transform;
        PlaceButton(selectTrans);
        //自动调整位置
        if (selectTrans != null)
        {
            AlignItem(selectTrans);
        }
        //selectModel更新
        if (selectModel != item)
        {
            if (selectModel != null)
            {
                // The previous model is deselected only when a different cell was chosen, so
                // reselecting the same cell keeps it marked as selected.
                selectModel.Selected = false;
            }
            selectModel = item;
        }
        //Coat涂装
        SetCoat();
        //重置Collection记录
        CommonList.SelectedItem = null;
        VipList.SelectedItem = null;
        TimedList.SelectedItem = null;
        // Opening the cell clears its "new" mark.
        item.IsNeedMark = false;
    }
    /// <summary>
    /// 查询涂装id是否需要vip
    /// </summary>
    bool RequireVip(int id)
    {
        CoatCfgInfo info = coatCfg.GetCoatCfgInfo(id);
        // Ids with no config entry, for example the -1 padding, count as not requiring VIP.
        if (info == null)
        {
            return false;
        }
        if (info.etcInfo.vip == 1)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 点击了没有任何东西的空白
    /// </summary>
    private bool ClickScrollBlank()
    {
        if (uiCam == null)
        {
            // The world camera of the parent canvas is looked up on first use and then cached.
            uiCam = GetComponentInParent<Canvas>().worldCamera;
        }
        bool contains =  RectTransformUtility.RectangleContainsScreenPoint(scroll.viewport, Input.mousePosition, uiCam);
        bool hasClickItem = true;
        if (EventSystem.current.currentSelectedGameObject == null)
        {
            hasClickItem = false;
        }
        // A blank click means the pointer is inside the scroll viewport while the EventSystem has
        // nothing selected.
        return contains && !hasClickItem;
    }
    private float _clickScrollBlankDownTime = 0f;
    /// <summary>
    /// Starting the release time 0.6 s after the press time keeps the close condition in LateUpdate
    /// false until a real press and release happen.
    /// </summary>
    private float _clickScrollBlankUpTime = 0.6f;
    void LateUpdate()
    {
        //点击空白关闭Button
        if (BtnShow)
        {
            // While any pop-up page is open, taps are ignored so the panel stays open behind it.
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
                else        //否则
                {
                    // A release outside blank space pushes the release time to press + 0.6, which
                    // cancels a pending close.
                    _clickScrollBlankUpTime = _clickScrollBlankDownTime + 0.6f;
                }
            }
            // The panel closes only on a short tap on blank space. For example, a press at 10.0
            // and a release at 10.3 give 0.3 < 0.5, so it closes. The release time is then reset
            // so the condition does not fire again on the next frame.
            if (_clickScrollBlankUpTime > _clickScrollBlankDownTime 
                && (_clickScrollBlankUpTime - _clickScrollBlankDownTime) < 0.5f)
            {
                BtnShow = false;
                _clickScrollBlankUpTime = _clickScrollBlankDownTime + 0.6f;
                selectModel.SelectSize = originSize;
            }
        }
    }
    /// <summary>
    /// 数据初始化
    /// </summary>
    void InitData()
    {
        // Splits every coat that fits this tank into one of three lists. The time-limited check
        // comes before the VIP check, so a coat with both flags goes to the timed list. The common
        // list always starts with the base coat, id 0.
        List<int> ids = coatCfg.AllCoat;
        int length = ids.Count;
        commonIdList.Clear();
        vipIdList.Clear();
        timedIdList.Clear();
        commonIdList.Add(0);
        for (int i = 0; i < ids.Count; i++)
        {
            int id = ids[i];
            var info = coatCfg.GetCoatCfgInfo(id);
            if (info.IsSuitTank(tankId))
            {
                DateTime now = MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime;
                if (info.etcInfo.timeLimit == 1)       //限时商品
                {
                    // A time-limited coat is listed if the player has it for this tank, if its
                    // start time has been reached, or if the config reports it open now.
                    if (coatProfile.IsCoatAvailable(tankId, id) || info.etcInfo.startTime <= now || info.IsOpen(now))
                    {
                        timedIdList.Add(id);
                    }
                }
                else if (info.etcInfo.vip == 1)
                {
                    vipIdList.Add(id);
                }
                else
                {
                    commonIdList.Add(id);
                }
            }
        }
        // Each list is reversed and, when its length is odd, gets a -1 padding cell at the front
        // so the grid fills completely. For example, common [0, 3, 5] becomes [5, 3, 0] and then
        // [-1, 5, 3, 0], putting the base coat last.
        timedIdList.Reverse();
        if (timedIdList.Count % 2 != 0)
        {
            timedIdList.Insert(0, -1);
        }
        commonIdList.Reverse();
        if (commonIdList.Count % 2 != 0)
        {
            commonIdList.Insert(0, -1);
        }
        vipIdList.Reverse();
        if (vipIdList.Count % 2 != 0)
        {
            vipIdList.Insert(0, -1);
        }
    }
    /// <summary>
    /// 初始化
    /// </summary>
    void Init()
    {
        //初始化
        selectModel = null;
        BtnShow = false;
        // The id lists are rebuilt only when the garage tank differs from the cached tankId, and
        // the selection then resets to the tank's active coat.
        if (tankId != MonoSingleton<TankGarage>.Inst.CurrentTankId)
        {
            tankId = MonoSingleton<TankGarage>.Inst.CurrentTankId;
            InitData();
            CurSelectCoatId = coatProfile.GetTankActiveCoat(tankId);
        }
        else
        {
            // For the same tank, the previous selection is kept only when TankInfoManager asks to
            // keep the coat preview.
            CurSelectCoatId = tankInfoMgr.keepCoatPreview ? CurSelectCoatId : coatProfile.GetTankActiveCoat(tankId);
        }
        //处理Layout占用空间问题
        if(timedIdList.Count > 0)
        {
            // HasTimed is bound by the UI and tells it whether any time-limited coats exist.
            HasTimed = true;
        }
        else
        {
            HasTimed = false;
        }
        // The layout heights have to follow the id list lengths, padding included, so the grids
        // reserve room for every cell.
        ChangeLayoutMinSize(timedIdList.Count, timedLayout);
        ChangeLayoutMinSize(commonIdList.Count, commonLayout);
        ChangeLayoutMinSize(vipIdList.Count, vipLayout);
    }
    /// <summary>
    /// 刷新数据层
    /// </summary>
    private void RefreshModel(List<int> list, UIBinding.Collection<PaintingModel> collection)
    {
        // The equipped coat is read once per list and compared against each id.
        int coatId = coatProfile.GetTankActiveCoat(tankId);     //当前装备中的涂装
        for (int i = 0, length = list.Count; i < length; i++)
        {
            // Fetches the model at index i of the bound collection and rewrites it from the id
            // list.
            PaintingModel model = UIBinding.UIBindingHelper.GetItem<PaintingModel>(i, collection);
            int id = list[i];
            model.ID = id;
            model.SelectSize = originSize;
            //选择状态
            model.Selected = id == CurSelectCoatId;
            if (id == -1)       //空缺补齐
            {
                // For padding cells, every field other than ID, SelectSize and Selected is left as
                // it was.
                continue;
            }
            if (id == 0)            //基础涂装
            {
                //基础状态
                model.StateId = 2;
                //装备
                model.IsEquiped = coatId == id;
                // After Init clears selectModel, it is re-pointed at whichever model matches the
                // current selection.
                if (selectModel == null && id == CurSelectCoatId)
                {
                    selectModel = model;
                }
            }
            else
            {
                CoatCfgEtcInfo etcInfo = coatCfg.GetCoatCfgInfo(id).etcInfo;    //限时专属涂装处理
                bool isAvailable = coatProfile.IsCoatAvailable(tankId, id);
                // A coat is marked missed when it is time-limited, not available to this tank, and
                // past its end time.
                if (etcInfo.timeLimit == 1 && !isAvailable && etcInfo.endTime < MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime)
                {
                    model.TimedMiss = true;
                    model.TimedName = LocalizeUtils.GetPaintingDetail(id);
                }
                else
                {
                    model.TimedMiss = false;
                    model.TimedName = string.Empty;
                }
                if (!isAvailable)     //未购买
                {
                    model.StateId = 0;
                }
                else     //购买
                {
                    double leftTime = coatProfile.GetCoatLeftTime(tankId, id);
                    // A negative left time means a permanent purchase. Any other value is a rental
                    // whose countdown RefreshCountdown keeps updating.
                    if (leftTime < 0)   //永久
                    {
                        model.StateId = 2;
                        model.CountDown = LanguageManager.GetValue("Forever");
                    }
                    else        //限定
                    {
                        model.StateId = 1;
                        model.CountDown = TimeFormatter.FormatTime(leftTime);
                    }
                }
                CoatCfgInfo info = coatCfg.GetCoatCfgInfo(id);
                model.Icon = UIDataUtils.GetPaintingIconName(id);
                model.IsEquiped = coatId == id;
                if (selectModel == null && id == CurSelectCoatId)
                {
                    selectModel = model;
                }
                model.CostIcon = UIDataUtils.GetCurrencySprite(info.commonPriceType);
                // The price shown is taken from the first goods entry, priced for this tank.
                model.CostValue = info.goodsList[0].GetRealPrice(tankId);
                model.IsNeedMark = MonoSingleton<MarkUpdata>.Inst.Coat.IsNeedMark(id);
            }
        }
    }
    /// <summary>
    /// 每秒刷新
    /// </summary>
    void RefreshPerSec()
    {
        RefreshCountdown(TimedList);
        RefreshCountdown(CommonList);
        RefreshCountdown(VipList);
    }
    /// <summary>
    /// 只刷新倒计时
    /// </summary>
    void RefreshCountdown(UIBinding.Collection<PaintingModel> collection)
    {
        // Only StateId 1 (timed and owned) models are updated. When such a coat stops being
        // available, its state drops to 0, and if it was equipped the tank's active coat is set
        // back to the base coat, 0.
        for (int i = 0, length = collection.Count; i < length; i++)
        {
            PaintingModel model = collection.GetItem(i);
            if (model.StateId == 1)
            {
                double leftTime = coatProfile.GetCoatLeftTime(tankId, model.ID);
                model.CountDown = TimeFormatter.FormatTime(leftTime);
                if (!coatProfile.IsCoatAvailable(tankId, model.ID))
                {
                    model.StateId = 0;
                    if (model.IsEquiped)
                    {
                        coatProfile.SetTankActiveCoat(tankId, 0);       //设置失效
                    }
                }
            }
        }
    }
    /// <summary>
    /// 刷新
    /// </summary>
    void Refresh()
    {
        // Init must run first so that the id lists, CurSelectCoatId and a cleared selectModel are
        // ready before the models are rebuilt.
        Init();
        RefreshModel(commonIdList, CommonList);
        RefreshModel(vipIdList, VipList);
        RefreshModel(timedIdList, TimedList);
    }
    /// <summary>
    /// 刷新装备中状态
    /// </summary>
    private void RefreshEquiped()
    {
        for (int i = 0, l = CommonList.Count; i < l; i++)
        {
            PaintingModel model = CommonList.GetItem(i);
            // Equipped flags are recomputed against the profile's active coat for every cell in
            // all three lists.
            model.IsEquiped = model.ID == coatProfile.GetTankActiveCoat(tankId);
        }
        for (int i = 0, l = VipList.Count; i < l; i++)
        {
            PaintingModel model = VipList.GetItem(i);
            model.IsEquiped = model.ID == (coatProfile.GetTankActiveCoat(tankId));
        }
        for (int i = 0, l = TimedList.Count; i < l; i++)
        {
            PaintingModel model = TimedList.GetItem(i);
            model.IsEquiped = model.ID == (coatProfile.GetTankActiveCoat(tankId));
        }
        // The page-level IsEquiped mirrors the selected model so the buttons match it.
        IsEquiped = selectModel.IsEquiped;
    }
    /// <summary>
    /// 渲染涂装
    /// </summary>
    void SetCoat()
    {
        // The tank's renderers are reached through the hierarchy keeper under the garage. If no
        // keeper exists, nothing is painted.
        BaseTankHierarchyKeeper keeper = MonoSingleton<TankGarage>.Inst.GetComponentInChildren<BaseTankHierarchyKeeper>();
        if (keeper == null)
        {
            return;
        }
        Texture t = null;
        if (_curSelectCoatId > 0)
        {
            // The texture key is the id padded to two digits, so 7 becomes "07" and 12 stays "12".
            string str = _curSelectCoatId.ToString().PadLeft(2, '0');
            t = Loader.CoatLoader(str);
            // If the texture fails to load, the coat renderers keep whatever camouflage they had.
            if(t != null)
            {
                foreach (Renderer r in keeper.CoatRenderers)
                {
                    r.material.EnableKeyword("_CAMOUFLAGE");
                    // Renderer.material gives each renderer its own material instance, so the
                    // keyword and the detail albedo texture change only this tank.
                    r.material.SetTexture(_detailPropertyToID, t);
                }
            }
        }
        else
        {
            foreach (Renderer r in keeper.CoatRenderers)
            {
                r.material.DisableKeyword("_CAMOUFLAGE");
            }
        }
        // Renderers outside the coat set always have the camouflage keyword turned off.
        foreach (Renderer r in keeper.OtherRenderers)
        {
            r.material.DisableKeyword("_CAMOUFLAGE");
        }
    }

    #region AbstractPage
    public override void OnDestroy()
    {
        // Unhooks the selection handler added in OnCreate and empties each collection.
        if (CommonList != null)
        {
            CommonList.OnItemSelect -= OnItemSelect;
            CommonList.Clear();
        }
        if (VipList != null)
        {
            VipList.OnItemSelect -= OnItemSelect;
            VipList.Clear();
        }
        if (TimedList != null)
        {
            TimedList.OnItemSelect -= OnItemSelect;
            TimedList.Clear();
        }
    }
    public override void OnBringIn()
    {
        // Builds everything before the per-second refresh starts, and that refresh's first run
        // happens immediately.
        Refresh();
        InvokeRepeating("RefreshPerSec", 0f, 1f);
        // A profile update rebuilds the whole page, while an ActiveCoat message only recomputes
        // the equipped flags.
        Messenger.AddListener("UserProfileUpdate", Refresh);
        Messenger.AddListener("ActiveCoat", RefreshEquiped);
        Main_GaragePage garagePage = PageMgr.GetPage("Main_GaragePage") as Main_GaragePage;
        if (garagePage != null)
        {
            if (garagePage.Shown)
            {
                garagePage.ShowAttr = false;
            }
        }
        // When any coat carries a "new" mark, the view scrolls to the time-limited section before
        // the marks are marked as seen.
        if(MonoSingleton<MarkUpdata>.Inst.Coat.Count > 0)
        {
            ScrollEx.ScrollRow(scroll, timedLayout.transform as RectTransform);
        }
        MonoSingleton<MarkUpdata>.Inst.Coat.See();
    }
    public override void OnDismiss()
    {
        // CancelInvoke with no arguments stops every pending Invoke on this component, including
        // RefreshPerSec.
        CancelInvoke();
        Messenger.RemoveListener("UserProfileUpdate", Refresh);
        Messenger.RemoveListener("ActiveCoat", RefreshEquiped);
        //保存查看外观状态
        if (!(tankInfoMgr.keepCoatPreview && tankInfoMgr.enterSharePage))
        {
            //恢复装备的涂装
            CurSelectCoatId = ProfileMgr.CoatProfile.GetTankActiveCoat(tankId);
            //维护渲染到一致
            SetCoat();
        }
        //出场ShowAttr
        Main_GaragePage garagePage = PageMgr.GetPage("Main_GaragePage") as Main_GaragePage;
        if (garagePage != null)
        {
            if (garagePage.Shown)
            {
                // Shows the garage page's attribute panel again, since OnBringIn hid it.
                garagePage.ShowAttr = true;
            }
        }
        base.OnDismiss();
    }
    public override void OnCreate()
    {
        // These references must be set before OnBringIn, because Refresh and SetCoat depend on
        // them.
        tankInfoMgr = MonoSingleton<TankInfoManager>.Inst;
        coatProfile = ProfileMgr.CoatProfile;
        coatCfg = CfgDataCollection.GetCoatCfgData(true);

        CommonList.OnItemSelect += OnItemSelect;
        VipList.OnItemSelect += OnItemSelect;
        TimedList.OnItemSelect += OnItemSelect;

        // The shader property id is cached once so SetCoat does not hash the name on every call.
        _detailPropertyToID = Shader.PropertyToID("_DetailAlbedoMap");
    }
    #endregion

    #region
    /// <summary>
    /// 弹出Vip解释窗口
    /// </summary>
    public void OnTapVipInfo()
    {
        // Opens the info pop-up with a localized title, content and a coloured tip line.
        PageMgr.ShowPopPage("PopPage_Info", PageParam.Hash(new object[] 
        {
            "title", LanguageManager.GetValue("VipPainting"),
            "content", LanguageManager.GetValue("VipPaintingInfo"),
            "tip", "<color=#0A329BFF>" + LanguageManager.GetValue("VipPaintingTip") + "</color>"
        }));
    }
    /// <summary>
    /// 购买
    /// </summary>
    public void OnTapBuy()
    {
        //Vip检查
        if (RequireVip(CurSelectCoatId) && !ProfileMgr.VipProfile.IsVip())
        {
            MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("RequireVipTip"), Color.red);
            return;
        }
        //限时检查
        CoatCfgEtcInfo etcInfo = coatCfg.GetCoatCfgInfo(selectModel.ID).etcInfo;
        if (selectModel.TimedMiss || (!selectModel.TimedMiss && etcInfo.timeLimit == 1 && etcInfo.endTime < MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime))
        {
            MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("FestivalOut"), Color.red);
            return;
        }
        // Opens the purchase pop-up for the selected id, then closes the panel and shrinks the
        // cell back to its normal size.
        PageMgr.ShowPopPage("PopPage_BuyPainting", PageParam.Hash("coatId", CurSelectCoatId));
        BtnShow = false;
        selectModel.SelectSize = originSize;
    }
    /// <summary>
    /// 使用
    /// </summary>
    public void OnTapUse()
    {
        // Only sets the profile's active coat. This method does not update the equipped flags;
        // RefreshEquiped does that when an ActiveCoat message arrives.
        ProfileMgr.CoatProfile.SetTankActiveCoat(MonoSingleton<TankGarage>.Inst.CurrentTankId, CurSelectCoatId);
    }
    #endregion
}
