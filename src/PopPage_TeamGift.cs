/*
 * Shows the team gift popup as a bound list of GiftModel items built from the team profile's
 * gifts. The list is rebuilt on bring-in and whenever a TeamProfileUpdate message arrives while
 * the page is enabled, and each listed gift gets a per-second tick until the page is dismissed.
 */
using System;
using UnityEngine;
using UIBinding;
using LitJson;

/// <summary>
/// 界面：战队礼物
/// </summary>
public class PopPage_TeamGift : AbstractPage
{
    #region data binding properties
    private readonly UIBinding.Property<String> _privateTitleProperty;

    private readonly UIBinding.Collection<GiftModel> _privateGiftList;

    public PopPage_TeamGift()
    {
        this._privateTitleProperty = new UIBinding.Property<String>();
        this._privateGiftList = new UIBinding.Collection<GiftModel>();
    }

    public String Title
    {
        get
        {
            return this._privateTitleProperty.GetValue();
        }
        set
        {
            this._privateTitleProperty.SetValue(value);
        }
    }

    public UIBinding.Collection<GiftModel> GiftList
    {
        get
        {
            return this._privateGiftList;
        }
    }
    #endregion
    public void OnTapClose()
    {
        Hide();
    }

    /// <summary>
    /// 监听刷新界面的事件
    /// </summary>
    private void OnEnable()
    {
        // Rebuilds the list whenever the team profile changes; the listener is removed in
        // OnDisable, so a disabled page gets no rebuilds.
        Messenger.AddListener("TeamProfileUpdate", UpdateGiftList);
    }

    private void OnDisable()
    {
        Messenger.RemoveListener("TeamProfileUpdate", UpdateGiftList);
    }

    public override void OnCreate()
    {
        Title = LanguageManager.GetValue("TeamGiftTitle");
    }

    public override void OnBringIn()
    {
        UpdateGiftList();
        // The per-second update starts one second after opening because the list was just built;
        // OnDismiss cancels it.
        InvokeRepeating("UpdatePerSec", 1f, 1f);
    }

    public override void OnDismiss()
    {
        base.OnDismiss();
        CancelInvoke("UpdatePerSec");
    }

    /// <summary>
    /// 刷新礼物列表
    /// </summary>
    private void UpdateGiftList()
    {
        var giftList = ProfileMgr.TeamProfile.GetTeamGifts();
        int i;
        for (i = 0; i < giftList.Count; i++)
        {
            // Slot i is fetched through the helper and set up from gift i, so list positions
            // follow the profile's gift order.
            var itemModel = UIBinding.UIBindingHelper.GetItem<GiftModel>(i, GiftList);
            itemModel.SetUp(giftList[i]);
        }
        // Surplus items from a longer earlier list are hidden, not removed; they stay in the
        // collection with Visible set to false.
        for(; i<GiftList.Count; i++)
        {
            GiftList.GetItem(i).Visible = false;
        }
    }

    private void UpdatePerSec()
    {
        var giftList = ProfileMgr.TeamProfile.GetTeamGifts();
        // Ticks only the first giftList.Count items, the same ones UpdateGiftList set up; hidden
        // leftovers are skipped.
        for (int i = 0; i < giftList.Count; i++)
        {
            var itemModel = UIBinding.UIBindingHelper.GetItem<GiftModel>(i, GiftList);
            itemModel.UpdatePerSec();
        }
    }
}
