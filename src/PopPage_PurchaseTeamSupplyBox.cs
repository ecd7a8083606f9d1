/*
 * Shows a team supply package offer. OnRefresh stores the ProductId page parameter, and OnBringIn
 * uses that stored id to look up the package in IAP config and copy its fields into the model.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PopPage_PurchaseTeamSupplyBox : AbstractPage<PopPage_PurchaseTeamSupplyBoxModel>
{
	/// <summary>
	/// Null until OnRefresh runs; OnBringIn uses it as the lookup key and as the model's ProductId.
	/// </summary>
	private string productId;
	
	public PopPage_PurchaseTeamSupplyBox() : base()
	{
	}
	
	public override void OnCreate()
	{
	}
	
	public override void OnBringIn()
	{
		TeamSupplyPackageItem teamSupplyPackageItem = CfgDataCollection.GetIapCfgData(true).GetTeamSupplyPackageItem(this.productId);
		this.StandardModel.DiamondNum = teamSupplyPackageItem.DiamondAmount;
		this.StandardModel.Title = teamSupplyPackageItem.Title;
		this.StandardModel.Icon = teamSupplyPackageItem.Icon;
		this.StandardModel.SupplyBoxAmount = teamSupplyPackageItem.SupplyBoxAmount;
		// Localized ContainsDiamonds text, filled with the diamond amount per box and then the box
		// count.
		this.StandardModel.Info1 = LanguageManager.GetValue("ContainsDiamonds", teamSupplyPackageItem.OneSupplyDiamondAmount, teamSupplyPackageItem.SupplyBoxAmount);
		this.StandardModel.ProductId = this.productId;
		this.StandardModel.Price = teamSupplyPackageItem.Price;
	}
	
	public override void OnRefresh()
	{
		this.productId = this.Param["ProductId"].ToString();
	}
}
