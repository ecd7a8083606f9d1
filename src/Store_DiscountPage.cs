/*
 * A store page that fills its model's diamond, gold and daily-selection lists once in OnCreate. On
 * each bring-in it re-checks ad availability, listens for "UserProfileUpdate" and refreshes
 * purchase, lock and first-purchase state; OnDismiss removes that listener. The video and
 * point-wall ad components are looked up lazily in the scene. Their availability events drive the
 * model's FreeVisible flag, and OnDestroy unsubscribes from them. OnRefresh can smoothly scroll to
 * a row named in Param["Row"], or to row 1 when the first daily goods item is free and not yet
 * bought.
 */
using System.Collections.Generic;
using System;
using DG.Tweening;
using UIBinding;
using UnityEngine;
using UnityEngine.UI;

public class Store_DiscountPage : AbstractPage<Store_DiscountPageModel>
{
    /// <summary>
    /// Its content children are indexed by row in ScrollSmooth, row 1 being child 0.
    /// </summary>
    public ScrollRect scroll;

    /// <summary> 视频广告 </summary>
    private VideoAd _videoAd;

    /// <summary> 积分墙 </summary>
    private PointWallAd _pointWallAd;

    /// <summary>
    /// Duration in seconds handed to ScrollEx.ScrollRow.
    /// </summary>
    public float SmoothTime = 0.5f;

    /// <summary>
    /// A scene lookup runs only while a field is still null, so a found component is subscribed
    /// once, and a missing one is searched for again on the next call.
    /// </summary>
    private void FindAd()
    {
        if(_videoAd == null)
        {
            _videoAd = UnityEngine.Object.FindObjectOfType<VideoAd>();
            if(_videoAd != null)
            {
                _videoAd.OnAdAvailabilityChange += OnAdAvailabilityChange;
            }
        }
        if(_pointWallAd == null)
        {
            _pointWallAd = UnityEngine.Object.FindObjectOfType<PointWallAd>();
            if(_pointWallAd != null)
            {
                _pointWallAd.OnAdAvailabilityChange += OnAdAvailabilityChange;
            }
        }
    }

    /// <summary>
    /// Only unsubscribes; the fields keep their references.
    /// </summary>
    private void ReleaseAd()
    {
        if(_videoAd != null)
        {
            _videoAd.OnAdAvailabilityChange -= OnAdAvailabilityChange;
        }
        if(_pointWallAd != null)
        {
            _pointWallAd.OnAdAvailabilityChange -= OnAdAvailabilityChange;
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        ReleaseAd();
    }

    #region IAdSpotListener

    /// <summary>
    /// Event-handler overload; it passes false so that handling an availability event never issues
    /// a new ad request.
    /// </summary>
    private void OnAdAvailabilityChange()
    {
        this.OnAdAvailabilityChange(false);
    }

    /// <summary> 广告可用性改变 [先检查广告，在获取状态，广告Bie] </summary>
    /// <param name="request"> 是否请求广告 </param>
    private void OnAdAvailabilityChange(bool request)
    {
        // When the page is inactive nothing runs, and FreeVisible keeps whatever value it had.
        if(gameObject.activeInHierarchy)
        {
            // 可用性默认置否
            StandardModel.FreeVisible = false;
            // If the misc config hides free diamonds, FreeVisible stays false and the ads are not
            // even looked up.
            if(CfgDataCollection.GetMiscCfgData().FreeDiamondVisible)
            {
                FindAd();
                {
                    // Both ad sources are checked, and FreeVisible becomes true if either is
                    // available. When request is true, each unavailable source is asked to load.
                    if(_videoAd != null)
                    {
                        if(_videoAd.IsAdAvailable())
                        {
                            StandardModel.FreeVisible = true;
                        }
                        else if(request)
                        {
                            _videoAd.RequestAd();
                        }
                    }
                    if(_pointWallAd != null)
                    {
                        if(_pointWallAd.IsAdAvailable())
                        {
                            StandardModel.FreeVisible = true;
                        }
                        else if(request)
                        {
                            _pointWallAd.RequestAd();
                        }
                    }
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Runs once per page instance; each list keeps the order returned by its config table.
    /// </summary>
    public override void OnCreate()
    {
        //create diamond package list
        List<IapItem> iapItems = CfgDataCollection.GetIapCfgData().GetAllDiamondPackage();//订单表
        foreach(IapItem item in iapItems)
        {
            StandardModel.StoreDiamondList.Add(item);
        }

        // create gold package list
        {
            List<GoldItem> goldItems = CfgDataCollection.GetGoldPackageCfgData().GetAllGoldPackage();
            foreach(GoldItem item in goldItems)
            {
                StandardModel.GoldList.Add(item);
                // Titles are localized per package index; for example, index 3 reads key "Gold_3".
                string Key = "Gold_" + item.Index;
                item.Title = LanguageManager.GetValue(Key);
            }
        }

        CreateDailySelectionList();
        MonoSingleton<MarkUpdata>.Inst.UpdataMarkData(); //刷新每日特卖自动购物标记
    }

    /// <summary>
    /// Walks the sorted goods and keeps at most six. It stops at the first slot whose unlock level
    /// is above the player's level, even if later slots would pass. It then pads the list with
    /// locked placeholders and marks placeholders the player can already open as unlocked.
    /// </summary>
    private void CreateDailySelectionList()
    {
        ProfileMgr.LocalUserProfile.Day = ProfileMgr.DailySelectionProfile.Day;
        int itemCount = 6;
        int count = 0;
        List<DailySelectionGoodsItem> dailySelectionGoodsItems = ProfileMgr.DailySelectionProfile.GetSortedGoods();
        foreach(DailySelectionGoodsItem item in dailySelectionGoodsItems)
        {
            // count is raised before the test, so the seventh item is the one that breaks; at most
            // six are processed.
            count++;
            if(count > itemCount)
            {
                break;
            }
            bool canShow = UserProfile.Inst.Level >= CfgDataCollection.GetDailySelectionCfgData().GetSlotUnlockLevel(item.slot);
            if(canShow)
            {
                var temp = new DailySelectionItem()
                {
                    CanShow = true,
                    IsLock = (int)DailySelectionItem.ItemState.NotPurchase,
                    Id = item.slot,
                    Price = item.price.Value,
                };
                // A price of 0 makes the item free; free items get no currency icon, and a cost
                // type other than JB or ZS also leaves Currency unset.
                temp.IsFree = temp.Price == 0;
                if(!temp.IsFree)
                {
                    switch(item.price.CostType)
                    {
                        case CostType.JB:
                            temp.Currency = "Icon_Gold";
                            break;
                        case CostType.ZS:
                            temp.Currency = "Icon_Diamond";
                            break;
                    }
                }
                temp.IsBlueprint = false;
                temp.Amount = item.amount;
                if(item.isPurchased)
                {
                    temp.IsBuy = true;
                    if(temp.IsFree)
                    {
                        temp.IsPurchase = LanguageManager.GetValue("IsReceive");
                    }
                    else
                    {
                        temp.IsPurchase = LanguageManager.GetValue("IsPurchase");
                    }
                }
                else
                {
                    temp.IsBuy = false;
                }
                // Chest rewards use k1 of the form "BX:<id>", for example "BX:4" gives chest 4; a
                // non-numeric or empty id falls back to 1. k2 holds the league for the subtitle.
                if(item.k1.StartsWith("BX:"))
                {
                    string[] parts = item.k1.Split(':');
                    int battleChestId = 1;
                    if(!int.TryParse(parts[1], out battleChestId))
                    {
                        battleChestId = 1;
                    }
                    int league = Convert.ToInt32(item.k2);
                    temp.Icon = UIDataUtils.GetBattleChestSpriteName(battleChestId);
                    temp.Title = LocalizeUtils.GetBattleChestName(battleChestId);
                    temp.IconScale = 1.6f;
                    temp.SubTitle = LocalizeUtils.GetLeagueTitle(league);
                    temp.SubTitleColor = new Color32(175, 239, 255, 255);
                    temp.IsBox = true; 
                }
                else
                {
                    // A k1 value not listed here leaves Icon and Title unset, though the item is
                    // still added.
                    switch(item.k1)
                    {
                        case "JB":
                            temp.Icon = "Icon_Gold_Big";
                            temp.Title = LanguageManager.GetValue("Gold");
                            temp.IconScale = 1f;
                            break;
                        case "ZS":
                            temp.Icon = "Icon_Diamond_Big";
                            temp.Title = LanguageManager.GetValue("Diamond");
                            temp.IconScale = 1f;
                            break;
                        case "LJ":
                            temp.Icon = "Icon_Part_Big";
                            temp.Title = LanguageManager.GetValue("Parts");
                            temp.IconScale = 1f;
                            break;
                        // The four blueprint cases differ only in the subtitle key. k2 holds the
                        // tank id, and its rarity chooses both the background sprite and the
                        // subtitle colour.
                        case "LT:PT":
                            temp.IsBlueprint = true;
                            var tankIdPT = Convert.ToInt32(item.k2);
                            temp.Title = LocalizeUtils.GetTankName(tankIdPT);
                            temp.BlueprintBg = UIDataUtils.GetTankBlueprintBottomSpritePath(CfgDataCollection.GetTankEtcInfoCfgData().GetTankRarity(tankIdPT));
                            temp.SubTitleColor =UIDataUtils.GetTankRarityColor32(CfgDataCollection.GetTankEtcInfoCfgData().GetTankRarity(tankIdPT));
                            temp.SubTitle = LanguageManager.GetValue("BpType_Orid");
                            temp.Icon = UIDataUtils.GetTankBlueprintSpritePath(tankIdPT);
                            temp.IconScale = 1.15f;
                            break;
                        case "LT:XY":
                            temp.IsBlueprint = true;
                            var tankIdXY = Convert.ToInt32(item.k2);
                            temp.Title = LocalizeUtils.GetTankName(tankIdXY);
                            temp.BlueprintBg = UIDataUtils.GetTankBlueprintBottomSpritePath(CfgDataCollection.GetTankEtcInfoCfgData().GetTankRarity(tankIdXY));
                            temp.SubTitleColor=UIDataUtils.GetTankRarityColor32(CfgDataCollection.GetTankEtcInfoCfgData().GetTankRarity(tankIdXY));
                            temp.SubTitle = LanguageManager.GetValue("BpType_Rare");
                            temp.Icon = UIDataUtils.GetTankBlueprintSpritePath(tankIdXY);
                            temp.IconScale = 1.15f;
                            break;
                        case "LT:SS":
                            temp.IsBlueprint = true;
                            var tankIdSS = Convert.ToInt32(item.k2);
                            temp.Title = LocalizeUtils.GetTankName(tankIdSS);
                            temp.BlueprintBg = UIDataUtils.GetTankBlueprintBottomSpritePath(CfgDataCollection.GetTankEtcInfoCfgData().GetTankRarity(tankIdSS));
                            temp.SubTitleColor=UIDataUtils.GetTankRarityColor32(CfgDataCollection.GetTankEtcInfoCfgData().GetTankRarity(tankIdSS));
                            temp.SubTitle = LanguageManager.GetValue("BpType_Epic");
                            temp.Icon = UIDataUtils.GetTankBlueprintSpritePath(tankIdSS);
                            temp.IconScale = 1.15f;
                            break;
                        case "LT:CQ":
                            temp.IsBlueprint = true;
                            var tankCQ = Convert.ToInt32(item.k2);
                            temp.Title = LocalizeUtils.GetTankName(tankCQ);
                            temp.BlueprintBg = UIDataUtils.GetTankBlueprintBottomSpritePath(CfgDataCollection.GetTankEtcInfoCfgData().GetTankRarity(tankCQ));
                            temp.SubTitleColor=UIDataUtils.GetTankRarityColor32(CfgDataCollection.GetTankEtcInfoCfgData().GetTankRarity(tankCQ));
                            temp.SubTitle = LanguageManager.GetValue("BpType_Legend");
                            temp.Icon = UIDataUtils.GetTankBlueprintSpritePath(tankCQ);
                            temp.IconScale = 1.15f;
                            break;
                    }
                }
                StandardModel.DailySelectionList.Add(temp);
            }
            else
            {
                break;
            }
        }
        // With 0 to 3 real items the list is padded to 3, and with 4 to 6 it is padded to 6. For
        // example, 2 real items get one placeholder and 5 get one. Each placeholder's Id is read
        // from Count after its own Add, and its unlock level comes from that slot id.
        if(StandardModel.DailySelectionList.ItemsCount <= 3) //补齐六个，数量偏少为锁定道具
        {
            while(StandardModel.DailySelectionList.ItemsCount != 3)
            {
                var temp1 = new DailySelectionItem()
                {
                    CanShow = true,
                };
                StandardModel.DailySelectionList.Add(temp1);
                var id = StandardModel.DailySelectionList.Count;
                temp1.IsLock = (int)DailySelectionItem.ItemState.Locked;
                temp1.Id = id;
                temp1.GaryColor = true;
                temp1.UnlockLevel = CfgDataCollection.GetDailySelectionCfgData().GetSlotUnlockLevel(id);
                temp1.LockOrNoGoodsTips = LanguageManager.GetValue("LockTip", temp1.UnlockLevel);
            }
        }
        else if(StandardModel.DailySelectionList.ItemsCount > 3 && StandardModel.DailySelectionList.ItemsCount <= 6)
        {
            while(StandardModel.DailySelectionList.ItemsCount != 6)
            {
                var temp1 = new DailySelectionItem()
                {
                    CanShow = true,
                };
                StandardModel.DailySelectionList.Add(temp1);
                var id = StandardModel.DailySelectionList.Count;
                temp1.IsLock = (int)DailySelectionItem.ItemState.Locked;
                temp1.Id = id;
                temp1.GaryColor = true;
                temp1.UnlockLevel = CfgDataCollection.GetDailySelectionCfgData().GetSlotUnlockLevel(id);
                temp1.LockOrNoGoodsTips = LanguageManager.GetValue("LockTip", temp1.UnlockLevel);
            }
        }
        // Only entries not in the NotPurchase state, which here means the placeholders, are
        // switched to Unlock with the "Unlocked" tip once the player's level reaches their
        // UnlockLevel.
        for(int i = 0; i < StandardModel.DailySelectionList.Count; i++)
        {
            var temp2 = StandardModel.DailySelectionList.GetItem(i);
            if(UserProfile.Inst.Level >= temp2.UnlockLevel)
            {
                if(temp2.IsLock != (int)DailySelectionItem.ItemState.NotPurchase)
                {
                    temp2.IsLock = (int)DailySelectionItem.ItemState.Unlock;
                    temp2.LockOrNoGoodsTips = LanguageManager.GetValue("Unlocked");
                }
            }
        }
    }

    /// <summary>
    /// On showing, request is true, so unavailable ads are asked to load. The listener is added
    /// before the first refresh, so later profile updates also refresh the page.
    /// </summary>
    public override void OnBringIn()
    {
        OnAdAvailabilityChange(true);

        Messenger.AddListener("UserProfileUpdate", Refalsh);
        Refalsh();
    }

    /// <summary>
    /// With a "Row" parameter the page scrolls to that row. Otherwise, if daily goods item 1
    /// exists, is unpurchased and costs 0, Row is set to 1 and the page scrolls there.
    /// </summary>
    public override void OnRefresh()
    {
        StopCoroutine(ScrollSmooth());
        if(Param.ContainsKey("Row"))
        {
            StartCoroutine(ScrollSmooth());
        }
        else
        {
            var temp = ProfileMgr.DailySelectionProfile.GetGoodsItem(1);
            if(temp != null)
            {
                if(!temp.isPurchased && temp.price.Value == 0)
                {
                    Param.Add("Row", 1);
                    StartCoroutine(ScrollSmooth());
                }
            }
        }
    }
    /// <summary>
    /// Removing Row here stops the next OnRefresh from scrolling to a stale row.
    /// </summary>
    public override void OnDismiss()
    {
        Messenger.RemoveListener("UserProfileUpdate", Refalsh);
        Param.Remove("Row");
    }

    /// <summary>
    /// 更新
    /// </summary>
    public void Refalsh()
    {
        // When this scene-scoped flag comes back true, the daily list is rebuilt from scratch
        // before the state passes below.
        var needRefreshSales = SGData.PopBool("Mark_RefreshDailySelectionUI", false, SGData.DataScope.Scene);
        if(needRefreshSales)
        {
            StandardModel.DailySelectionList.Clear();
            CreateDailySelectionList();
        }
        foreach(var data in StandardModel.DailySelectionList.Items)
        {
            // Only NotPurchase entries query the profile, by slot id; every other entry,
            // placeholders included, ends with IsBuy false.
            if(data.IsLock == (int)DailySelectionItem.ItemState.NotPurchase && ProfileMgr.DailySelectionProfile.GetGoodsItem(data.Id).isPurchased)
            {
                data.IsBuy = true;
                if(data.IsFree)
                {
                    data.IsPurchase = LanguageManager.GetValue("IsReceive");
                }
                else
                {
                    data.IsPurchase = LanguageManager.GetValue("IsPurchase");
                }
            }
            else
            {
                data.IsBuy = false;
            }
        }
        // Locked placeholders whose level is now reached become Unlock; their tip text is not
        // changed in this pass.
        for(int i = 0; i < StandardModel.DailySelectionList.Count; i++)
        {
            var item = StandardModel.DailySelectionList.GetItem(i);
            if(UserProfile.Inst.Level >= item.UnlockLevel)
            {
                if(item.IsLock == (int)DailySelectionItem.ItemState.Locked)
                {
                    item.IsLock = (int)DailySelectionItem.ItemState.Unlock;
                }
            }
        }
        foreach(var data in StandardModel.StoreDiamondList.Items)
        {
            // Each diamond package's IsFirst is refreshed from the purchase-record count for that
            // package index.
            data.IsFirst = ProfileMgr.IAPRecordProfile.GetTimes(DataType.ZS, data.Index);
        }
    }

    /// <summary>
    /// Waits for the end of frame so the content layout exists before a child is measured. Row is
    /// 1-based, so child index - 1 is used. The offset is half the spare viewport height minus 15;
    /// for example, a viewport of 800 and a row of 200 give (800 - 200) / 2 - 15 = 285.
    /// </summary>
    private IEnumerator<object> ScrollSmooth()
    {
        yield return Yielders.EndOfFrame;
        if(Param.ContainsKey("Row"))
        {
            int index = int.Parse(Param["Row"].ToString());
            RectTransform temp = scroll.content.GetChild(index - 1) as RectTransform;
            float remainViewportHeight = (ScrollEx.Height(scroll.viewport) - ScrollEx.Height(temp)) / 2 - 15;
            ScrollEx.ScrollRow(scroll, temp, SmoothTime, remainViewportHeight, 0);
        }
        else
        {
            yield break;
        }
        yield return Yielders.EndOfFrame;
        // Row is removed one frame after the scroll starts, so a later refresh does not repeat it.
        Param.Remove("Row");
    }

    private void OnApplicationFocus(bool hasFocus)
    {
        // Regaining focus re-checks ads with requests enabled.
        if(hasFocus)
        {
            OnAdAvailabilityChange(true);
        }
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        // Resuming from pause re-checks ads with requests enabled, the same as regaining focus.
        if(!pauseStatus)
        {
            OnAdAvailabilityChange(true);
        }
    }
}
