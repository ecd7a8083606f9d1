/*
 * Shows a popup for browsing avatars in five categories (free, charge, VIP, timed and flag),
 * choosing one, and then equipping it if owned or starting the info or buy flow. OnCreate loads
 * the avatar config and profile, measures the grid, and starts CreateList, which fills the bound
 * collections over three frames and sets each container's size. OnBringIn hooks every collection's
 * item-select event and the profile-update message, and OnDismiss unhooks them. Tapping an unowned
 * avatar moves one shared selection marker and buy button under the tapped cell, and LateUpdate
 * hides them again after a press outside the marker.
 */
using System.Collections;
using System.Collections.Generic;
using UIBinding;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PopPage_ChooseAvatar : AbstractPage
{
    /// <summary>
    /// Each category has a collection of bound cell models and a size property holding the
    /// container size computed by GetMinSize for that category's padded list.
    /// </summary>
    private readonly Collection<AvatarModel> _privateFreeList;
    private readonly Vector3Property _privateFreeSizeProperty;
    private readonly Collection<AvatarModel> _privateChargeList;
    private readonly Vector3Property _privateChargeSizeProperty;
    private readonly Collection<AvatarModel> _privateFlagList;
    private readonly Vector3Property _privateFlagSizeProperty;
    private readonly Collection<AvatarModel> _privateVipList;
    private readonly Vector3Property _privateVipSizeProperty;
    private readonly Collection<AvatarModel> _privateTimedList;
    private readonly Vector3Property _privateTimedSizeProperty;
    private readonly BoolProperty _privateReturnVisibleProperty;
    private readonly Property<string> _privateTitleProperty;
    private readonly BoolProperty _privateMoneyEnoughProperty;
    private readonly Property<string> _privateCostIconProperty;
    private readonly IntProperty _privateCostValueProperty;
    private readonly BoolProperty _privateHasTimedProperty;
    private readonly BoolProperty _privateSelectVisibleProperty;
    private readonly BoolProperty _privateCanBuyProperty;
    private readonly BoolProperty _privateIsOwnProperty;
    /// <summary>
    /// Set in OnCreate, and most of the methods below read them, so those methods assume OnCreate
    /// has already run.
    /// </summary>
    private IAvatarCfgData avatarCfg;
    private IAvatarProfile avatarProfile;
    /// <summary>
    /// Id of the most recently tapped avatar, written by OnItemSelect and read by OnTapBuy and
    /// OnTapInfo.
    /// </summary>
    private string _selectedId;
    /// <summary>
    /// Price of the selected avatar; OnItemSelect only assigns it when the avatar is not owned.
    /// </summary>
    private Cost _selectCost;
    /// <summary>
    /// x is the full grid width and y is the height of one row including spacing, both filled by
    /// CalcBaseSizeData.
    /// </summary>
    private Vector2 baseSize;
    private float paddingTop;
    private float paddingBottom;
    /// <summary>
    /// Copied from the grid's constraintCount, and used as the divisor in FillList and GetMinSize.
    /// </summary>
    private int cellsCountPerRow;
    /// <summary>
    /// Resolved on first use in LateUpdate from the parent Canvas, then kept for later frames.
    /// </summary>
    private Camera uiCam;
    /// <summary>
    /// A single marker and a single button are shared by all cells and reparented under the tapped
    /// one by PlaceSelect.
    /// </summary>
    public Transform selected;
    public Transform btn;
    public GridLayoutGroup grid;
    public Vector2 selectOffset;
    public Vector2 btnOffset;

    public PopPage_ChooseAvatar()
    {
        this._privateFreeList = new Collection<AvatarModel>();
        this._privateFreeSizeProperty = new Vector3Property();
        this._privateChargeList = new Collection<AvatarModel>();
        this._privateChargeSizeProperty = new Vector3Property();
        this._privateFlagList = new Collection<AvatarModel>();
        this._privateFlagSizeProperty = new Vector3Property();
        this._privateVipList = new Collection<AvatarModel>();
        this._privateVipSizeProperty = new Vector3Property();
        this._privateTimedList = new Collection<AvatarModel>();
        this._privateTimedSizeProperty = new Vector3Property();
        this._privateReturnVisibleProperty = new BoolProperty();
        this._privateTitleProperty = new Property<string>();
        this._privateMoneyEnoughProperty = new BoolProperty();
        this._privateCostIconProperty = new Property<string>();
        this._privateCostValueProperty = new IntProperty();
        this._privateHasTimedProperty = new BoolProperty();
        this._privateSelectVisibleProperty = new BoolProperty();
        this._privateCanBuyProperty = new BoolProperty();
        this._privateIsOwnProperty = new BoolProperty();
        // Used only if no grid is assigned, because CalcBaseSizeData overwrites both paddings from
        // the grid; paddingTop otherwise stays 0.
        this.paddingBottom = 100f;
        // Both offsets are local positions inside the tapped cell, applied by PlaceSelect.
        this.selectOffset = new Vector2(0f, -40f);
        this.btnOffset = new Vector2(0f, -120f);
    }

    public Collection<AvatarModel> FreeList
    {
        get { return this._privateFreeList; }
    }

    public Vector3 FreeSize
    {
        get { return this._privateFreeSizeProperty.GetValue(); }
        set { this._privateFreeSizeProperty.SetValue(value); }
    }

    public Collection<AvatarModel> ChargeList
    {
        get { return this._privateChargeList; }
    }

    public Vector3 ChargeSize
    {
        get { return this._privateChargeSizeProperty.GetValue(); }
        set { this._privateChargeSizeProperty.SetValue(value); }
    }

    public Collection<AvatarModel> FlagList
    {
        get { return this._privateFlagList; }
    }

    public Vector3 FlagSize
    {
        get { return this._privateFlagSizeProperty.GetValue(); }
        set { this._privateFlagSizeProperty.SetValue(value); }
    }

    public Collection<AvatarModel> VipList
    {
        get { return this._privateVipList; }
    }

    public Vector3 VipSize
    {
        get { return this._privateVipSizeProperty.GetValue(); }
        set { this._privateVipSizeProperty.SetValue(value); }
    }

    public Collection<AvatarModel> TimedList
    {
        get { return this._privateTimedList; }
    }

    public Vector3 TimedSize
    {
        get { return this._privateTimedSizeProperty.GetValue(); }
        set { this._privateTimedSizeProperty.SetValue(value); }
    }

    public bool ReturnVisible
    {
        get { return this._privateReturnVisibleProperty.GetValue(); }
        set { this._privateReturnVisibleProperty.SetValue(value); }
    }

    public string Title
    {
        get { return this._privateTitleProperty.GetValue(); }
        set { this._privateTitleProperty.SetValue(value); }
    }

    public bool MoneyEnough
    {
        get { return this._privateMoneyEnoughProperty.GetValue(); }
        set { this._privateMoneyEnoughProperty.SetValue(value); }
    }

    public string CostIcon
    {
        get { return this._privateCostIconProperty.GetValue(); }
        set { this._privateCostIconProperty.SetValue(value); }
    }

    public int CostValue
    {
        get { return this._privateCostValueProperty.GetValue(); }
        set { this._privateCostValueProperty.SetValue(value); }
    }

    public bool HasTimed
    {
        get { return this._privateHasTimedProperty.GetValue(); }
        set { this._privateHasTimedProperty.SetValue(value); }
    }

    public bool SelectVisible
    {
        get { return this._privateSelectVisibleProperty.GetValue(); }
        set { this._privateSelectVisibleProperty.SetValue(value); }
    }

    public bool CanBuy
    {
        get { return this._privateCanBuyProperty.GetValue(); }
        set { this._privateCanBuyProperty.SetValue(value); }
    }

    public bool IsOwn
    {
        get { return this._privateIsOwnProperty.GetValue(); }
        set { this._privateIsOwnProperty.SetValue(value); }
    }

    /// <summary>
    /// Checks run in this order: VIP avatar without VIP status shows a red tip; timed avatar not
    /// open opens the info popup; enough money opens the buy popup; anything else warns about the
    /// missing currency. The last two branches rely on _selectCost, which is only set when an
    /// unowned avatar was selected.
    /// </summary>
    public void OnTapBuy()
    {
        AvatarInfo avatarInfo = this.avatarCfg.GetAvatarInfo(this._selectedId);
        if (avatarInfo.type == AvatarType.Vip && !ProfileMgr.VipProfile.IsVip())
        {
            MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("RequireVipTip"), Color.red);
        }
        else if (avatarInfo.type == AvatarType.Timed && !this.avatarCfg.IsOpen(avatarInfo.id))
        {
            PageMgr.ShowPopPage("PopPage_AvatarInfo",
                PageParam.Hash(new object[]
                {
                    "avatarId", this._selectedId
                }));
        }
        else if (this.MoneyEnough)
        {
            PageMgr.ShowPopPage("PopPage_BuyAvatar",
                PageParam.Hash(new object[]
                {
                    "avatarId", this._selectedId
                }));
            // Hides the marker and button while the buy popup is open.
            this.SelectVisible = false;
        }
        else
        {
            PageHepler.WarnLackRes(this._selectCost.CostType, this.PageName, null);
        }
    }

    public void OnTapInfo()
    {
        PageMgr.ShowPopPage("PopPage_AvatarInfo",
            PageParam.Hash(new object[]
            {
                "avatarId", this._selectedId
            }));
    }

    public void OnTapClose()
    {
        this.Hide();
    }

    public void ClickReturn()
    {
        this.Hide();
        // Reopens the current user's personal data page after this page is hidden.
        Singleton<PlayerInfoPool>.Inst.ShowInfo(UserProfile.Inst.id, "PopPage_PersonalData");
    }

    /// <summary>
    /// Appends at most one new model per call, so it only works when callers ask for indices in
    /// order 0, 1, 2 and so on, as RefreshModel does. Example: with Count 3 and index 3, a model is
    /// added and item 3 is returned.
    /// </summary>
    private AvatarModel CreateOrGet(int index, Collection<AvatarModel> collection)
    {
        bool flag = index >= collection.Count;
        if (flag)
        {
            AvatarModel item = new AvatarModel();
            collection.Add(item);
        }

        return collection.GetItem(index);
    }

    /// <summary>
    /// Reuses existing models and walks the source list backwards, so model k gets
    /// avatarInfos[count-1-k]. Example: five avatars A to E with three per row are padded to
    /// [A,B,C,D,E,_], which gives the models [_,E,D,C,B,A]. The blank padding therefore comes first
    /// in the collection.
    /// </summary>
    private void RefreshModel(List<AvatarInfo> avatarInfos, Collection<AvatarModel> collection)
    {
        int count = avatarInfos.Count;
        for (int i = count - 1; i >= 0; i--)
        {
            AvatarModel avatarModel = this.CreateOrGet(avatarInfos.Count - 1 - i, collection);
            AvatarInfo avatarInfo = avatarInfos[i];
            avatarModel.Id = avatarInfo.id;
            // An empty id marks a padding placeholder from FillList, so the whole cell is hidden.
            bool flag = string.IsNullOrEmpty(avatarInfo.id);
            if (flag)
            {
                avatarModel.HideAll = true;
            }
            else
            {
                avatarModel.HideAll = false;
                avatarModel.type = avatarInfo.type;
                avatarModel.Icon = UIDataUtils.GetAvatarIcon(avatarInfo.id);
                avatarModel.Equiped = (avatarInfo.id == UserProfile.Inst.UserAvatar);
                // Highlight marks owned avatars except free ones; ChangeSelect recomputes it with
                // the same rule.
                avatarModel.Highlight = (avatarProfile.IsOwn(avatarInfo.id) && avatarInfo.type != AvatarType.Free);
                avatarModel.BottomIcon = UIDataUtils.GetAvatarBottomIcon(avatarInfo.type);
            }
        }

        // Trims leftover models when the new list is shorter, removing from the end down to count
        // so the remaining indices stay valid.
        bool flag2 = avatarInfos.Count < collection.Count;
        if (flag2)
        {
            for (int j = collection.Count - 1; j >= count; j--)
            {
                collection.Remove(j);
            }
        }
    }

    /// <summary>
    /// Runs on the "UserProfileUpdate" message. It recomputes only Equiped and Highlight in the
    /// existing models of all five lists without rebuilding them, and it also hides the selection.
    /// </summary>
    private void RefreshSelect()
    {
        this.SelectVisible = false;
        this.ChangeSelect(this.FreeList);
        this.ChangeSelect(this.ChargeList);
        this.ChangeSelect(this.VipList);
        this.ChangeSelect(this.TimedList);
        this.ChangeSelect(this.FlagList);
    }

    private void ChangeSelect(Collection<AvatarModel> collection)
    {
        int count = collection.Count;
        for (int i = 0; i < count; i++)
        {
            AvatarModel item = collection.GetItem(i);
            // Padding placeholders have no id and are skipped.
            bool flag = string.IsNullOrEmpty(item.Id);
            if (!flag)
            {
                item.Equiped = (item.Id == UserProfile.Inst.UserAvatar);
                item.Highlight = (avatarProfile.IsOwn(item.Id) && item.type != AvatarType.Free);
            }
        }
    }

    /// <summary>
    /// Example: constraintCount 4, cell 100x100, spacing 10x10 and left/right padding 20 give a
    /// width of (100+10)*4+20+20 = 480 and a row height of 110. The width counts one spacing per
    /// cell, including the last one. Nothing changes when no grid is assigned.
    /// </summary>
    private void CalcBaseSizeData()
    {
        bool flag = this.grid != null;
        if (flag)
        {
            this.cellsCountPerRow = this.grid.constraintCount;
            float x = this.grid.cellSize.x;
            Vector2 spacing = this.grid.spacing;
            float x2 = (x + spacing.x) * this.cellsCountPerRow + this.grid.padding.left + this.grid.padding.right;
            float y = this.grid.cellSize.y;
            spacing = this.grid.spacing;
            float y2 = y + spacing.y;
            this.baseSize = new Vector2(x2, y2);
            this.paddingTop = this.grid.padding.top;
            this.paddingBottom = this.grid.padding.bottom;
        }
    }

    private Vector2 GetMinSize(List<AvatarInfo> list)
    {
        // Float division makes a partial row count as a full one. Example: 10 items with 4 per row
        // gives ceil(2.5) = 3 rows, so the height is 3*110 plus the top and bottom padding. After
        // FillList the count is a whole multiple anyway.
        int num = Mathf.CeilToInt(list.Count / (float) this.cellsCountPerRow);
        float y = num * this.baseSize.y + this.paddingTop + this.paddingBottom;
        return new Vector2(this.baseSize.x, y);
    }

    /// <summary>
    /// Pads the list in place with blank AvatarInfo entries so that every row is full. Example: 5
    /// items with 3 per row gives 5%3 = 2, so 1 entry is added for a total of 6. An empty list or a
    /// list that is already a multiple is left as it is.
    /// </summary>
    private void FillList(ref List<AvatarInfo> list)
    {
        bool flag = list.Count % this.cellsCountPerRow != 0;
        if (flag)
        {
            int num = this.cellsCountPerRow - list.Count % this.cellsCountPerRow;
            for (int i = 0; i < num; i++)
            {
                AvatarInfo item = new AvatarInfo();
                list.Add(item);
            }
        }
    }

    /// <summary>
    /// Coroutine that builds the lists in three batches separated by yield return null (free and
    /// charge, then VIP and timed, then flag), so the work is spread over frames.
    /// </summary>
    private IEnumerator CreateList()
    {
        List<AvatarInfo> allAvatarInfo = avatarCfg.GetAllAvatarInfo(AvatarType.Free);
        List<AvatarInfo> allAvatarInfo2 = avatarCfg.GetAllAvatarInfo(AvatarType.Charge);
        this.FillList(ref allAvatarInfo);
        this.FillList(ref allAvatarInfo2);
        this.RefreshModel(allAvatarInfo, FreeList);
        this.RefreshModel(allAvatarInfo2, ChargeList);
        this.FreeSize = this.GetMinSize(allAvatarInfo);
        this.ChargeSize = this.GetMinSize(allAvatarInfo2);
        yield return null;

        List<AvatarInfo> allAvatarInfo3 = avatarCfg.GetAllAvatarInfo(AvatarType.Vip);
        List<AvatarInfo> allAvatarInfo4 = avatarCfg.GetAllAvatarInfo(AvatarType.Timed);
        List<AvatarInfo> list = new List<AvatarInfo>();
        // Keeps only timed entries whose startAt is at or after the user's creation date, compared
        // as Unix timestamps.
        using (List<AvatarInfo>.Enumerator enumerator = allAvatarInfo4.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                AvatarInfo current = enumerator.Current;
                bool flag9 = current.timed && current.startAt >= (int) TimeManager.GetUnixTimeStamp(UserProfile.Inst.CreateDate);
                if (flag9)
                {
                    list.Add(current);
                }
            }
        }

        // HasTimed decides whether TimedList and TimedSize are refreshed at all. When it is false,
        // both keep their previous contents, which are empty on the first build.
        bool flag10 = list.Count > 0;
        if (flag10)
        {
            this.HasTimed = true;
            this.FillList(ref list);
        }
        else
        {
            this.HasTimed = false;
        }

        this.FillList(ref allAvatarInfo3);
        this.RefreshModel(allAvatarInfo3, VipList);
        bool hasTimed = this.HasTimed;
        if (hasTimed)
        {
            this.RefreshModel(list, TimedList);
        }

        bool hasTimed2 = this.HasTimed;
        if (hasTimed2)
        {
            this.TimedSize = this.GetMinSize(list);
        }

        this.VipSize = this.GetMinSize(allAvatarInfo3);
        yield return null;

        List<AvatarInfo> allAvatarInfo5 = avatarCfg.GetAllAvatarInfo(AvatarType.Flag);
        this.FillList(ref allAvatarInfo5);
        this.RefreshModel(allAvatarInfo5, FlagList);
        this.FlagSize = this.GetMinSize(allAvatarInfo5);
    }

    /// <summary>
    /// Puts the marker first among the cell's children and the button last, so the marker draws
    /// behind the cell content and the button on top. If the child, marker or button is null,
    /// nothing moves and SelectVisible stays unchanged.
    /// </summary>
    private void PlaceSelect(Transform child)
    {
        bool flag = child != null && this.selected != null && this.btn != null;
        if (flag)
        {
            this.selected.SetParent(child);
            this.selected.localScale = Vector3.one;
            this.selected.localPosition = this.selectOffset;
            this.selected.localRotation = Quaternion.identity;
            this.selected.SetAsFirstSibling();
            this.btn.SetParent(child);
            this.btn.localScale = Vector3.one;
            this.btn.localPosition = this.btnOffset;
            this.btn.localRotation = Quaternion.identity;
            this.btn.SetAsLastSibling();
            this.SelectVisible = true;
        }
    }

    /// <summary>
    /// An unowned avatar shows the marker and button and fills the price, MoneyEnough and CanBuy.
    /// An owned avatar is equipped at once through SetActiveAvatar, and the marker is shown only
    /// for a timed one. The tapped cell is taken from EventSystem's currently selected object, so
    /// this handler expects to run from a UI selection.
    /// </summary>
    private void OnItemSelect(ItemContext context)
    {
        AvatarModel avatarModel = context as AvatarModel;
        this._selectedId = avatarModel.Id;
        bool flag = !this.avatarProfile.IsOwn(this._selectedId);
        if (flag)
        {
            this.IsOwn = false;
            this.PlaceSelect(EventSystem.current.currentSelectedGameObject.transform);
            this._selectCost = this.avatarCfg.GetPrice(this._selectedId);
            this.CostIcon = UIDataUtils.GetCurrencySprite(this._selectCost.CostType);
            this.CostValue = this._selectCost.Value;
            this.MoneyEnough = ProfileMgr.PlayerWallet.IsMoneyEnough(this._selectCost);
            // CanBuy is false under the same two conditions that make OnTapBuy show the VIP tip or
            // the info popup.
            bool flag2 = (avatarModel.type == AvatarType.Vip && !ProfileMgr.VipProfile.IsVip()) ||
                         (avatarModel.type == AvatarType.Timed && !this.avatarCfg.IsOpen(avatarModel.Id));
            if (flag2)
            {
                this.CanBuy = false;
            }
            else
            {
                this.CanBuy = true;
            }
        }
        else
        {
            this.IsOwn = true;
            bool flag3 = avatarModel.type == AvatarType.Timed;
            if (flag3)
            {
                this.PlaceSelect(EventSystem.current.currentSelectedGameObject.transform);
            }

            ProfileMgr.AvatarProfile.SetActiveAvatar(this._selectedId);
        }

        // Clears SelectedItem in every collection after each tap, so the page tracks the choice
        // only through _selectedId.
        this.FreeList.SelectedItem = null;
        this.ChargeList.SelectedItem = null;
        this.VipList.SelectedItem = null;
        this.TimedList.SelectedItem = null;
        this.FlagList.SelectedItem = null;
    }

    /// <summary>
    /// While the selection is visible, any left mouse press, or any frame with a touch, outside the
    /// marker's rectangle hides it. The test always uses Input.mousePosition, even for touches.
    /// </summary>
    private void LateUpdate()
    {
        bool selectVisible = this.SelectVisible;
        if (selectVisible)
        {
            bool flag = Input.GetMouseButtonDown(0) || Input.touchCount > 0;
            if (flag)
            {
                bool flag2 = this.uiCam == null;
                if (flag2)
                {
                    this.uiCam = base.GetComponentInParent<Canvas>().worldCamera;
                }

                bool flag3 =
                    RectTransformUtility.RectangleContainsScreenPoint(
                        this.selected.GetComponent<RectTransform>(), Input.mousePosition, this.uiCam);
                if (flag3)
                {
                    return;
                }

                this.SelectVisible = false;
            }
        }
    }

    /// <summary>
    /// The config and profile are loaded and the grid is measured before the coroutine starts,
    /// because CreateList needs avatarCfg and cellsCountPerRow.
    /// </summary>
    public override void OnCreate()
    {
        this.avatarCfg = CfgDataCollection.GetAvatarCfgData(true);
        this.avatarProfile = ProfileMgr.AvatarProfile;
        this.Title = LanguageManager.GetValue("ChooseAvatar");
        this.ReturnVisible = true;
        this.CalcBaseSizeData();
        base.StartCoroutine(this.CreateList());
    }

    /// <summary>
    /// Each subscription here is matched by a removal in OnDismiss, so repeated show and hide
    /// cycles do not pile up handlers.
    /// </summary>
    public override void OnBringIn()
    {
        this.SelectVisible = false;
        Messenger.AddListener("UserProfileUpdate", this.RefreshSelect);
        this.FreeList.OnItemSelect += this.OnItemSelect;
        this.ChargeList.OnItemSelect += this.OnItemSelect;
        this.VipList.OnItemSelect += this.OnItemSelect;
        this.TimedList.OnItemSelect += this.OnItemSelect;
        this.FlagList.OnItemSelect += this.OnItemSelect;
    }

    public override void OnDismiss()
    {
        this.FreeList.OnItemSelect -= this.OnItemSelect;
        this.ChargeList.OnItemSelect -= this.OnItemSelect;
        this.VipList.OnItemSelect -= this.OnItemSelect;
        this.TimedList.OnItemSelect -= this.OnItemSelect;
        this.FlagList.OnItemSelect -= this.OnItemSelect;
        Messenger.RemoveListener("UserProfileUpdate", this.RefreshSelect);
        base.OnDismiss();
        // Flushes the Request singleton after base dismissal.
        MonoSingleton<Request>.Inst.Flush();
    }

    /// <summary>
    /// Rebuilds only the list and size for the category of the given avatar, and any type not
    /// listed falls back to the free list. The timed case uses every timed entry without
    /// CreateList's creation-date filter, and it forces HasTimed to true.
    /// </summary>
    private void AddPresentAvatar(string id)
    {
        AvatarInfo avatarInfo = this.avatarCfg.GetAvatarInfo(id);
        List<AvatarInfo> list = new List<AvatarInfo>();
        switch (avatarInfo.type)
        {
            default:
                list = this.avatarCfg.GetAllAvatarInfo(AvatarType.Free);
                this.FillList(ref list);
                this.RefreshModel(list, FreeList);
                this.FreeSize = GetMinSize(list);
                break;
            case AvatarType.Charge:
                list = this.avatarCfg.GetAllAvatarInfo(AvatarType.Charge);
                this.FillList(ref list);
                this.RefreshModel(list, ChargeList);
                this.ChargeSize = GetMinSize(list);
                break;
            case AvatarType.Flag:
                list = this.avatarCfg.GetAllAvatarInfo(AvatarType.Flag);
                this.FillList(ref list);
                this.RefreshModel(list, FlagList);
                this.FlagSize = GetMinSize(list);
                break;
            case AvatarType.Vip:
                list = this.avatarCfg.GetAllAvatarInfo(AvatarType.Vip);
                this.FillList(ref list);
                this.RefreshModel(list, VipList);
                this.VipSize = GetMinSize(list);
                break;
            case AvatarType.Timed:
                list = this.avatarCfg.GetAllAvatarInfo(AvatarType.Timed);
                this.FillList(ref list);
                this.HasTimed = true;
                this.RefreshModel(list, TimedList);
                this.TimedSize = GetMinSize(list);
                break;
        }
    }
}
