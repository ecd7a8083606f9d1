/*
 * Shows a confirmation dialog for extending a team that displays a cost. Show packs the title,
 * message, Cost and confirm handler into a PageParam and opens the popup. OnBringIn then reads the
 * "cost" entry to fill the bound amount, currency icon and affordability flag.
 */
using System;
using UIBinding;
using UnityEngine;

/// <summary>
/// 战队拓展提示对话框表现逻辑
/// </summary>
public class TeamExtendDialogPage : DialogPage
{
    #region Bind Propertyies

    [Bind("upgradeTeamCost")]
    private readonly IntProperty _privateUpgradeTeamCostProperty = new IntProperty();

    /// <summary>
    /// 总升级花费（如：20钻石升级xx战队内xxxx）
    /// </summary>
    public int UpgradeTeamCost
    {
        get { return this._privateUpgradeTeamCostProperty.GetValue(); }
        set { this._privateUpgradeTeamCostProperty.SetValue(value); }
    }

    [Bind("costTypeSprite")]
    private readonly Property<string> _privateCostTypeSpriteProperty = new Property<string>();

    /// <summary>
    /// 消费物品类型的图标资源(Gold/Diamond)
    /// </summary>
    public string CostTypeSprite
    {
        get { return this._privateCostTypeSpriteProperty.GetValue(); }
        set { this._privateCostTypeSpriteProperty.SetValue(value); }
    }

    [Bind("moneyEnough")]
    private readonly BoolProperty _privateMoneyEnoughProperty = new BoolProperty();

    /// <summary>
    /// 钻石或者金钱是否足够
    /// </summary>
    public bool MoneyEnough
    {
        get { return this._privateMoneyEnoughProperty.GetValue(); }
        set { this._privateMoneyEnoughProperty.SetValue(value); }
    }
    #endregion

    /// <summary>
    /// A caller-supplied pageData is changed in place. Its "pageName" entry, when present, selects
    /// another popup page to open. The title, message, cost, handler and a button count of 2
    /// overwrite any keys with the same names.
    /// </summary>
    public static void Show(string title, string message, Cost cost, Action btnEvtHandle, PageParam pageData = null)
    {
        var dPageName = "TeamExtendDialogPage";
        if (pageData == null)
        {
            pageData = new PageParam();
        }
        if (pageData.ContainsKey("pageName"))
        {
            dPageName = ((string)pageData["pageName"]);
        }
        pageData["title"] = title;
        pageData["message"] = message;
        pageData["cost"] = cost;
        pageData["rightBtnEvtHandle"] = btnEvtHandle;
        pageData["btnNum"] = 2;
        PageMgr.ShowPopPage(dPageName, pageData);

    }
    public override void OnBringIn()
    {
        base.OnBringIn();
        {
            // Opening this page without a "cost" entry fails here, because the entry is read and
            // cast with no check. Show always supplies one.
            var cost = (Cost)Param["cost"];
            UpgradeTeamCost = cost.Value;
            CostTypeSprite = UIDataUtils.GetCurrencySprite(cost.CostType);
            MoneyEnough = ProfileMgr.PlayerWallet.IsMoneyEnough(cost);
        }
    }
}
