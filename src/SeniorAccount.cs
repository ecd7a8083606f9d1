/*
 * Builds and drives the store's VIP page, which shows a list of senior-account offers and a list
 * of weekly and monthly card offers as bound ItemContext entries. OnCreate fills both lists once
 * from config data. OnBringIn subscribes to UserProfileUpdate, then recomputes the card states and
 * offer titles, and OnDismiss removes that subscription. Clicking an offer opens the purchase
 * popup with its Index. Clicking a card buys it, claims the day's diamonds or shows an
 * already-received tip, depending on the IsBuy and IsAllowReceive values the page copied from
 * ProfileMgr's card profiles.
 */
using System.Collections;
using System.Collections.Generic;
using UIBinding;
using UnityEngine.UI;
using DG;
using DG.Tweening;

/// <summary>
/// One senior-account offer row. Index identifies the offer to the purchase popup, and
/// Store_SeniorPage builds Title from Day.
/// </summary>
public class SeniorAccountItem : ItemContext
{
    private readonly IntProperty _privateIndexProperty = new IntProperty();
    private readonly Property<string> _privateTitleProperty = new Property<string>();
    private readonly Property<string> _privatePriceProperty = new Property<string>();
    private readonly Property<string> _privateIconProperty = new Property<string>();
    private readonly Property<string> _privateCurrencyProperty = new Property<string>();
    private readonly IntProperty _privateDayProperty = new IntProperty();

    public int Index
    {
        get { return _privateIndexProperty.GetValue(); }
        set { _privateIndexProperty.SetValue(value); }
    }

    public string Title
    {
        get { return _privateTitleProperty.GetValue(); }
        set { _privateTitleProperty.SetValue(value); }
    }

    public string Price
    {
        get { return _privatePriceProperty.GetValue(); }
        set { _privatePriceProperty.SetValue(value); }
    }

    public string Icon
    {
        get { return _privateIconProperty.GetValue(); }
        set { _privateIconProperty.SetValue(value); }
    }

    public string Currency
    {
        get { return _privateCurrencyProperty.GetValue(); }
        set { _privateCurrencyProperty.SetValue(value); }
    }

    public int Day
    {
        get { return _privateDayProperty.GetValue(); }
        set { _privateDayProperty.SetValue(value); }
    }
    
    /// <summary>
    /// Only the Index is passed, under the key "Index", so the popup has to find the offer from
    /// that number alone.
    /// </summary>
    public override void Click()
    {
        PageMgr.ShowPopPage("PopPage_PurchaseVIP",
        PageParam.Hash("Index", Index));
    }
}

/// <summary>
/// One card row. Index 1 is the weekly card and Index 2 the monthly card, matching how
/// Store_SeniorPage pairs them with WeeklyCardProfile and MonthlyCardProfile.
/// </summary>
public class CardItem : ItemContext
{
    private readonly Property<string> _privateTitleProperty = new Property<string>();
    private readonly Property<string> _privatePriceProperty = new Property<string>();
    private readonly IntProperty _privateMonthlyCardDiamondAmountProperty = new IntProperty();
    private readonly Property<string> _privateCurrencyProperty = new Property<string>();
    private readonly Property<string> _privateDayProperty = new Property<string>();
    private readonly IntProperty _privateIndexProperty = new IntProperty();
    private readonly BoolProperty _privateIsBuyProperty = new BoolProperty();
    private readonly BoolProperty _privateIsAllowReceiveProperty = new BoolProperty();
    private readonly IntProperty _privateRemaindingDayProperty = new IntProperty();
    private readonly Property<string> _privateIAPIconProperty = new Property<string>();
    private readonly Property<string> _privateproductIdProperty = new Property<string>();

    public string Title
    {
        get { return _privateTitleProperty.GetValue(); }
        set { _privateTitleProperty.SetValue(value); }
    }

    public string Price
    {
        get { return _privatePriceProperty.GetValue(); }
        set { _privatePriceProperty.SetValue(value); }
    }

    public int MonthlyCardDiamondAmount
    {
        get { return _privateMonthlyCardDiamondAmountProperty.GetValue(); }
        set { _privateMonthlyCardDiamondAmountProperty.SetValue(value); }
    }

    public string Currency
    {
        get { return _privateCurrencyProperty.GetValue(); }
        set { _privateCurrencyProperty.SetValue(value); }
    }

    public string Day
    {
        get { return _privateDayProperty.GetValue(); }
        set { _privateDayProperty.SetValue(value); }
    }

    public int Index
    {
        get { return _privateIndexProperty.GetValue(); }
        set { _privateIndexProperty.SetValue(value); }
    }

    public bool IsBuy
    {
        get { return _privateIsBuyProperty.GetValue(); }
        set { _privateIsBuyProperty.SetValue(value); }
    }

    public bool IsAllowReceive
    {
        get { return _privateIsAllowReceiveProperty.GetValue(); }
        set { _privateIsAllowReceiveProperty.SetValue(value); }
    }

    public int RemaindingDay
    {
        get { return _privateRemaindingDayProperty.GetValue(); }
        set { _privateRemaindingDayProperty.SetValue(value); }
    }

    public string IAPIcon
    {
        get { return _privateIAPIconProperty.GetValue(); }
        set { _privateIAPIconProperty.SetValue(value); }
    }

    public string productId
    {
        get { return _privateproductIdProperty.GetValue(); }
        set { _privateproductIdProperty.SetValue(value); }
    }

    /// <summary>
    /// Each known card has three outcomes. If it is not bought, one unit of productId is purchased.
    /// If it is bought and claimable, the claim request is sent, a reward tip is shown and the
    /// reward is logged. If it is bought but not claimable, the already-received tip is shown. An
    /// Index other than 1 or 2 does nothing.
    /// </summary>
    public override void Click()
    {
        if (Index == 1)
        {
            if (IsBuy == false)
            {
                // IsBuy is not changed here; it only changes when the page recomputes it from the
                // profile.
                Singleton<IAPManager>.Inst.PurchaseProduct(productId, 1);
            }
            else
            {
                if (IsAllowReceive)
                {
                    MonoSingleton<Server>.Inst.HandRequest("ReceiveWeeklyDiamond");
                    // The tip text formats the diamond amount together with the localized currency
                    // name.
                    MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("YouReceivedTip", MonthlyCardDiamondAmount, LanguageManager.GetValue("zs")), UnityEngine.Color.red);
                    GameAnalysis.RewardZS(MonthlyCardDiamondAmount, GameAnalysis.RewardSource.IAP购买);
                    // This is cleared locally, without waiting for any reply to the request, so a
                    // second click before the next profile update shows the already-received tip.
                    IsAllowReceive = false;
                }
                else
                {
                    MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("ReceivedToday"), UnityEngine.Color.red);
                }
            }
        }
        else if(Index == 2)
        {
            if (IsBuy == false)
            {
                Singleton<IAPManager>.Inst.PurchaseProduct(productId, 1);
            }
            else
            {
                if (IsAllowReceive)
                {
                    // Same flow as the weekly card, but with the monthly request name.
                    MonoSingleton<Server>.Inst.HandRequest("ReceiveMonthlyDiamond");
                    MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("YouReceivedTip", MonthlyCardDiamondAmount, LanguageManager.GetValue("zs")), UnityEngine.Color.red);
                    IsAllowReceive = false;
                    GameAnalysis.RewardZS(MonthlyCardDiamondAmount, GameAnalysis.RewardSource.IAP购买);
                }
                else
                {
                    MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("ReceivedToday"), UnityEngine.Color.red);
                }
            }
        }       
    }
}
/// <summary>
/// VIP store page that owns both row lists and keeps the card rows matched to the player's profile.
/// </summary>
public class Store_SeniorPage : AbstractPage
{
    private readonly Collection<SeniorAccountItem> _privateSeniorAccountList = new Collection<SeniorAccountItem>();
    /// <summary>
    /// Card rows, one per IAP config entry of DataType.YK, in the order the config returns them.
    /// </summary>
    private readonly Collection<CardItem> _privateMothlyCard = new Collection<CardItem>();

    public Collection<SeniorAccountItem> SeniorAccountList
    {
        get { return _privateSeniorAccountList; }
    }

    public Collection<CardItem> MothlyCard
    {
        get
        {
            return _privateMothlyCard;
        }
    }

    /// <summary>
    /// Scroll view that ScrollSmooth moves. It must be assigned before any card becomes claimable.
    /// </summary>
    public ScrollRect scroll;

    /// <summary>
    /// Runs once. Senior items come straight from config. Card items are built from the IAP
    /// entries, and any Index other than 1 gets the monthly title, day text and icon. Only Index 1
    /// and 2 get their flags from a profile; any other Index keeps false for both.
    /// </summary>
    public override void OnCreate()
    {
        var seniorList = CfgDataCollection.GetSeniorAccountCfgData(true).GetAllSeniorAccountItem();
        foreach (var senior in seniorList)
        {
            SeniorAccountList.Add(senior);
        }

        var iapWeekCard = CfgDataCollection.GetIapCfgData(true).GetIapProuductByDataType(DataType.YK);
        foreach(var iap in iapWeekCard)
        {
            CardItem item = new CardItem();
            item.Currency = "Icon_Diamond";
            item.MonthlyCardDiamondAmount = iap.ZS;
            item.Price = iap.price;
            item.Title = (iap.Index == 1 ? LanguageManager.GetValue("WeeklyCardTitle") : LanguageManager.GetValue("MonthlyCardTitle"));
            item.Day = (iap.Index == 1 ? LanguageManager.GetValue("Seven") : LanguageManager.GetValue("Thirty"));
            item.IAPIcon = (iap.Index == 1 ? "IAP_WeekCard" : "IAP_MonthCard");
            item.Index = iap.Index;
            item.productId = iap.productId;
            if (iap.Index == 1)
            {
                // IsBuy is true for any status except CanBuy, so CanReceive counts as bought.
                // IsAllowReceive is true only for CanReceive.
                item.IsBuy = ProfileMgr.WeeklyCardProfile.Statu == CardStatus.CanBuy ? false : true;
                item.IsAllowReceive = ProfileMgr.WeeklyCardProfile.Statu == CardStatus.CanReceive ? true : false;
            }
            else if (iap.Index == 2)
            {
                item.IsBuy = ProfileMgr.MonthlyCardProfile.Statu == CardStatus.CanBuy ? false : true;
                item.IsAllowReceive = ProfileMgr.MonthlyCardProfile.Statu == CardStatus.CanReceive ? true : false;
            }
            MothlyCard.Add(item);
        }
    }

    public override void OnBringIn()
    {
        // The same method reference is removed in OnDismiss, so these two calls must stay paired,
        // or a dismissed page keeps receiving updates.
        Messenger.AddListener("UserProfileUpdate", UpdataCard);
        UpdataCard();
        UpdateSeniorAccount();
    }

    public override void OnDismiss()
    {
        Messenger.RemoveListener("UserProfileUpdate", UpdataCard);
    }

    /// <summary>
    /// Recomputes every card from the current profile, including RemainingTimes, which OnCreate
    /// never sets. Each claimable card starts its own ScrollSmooth, so when both cards are
    /// claimable two tweens run toward the same position.
    /// </summary>
    private void UpdataCard()
    {
        foreach(var card in MothlyCard.Items)
        {
            if(card.Index == 1)
            {
                card.IsBuy = ProfileMgr.WeeklyCardProfile.Statu == CardStatus.CanBuy ? false : true;
                card.IsAllowReceive = ProfileMgr.WeeklyCardProfile.Statu == CardStatus.CanReceive ? true : false;
                card.RemaindingDay = ProfileMgr.WeeklyCardProfile.RemainingTimes;
                if (card.IsAllowReceive)
                {
                    StartCoroutine(ScrollSmooth());
                }
            }
            else if(card.Index == 2)
            {
                card.IsBuy = ProfileMgr.MonthlyCardProfile.Statu == CardStatus.CanBuy ? false : true;
                card.IsAllowReceive = ProfileMgr.MonthlyCardProfile.Statu == CardStatus.CanReceive ? true : false;
                card.RemaindingDay = ProfileMgr.MonthlyCardProfile.RemainingTimes;
                if (card.IsAllowReceive)
                {
                    StartCoroutine(ScrollSmooth());
                }
            }
        }
    }

    /// <summary>
    /// Sets Title from Day each time the page is shown, overwriting any earlier Title. Day 1 uses
    /// the FormatDayOne key; any other value, such as 30, is formatted with FormatDay.
    /// </summary>
    private void UpdateSeniorAccount()
    {
        foreach(var senior in SeniorAccountList.Items)
        {
            senior.Title = senior.Day == 1 ? LanguageManager.GetValue("FormatDayOne", senior.Day) : LanguageManager.GetValue("FormatDay", senior.Day);
        }
    }

    /// <summary>
    /// 平滑滑动
    /// </summary>
    /// <returns></returns>
    IEnumerator ScrollSmooth()
    {
        // The tween waits until the end of the current frame, after that frame's updates have run.
        yield return Yielders.EndOfFrame;
        // Tweens the vertical normalized position to 1, the top of the scroll view, over half a
        // second.
        scroll.DOVerticalNormalizedPos(1, 0.5f);
    }
}
