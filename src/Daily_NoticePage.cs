/*
 * Shows a list of notices and the body of the selected one. OnCreate fetches the bulletin config
 * (cfg) and the player's bulletin profile (pro). OnBringIn calls Refresh, which fills NoticeList
 * from pro's display list, trims extra rows, selects the first row and updates the red marks.
 * Selecting a row stores its id in currentId and calls RefreshContent, which looks that id up in
 * cfg and sets the bound Title, Message and reward fields; a "UserProfileUpdate" message re-runs
 * RefreshContent while the page is shown. Every member first checks its static XLua DelegateBridge
 * and, when one is set, hands the call to it instead of running the C# body.
 */
using System;
using System.Collections.Generic;
using UIBinding;
using UnityEngine;
using XLua;

public class Daily_NoticePage : AbstractPage
{
    /// <summary>
    /// The bound property objects are created before the bridge check, so a replacing constructor
    /// finds them already set. cfg and pro stay null until OnCreate.
    /// </summary>
    public Daily_NoticePage()
    {
        this._privateTitleProperty = new Property<string>();
        this._privateMessageProperty = new Property<string>();
        this._privateReceivedProperty = new BoolProperty();
        this._privateHasRwdProperty = new BoolProperty();
        this._privateRwdIconProperty = new Property<string>();
        this._privateRwdNumProperty = new Property<string>();
        this._privateRwdPosProperty = new Vector3Property();
        this._privateNoticeList = new Collection<NoticeModel>();
        XLua.DelegateBridge hotfix_ctor = Daily_NoticePage._c__Hotfix0_ctor;
        if (hotfix_ctor != null)
        {
            hotfix_ctor.__Gen_Delegate_Imp21(this);
        }
    }

    /// <summary>
    /// Returns the row at index, appending one new NoticeModel first when index is past the end.
    /// Only one row is ever added, so callers must ask for indices in order from 0, as Refresh
    /// does: with 2 rows, index 2 appends a third and index 3 then appends a fourth.
    /// </summary>
    private NoticeModel CreateOrGet(int index)
    {
        XLua.DelegateBridge hotfix_CreateOrGet = Daily_NoticePage.__Hotfix0_CreateOrGet;
        if (hotfix_CreateOrGet != null)
        {
            return hotfix_CreateOrGet.__Gen_Delegate_Imp271(this, index);
        }
        if (index >= this.NoticeList.Count)
        {
            NoticeModel item = new NoticeModel();
            this.NoticeList.Add(item);
        }
        return this.NoticeList.GetItem(index);
    }

    /// <summary>
    /// Drops rows at positions count and above, so the list ends with exactly count rows. A count
    /// at or above the current size does nothing.
    /// </summary>
    private void ClearMoreoutItem(int count)
    {
        XLua.DelegateBridge hotfix_ClearMoreoutItem = Daily_NoticePage.__Hotfix0_ClearMoreoutItem;
        if (hotfix_ClearMoreoutItem != null)
        {
            hotfix_ClearMoreoutItem.__Gen_Delegate_Imp74(this, count);
        }
        else
        {
            if (count < this.NoticeList.Count)
            {
                // Removing from the last index downward leaves the lower indices unchanged while
                // deleting; with 5 rows and count 3 it removes index 4, then index 3.
                for (int i = this.NoticeList.Count - 1; i >= count; i--)
                {
                    this.NoticeList.Remove(i);
                }
            }
        }
    }

    /// <summary>
    /// Selects the first row through OnItemSelect and records it as LastSelectedItem, so the next
    /// selection can clear its Selected flag. When GetItem(0) yields null, nothing is selected and
    /// the content fields keep their previous values.
    /// </summary>
    private void InitSelectedItem()
    {
        XLua.DelegateBridge hotfix_InitSelectedItem = Daily_NoticePage.__Hotfix0_InitSelectedItem;
        if (hotfix_InitSelectedItem != null)
        {
            hotfix_InitSelectedItem.__Gen_Delegate_Imp21(this);
        }
        else
        {
            NoticeModel first = this.NoticeList.GetItem(0);
            if (first != null)
            {
                this.OnItemSelect(first);
                this.NoticeList.LastSelectedItem = first;
            }
        }
    }

    /// <summary>
    /// Handles a row tap: it marks the row selected, stores its id in currentId and redraws the
    /// content for it. The previously recorded row is unmarked only when it is a different row, so
    /// tapping the current row again keeps it selected.
    /// </summary>
    private void OnItemSelect(ItemContext context)
    {
        XLua.DelegateBridge hotfix_OnItemSelect = Daily_NoticePage.__Hotfix0_OnItemSelect;
        if (hotfix_OnItemSelect != null)
        {
            hotfix_OnItemSelect.__Gen_Delegate_Imp17(this, context);
        }
        else
        {
            NoticeModel selected = context as NoticeModel;
            selected.Selected = true;
            this.currentId = selected.id;
            // RefreshContent reads currentId, so the id must be stored first.
            this.RefreshContent();
            NoticeModel lastSelected = this.NoticeList.LastSelectedItem as NoticeModel;
            if (lastSelected != null && lastSelected != selected)
            {
                lastSelected.Selected = false;
            }
            // SelectedItem is cleared after handling; this class uses LastSelectedItem, not
            // SelectedItem, to find the row to unmark.
            this.NoticeList.SelectedItem = null;
        }
    }

    /// <summary>
    /// Rebuilds NoticeList from pro.GetAllNeedDisplayBulletin, reusing existing rows in place and
    /// writing each row's Title, Theme (both localized from the bulletin's tag) and id.
    /// </summary>
    private void Refresh()
    {
        XLua.DelegateBridge hotfix_Refresh = Daily_NoticePage.__Hotfix0_Refresh;
        if (hotfix_Refresh != null)
        {
            hotfix_Refresh.__Gen_Delegate_Imp21(this);
        }
        else
        {
            List<BulletinCfgItem> bulletins = this.pro.GetAllNeedDisplayBulletin();
            int count = bulletins.Count;
            for (int i = 0; i < count; i++)
            {
                NoticeModel model = this.CreateOrGet(i);
                BulletinCfgItem item = bulletins[i];
                model.Title = LocalizeUtils.GetNoticeTitle(item.tag);
                model.Theme = LocalizeUtils.GetNoticeTheme(item.tag);
                model.id = item.id;
            }
            // Order matters here: rows are trimmed to the new count before the first row is
            // selected, and marks are updated last so they cover the final set of rows.
            this.ClearMoreoutItem(bulletins.Count);
            this.InitSelectedItem();
            this.UpdateMark();
        }
    }

    /// <summary>
    /// Loads the bulletin for currentId from cfg and sets the page's bound fields from it. Both a
    /// row selection and the "UserProfileUpdate" message lead here.
    /// </summary>
    private void RefreshContent()
    {
        XLua.DelegateBridge hotfix_RefreshContent = Daily_NoticePage.__Hotfix0_RefreshContent;
        if (hotfix_RefreshContent != null)
        {
            hotfix_RefreshContent.__Gen_Delegate_Imp21(this);
        }
        else
        {
            BulletinCfgItem item = this.cfg.GetBulletinCfgItem(this.currentId);
            this.Title = LocalizeUtils.GetNoticeHead(item.tag);
            this.Message = LocalizeUtils.GetNoticeMessage(item.tag);
            // With no reward there is nothing to claim, so the bulletin's mark entry is set to 0
            // at once.
            if (string.IsNullOrEmpty(item.reward))
            {
                this.HasRwd = false;
                MonoSingleton<MarkUpdata>.Inst.Bulletin[item.id] = 0;
            }
            else
            {
                this.HasRwd = true;
                // The reward is read as two ':'-separated fields. The first chooses the icon
                // through UIDataUtils and the second is shown as the amount, so "abc:5" gives
                // RwdNum "5".
                string[] reward = item.reward.Split(new char[] { ':' });
                this.RwdNum = reward[1];
                this.RwdIcon = UIDataUtils.GetActivityRewardIcon(reward[0]);
                // Received comes from the profile. Once the bulletin is checked, its mark entry is
                // zeroed too, so only an unclaimed reward keeps its mark.
                this.Received = this.pro.IsBulletinChecked(item.id);
                if (this.Received)
                {
                    MonoSingleton<MarkUpdata>.Inst.Bulletin[item.id] = 0;
                }
            }
            // Marks are recomputed after the entry may have been zeroed, so the row's badge
            // updates in the same pass.
            this.UpdateMark();
        }
    }

    /// <summary>
    /// Sets each row's ActiveNum to 1 when MarkUpdata's Bulletin store still needs a mark for the
    /// row's id, and to 0 otherwise, then calls Bulletin.Check on the store.
    /// </summary>
    private void UpdateMark()
    {
        XLua.DelegateBridge hotfix_UpdateMark = Daily_NoticePage.__Hotfix0_UpdateMark;
        if (hotfix_UpdateMark != null)
        {
            hotfix_UpdateMark.__Gen_Delegate_Imp21(this);
        }
        else
        {
            int count = this.NoticeList.Count;
            for (int i = 0; i < count; i++)
            {
                NoticeModel model = this.NoticeList.GetItem(i);
                model.ActiveNum = MonoSingleton<MarkUpdata>.Inst.Bulletin.IsNeedMark(model.id) ? 1 : 0;
            }
            MonoSingleton<MarkUpdata>.Inst.Bulletin.Check();
        }
    }

    /// <summary>
    /// Fills the list first and only then subscribes to the profile message and to row taps, so the
    /// first selection made by Refresh calls OnItemSelect directly rather than through the event.
    /// </summary>
    public override void OnBringIn()
    {
        XLua.DelegateBridge hotfix_OnBringIn = Daily_NoticePage.__Hotfix0_OnBringIn;
        if (hotfix_OnBringIn != null)
        {
            hotfix_OnBringIn.__Gen_Delegate_Imp21(this);
        }
        else
        {
            this.Refresh();
            Messenger.AddListener("UserProfileUpdate", new Messegers.Callback(this.RefreshContent));
            this.NoticeList.OnItemSelect += new ItemSelectDelegate(this.OnItemSelect);
        }
    }

    /// <summary>
    /// Removes both handlers added in OnBringIn before the base dismiss runs. Removing the row
    /// event with a new delegate works because C# delegates compare equal by target and method.
    /// </summary>
    public override void OnDismiss()
    {
        XLua.DelegateBridge hotfix_OnDismiss = Daily_NoticePage.__Hotfix0_OnDismiss;
        if (hotfix_OnDismiss != null)
        {
            hotfix_OnDismiss.__Gen_Delegate_Imp21(this);
        }
        else
        {
            this.NoticeList.OnItemSelect -= new ItemSelectDelegate(this.OnItemSelect);
            Messenger.RemoveListener("UserProfileUpdate", new Messegers.Callback(this.RefreshContent));
            base.OnDismiss();
        }
    }

    /// <summary>
    /// Stores the config and profile sources. Refresh and RefreshContent read cfg and pro, so this
    /// must run before OnBringIn.
    /// </summary>
    public override void OnCreate()
    {
        XLua.DelegateBridge hotfix_OnCreate = Daily_NoticePage.__Hotfix0_OnCreate;
        if (hotfix_OnCreate != null)
        {
            hotfix_OnCreate.__Gen_Delegate_Imp21(this);
        }
        else
        {
            this.cfg = CfgDataCollection.GetBulletinCfgData(true);
            this.pro = ProfileMgr.BulletinProfile;
        }
    }

    /// <summary>
    /// Claims the reward of the shown bulletin through PageHepler.Workflow_CheckBulletin with
    /// currentId, then shows a tip at RwdPos whose text is RwdNum with a '+' in front ("5" becomes
    /// "+5").
    /// </summary>
    public void OnTapReceive()
    {
        XLua.DelegateBridge hotfix_OnTapReceive = Daily_NoticePage.__Hotfix0_OnTapReceive;
        if (hotfix_OnTapReceive != null)
        {
            hotfix_OnTapReceive.__Gen_Delegate_Imp21(this);
        }
        else
        {
            PageHepler.Workflow_CheckBulletin(this.currentId);
            MonoSingletonAC<TipsMar>.Inst.CreateRewardTip(string.Format("+{0}", this.RwdNum), this.RwdPos, 0f);
        }
    }

    /// <summary>
    /// Title, Message, Received, HasRwd, RwdIcon, RwdNum and RwdPos each read and write one
    /// UIBinding property object created in the constructor. The objects never change; only their
    /// values do.
    /// </summary>
    public string Title
    {
        get
        {
            XLua.DelegateBridge hotfix_get_Title = Daily_NoticePage.__Hotfix0_get_Title;
            if (hotfix_get_Title != null)
            {
                return hotfix_get_Title.__Gen_Delegate_Imp36(this);
            }
            return this._privateTitleProperty.GetValue();
        }
        set
        {
            XLua.DelegateBridge hotfix_set_Title = Daily_NoticePage.__Hotfix0_set_Title;
            if (hotfix_set_Title != null)
            {
                hotfix_set_Title.__Gen_Delegate_Imp17(this, value);
            }
            else
            {
                this._privateTitleProperty.SetValue(value);
            }
        }
    }

    public string Message
    {
        get
        {
            XLua.DelegateBridge hotfix_get_Message = Daily_NoticePage.__Hotfix0_get_Message;
            if (hotfix_get_Message != null)
            {
                return hotfix_get_Message.__Gen_Delegate_Imp36(this);
            }
            return this._privateMessageProperty.GetValue();
        }
        set
        {
            XLua.DelegateBridge hotfix_set_Message = Daily_NoticePage.__Hotfix0_set_Message;
            if (hotfix_set_Message != null)
            {
                hotfix_set_Message.__Gen_Delegate_Imp17(this, value);
            }
            else
            {
                this._privateMessageProperty.SetValue(value);
            }
        }
    }

    public bool Received
    {
        get
        {
            XLua.DelegateBridge hotfix_get_Received = Daily_NoticePage.__Hotfix0_get_Received;
            if (hotfix_get_Received != null)
            {
                return hotfix_get_Received.__Gen_Delegate_Imp22(this);
            }
            return this._privateReceivedProperty.GetValue();
        }
        set
        {
            XLua.DelegateBridge hotfix_set_Received = Daily_NoticePage.__Hotfix0_set_Received;
            if (hotfix_set_Received != null)
            {
                hotfix_set_Received.__Gen_Delegate_Imp73(this, value);
            }
            else
            {
                this._privateReceivedProperty.SetValue(value);
            }
        }
    }

    public bool HasRwd
    {
        get
        {
            XLua.DelegateBridge hotfix_get_HasRwd = Daily_NoticePage.__Hotfix0_get_HasRwd;
            if (hotfix_get_HasRwd != null)
            {
                return hotfix_get_HasRwd.__Gen_Delegate_Imp22(this);
            }
            return this._privateHasRwdProperty.GetValue();
        }
        set
        {
            XLua.DelegateBridge hotfix_set_HasRwd = Daily_NoticePage.__Hotfix0_set_HasRwd;
            if (hotfix_set_HasRwd != null)
            {
                hotfix_set_HasRwd.__Gen_Delegate_Imp73(this, value);
            }
            else
            {
                this._privateHasRwdProperty.SetValue(value);
            }
        }
    }

    public string RwdIcon
    {
        get
        {
            XLua.DelegateBridge hotfix_get_RwdIcon = Daily_NoticePage.__Hotfix0_get_RwdIcon;
            if (hotfix_get_RwdIcon != null)
            {
                return hotfix_get_RwdIcon.__Gen_Delegate_Imp36(this);
            }
            return this._privateRwdIconProperty.GetValue();
        }
        set
        {
            XLua.DelegateBridge hotfix_set_RwdIcon = Daily_NoticePage.__Hotfix0_set_RwdIcon;
            if (hotfix_set_RwdIcon != null)
            {
                hotfix_set_RwdIcon.__Gen_Delegate_Imp17(this, value);
            }
            else
            {
                this._privateRwdIconProperty.SetValue(value);
            }
        }
    }

    public string RwdNum
    {
        get
        {
            XLua.DelegateBridge hotfix_get_RwdNum = Daily_NoticePage.__Hotfix0_get_RwdNum;
            if (hotfix_get_RwdNum != null)
            {
                return hotfix_get_RwdNum.__Gen_Delegate_Imp36(this);
            }
            return this._privateRwdNumProperty.GetValue();
        }
        set
        {
            XLua.DelegateBridge hotfix_set_RwdNum = Daily_NoticePage.__Hotfix0_set_RwdNum;
            if (hotfix_set_RwdNum != null)
            {
                hotfix_set_RwdNum.__Gen_Delegate_Imp17(this, value);
            }
            else
            {
                this._privateRwdNumProperty.SetValue(value);
            }
        }
    }

    public Vector3 RwdPos
    {
        get
        {
            XLua.DelegateBridge hotfix_get_RwdPos = Daily_NoticePage.__Hotfix0_get_RwdPos;
            if (hotfix_get_RwdPos != null)
            {
                return hotfix_get_RwdPos.__Gen_Delegate_Imp99(this);
            }
            return this._privateRwdPosProperty.GetValue();
        }
        set
        {
            XLua.DelegateBridge hotfix_set_RwdPos = Daily_NoticePage.__Hotfix0_set_RwdPos;
            if (hotfix_set_RwdPos != null)
            {
                hotfix_set_RwdPos.__Gen_Delegate_Imp100(this, value);
            }
            else
            {
                this._privateRwdPosProperty.SetValue(value);
            }
        }
    }

    /// <summary>
    /// Read-only: the collection instance is fixed at construction, and only its contents change,
    /// through CreateOrGet and ClearMoreoutItem.
    /// </summary>
    public Collection<NoticeModel> NoticeList
    {
        get
        {
            XLua.DelegateBridge hotfix_get_NoticeList = Daily_NoticePage.__Hotfix0_get_NoticeList;
            if (hotfix_get_NoticeList != null)
            {
                return hotfix_get_NoticeList.__Gen_Delegate_Imp270(this);
            }
            return this._privateNoticeList;
        }
    }

    private readonly Property<string> _privateTitleProperty;

    private readonly Property<string> _privateMessageProperty;

    private readonly BoolProperty _privateReceivedProperty;

    private readonly BoolProperty _privateHasRwdProperty;

    private readonly Property<string> _privateRwdIconProperty;

    private readonly Property<string> _privateRwdNumProperty;

    private readonly Vector3Property _privateRwdPosProperty;

    private readonly Collection<NoticeModel> _privateNoticeList;

    /// <summary>
    /// Set in OnCreate; null before that.
    /// </summary>
    private IBulletinCfgData cfg;

    private IBulletinProfile pro;

    /// <summary>
    /// Id of the bulletin whose content is shown. OnItemSelect sets it, and RefreshContent and
    /// OnTapReceive read it; it is 0 until a row is selected.
    /// </summary>
    private int currentId;

    /// <summary>
    /// Each static DelegateBridge pairs with one member. When the bridge is non-null, that member
    /// forwards its call to it and skips its own body; when all are null, the C# code above runs
    /// unchanged.
    /// </summary>
    private static DelegateBridge _c__Hotfix0_ctor;

    private static DelegateBridge __Hotfix0_get_Title;

    private static DelegateBridge __Hotfix0_set_Title;

    private static DelegateBridge __Hotfix0_get_Message;

    private static DelegateBridge __Hotfix0_set_Message;

    private static DelegateBridge __Hotfix0_get_Received;

    private static DelegateBridge __Hotfix0_set_Received;

    private static DelegateBridge __Hotfix0_get_HasRwd;

    private static DelegateBridge __Hotfix0_set_HasRwd;

    private static DelegateBridge __Hotfix0_get_RwdIcon;

    private static DelegateBridge __Hotfix0_set_RwdIcon;

    private static DelegateBridge __Hotfix0_get_RwdNum;

    private static DelegateBridge __Hotfix0_set_RwdNum;

    private static DelegateBridge __Hotfix0_get_RwdPos;

    private static DelegateBridge __Hotfix0_set_RwdPos;

    private static DelegateBridge __Hotfix0_get_NoticeList;

    private static DelegateBridge __Hotfix0_CreateOrGet;

    private static DelegateBridge __Hotfix0_ClearMoreoutItem;

    private static DelegateBridge __Hotfix0_InitSelectedItem;

    private static DelegateBridge __Hotfix0_OnItemSelect;

    private static DelegateBridge __Hotfix0_Refresh;

    private static DelegateBridge __Hotfix0_RefreshContent;

    private static DelegateBridge __Hotfix0_UpdateMark;

    private static DelegateBridge __Hotfix0_OnBringIn;

    private static DelegateBridge __Hotfix0_OnDismiss;

    private static DelegateBridge __Hotfix0_OnCreate;

    private static DelegateBridge __Hotfix0_OnTapReceive;
}
