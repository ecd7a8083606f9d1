/*
 * Drives the store screen's tabs. Main_StorePageModel holds the bound tab index, chest count and
 * review flag, while Main_StorePage picks which entry of TabPageNames to show. OnRefresh chooses
 * the tab from review mode, from weekly or monthly cards that can be bought, and from the one-shot
 * "Row" or "pushTank" page parameters. Between OnBringIn and OnDismiss the page shows a tip for
 * each purchase-success message and updates the chest count once a second.
 */
using System.Collections.Generic;
using Common;
using UIBinding;
using UnityEngine;
using XLua;

public class Main_StorePageModel: AbstractMode
{
    private readonly IntProperty _privateActiveIndexProperty = new IntProperty();
    private readonly IntProperty _privateHasChestProperty = new IntProperty();
    private readonly BoolProperty _privateIsReviewProperty = new BoolProperty();

    public Main_StorePageModel(AbstractPage basePage) : base(basePage)
    {
    }

    /// <summary>
    /// In review mode tab 5 is shown first; a boxed int in param[0] then replaces it as the index
    /// into TabPageNames.
    /// </summary>
    public void ClickTab(object[] param)
    {
        if(IsReview)
        {
            ActiveIndex = 5;
            Page.ShowTabPage(Main_StorePage.TabPageNames[ActiveIndex], null);
        }
        if (param != null && param.Length > 0)
        {
            ActiveIndex = (int)param[0];
            Page.ShowTabPage(Main_StorePage.TabPageNames[ActiveIndex], null);
        }
    }

    public int ActiveIndex
    {
        get { return this._privateActiveIndexProperty.GetValue(); }
        set { this._privateActiveIndexProperty.SetValue(value); }
    }

    public int HasChest
    {
        get { return this._privateHasChestProperty.GetValue(); }
        set { this._privateHasChestProperty.SetValue(value); }
    }

    public bool IsReview {
        get { return this._privateIsReviewProperty.GetValue(); }
        set { this._privateIsReviewProperty.SetValue(value); }
    }
}

public class Main_StorePage : AbstractPage<Main_StorePageModel>
{
    public static readonly List<string> TabPageNames = new List<string>()
        { string.Empty, "Store_DiscountPage", "Store_GiftBagPage","Store_SeniorPage" ,"Store_IAPChest","Store_AllIAP" };

    public bool IsReview;
    public override void OnCreate()
    {
    }

    public override void OnBringIn()
    {
        Messenger<string>.AddListener("StorePurchaseSuccess", Tip);

        // Refresh first runs after 0.2 s and then every second, until OnDismiss calls
        // CancelInvoke.
        InvokeRepeating("Refresh", 0.2f, 1.0f);
    }

    /// <summary>
    /// Must mirror OnBringIn so that repeated bring-ins do not stack listeners.
    /// </summary>
    public override void OnDismiss()
    {
        Messenger<string>.RemoveListener("StorePurchaseSuccess", Tip);

        CancelInvoke();
    }

    public void Tip(string tip)
    {
        MonoSingletonAC<TipsMar>.Inst.Create(tip, Color.white);
    }

    public override void OnRefresh()
    {
        StandardModel.IsReview = UserProfile.Inst.Review == 1;
        if (StandardModel.IsReview)
        {
            StandardModel.ActiveIndex = 5;
            ShowTabPage(TabPageNames[StandardModel.ActiveIndex], null);
            return;
        }
        if (ProfileMgr.WeeklyCardProfile.Statu == CardStatus.CanBuy || ProfileMgr.MonthlyCardProfile.Statu == CardStatus.CanBuy)
        {
            if (!Param.ContainsKey("Row"))
            {
                StandardModel.ActiveIndex = 3;
                ShowTabPage(TabPageNames[StandardModel.ActiveIndex], null);
                return;
            }
        }
        if (Param.ContainsKey("Row"))
        {
            StandardModel.ActiveIndex = 1;
            ShowTabPage(TabPageNames[StandardModel.ActiveIndex], Param);
            // Removed after use so that a later refresh without a new request does not reopen the
            // same row.
            Param.Remove("Row");
        }
        else if (Param.ContainsKey("pushTank"))
        {
            StandardModel.ActiveIndex = 2;
            ShowTabPage(TabPageNames[StandardModel.ActiveIndex], Param);
            Param.Remove("pushTank");
        }
        else
        {
            // Only tabs 1 to 3 are kept here; for example, an index of 5 left from review mode, or
            // 0 at start, falls back to 1.
            if (StandardModel.ActiveIndex < 1 || StandardModel.ActiveIndex > 3)
            {
                StandardModel.ActiveIndex = 1;
            }

            ShowTabPage(TabPageNames[StandardModel.ActiveIndex], null);
        }
    }

    public void Refresh()
    {
        StandardModel.HasChest = ProfileMgr.IAPChestProfile.GetChestAmount();
    }
}
