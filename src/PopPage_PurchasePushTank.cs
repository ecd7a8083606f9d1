/*
 * Fills the tank purchase pop page's model from the page parameters and config tables each time
 * the page is brought in. The product key comes from the ProductID parameter. The IAP entry it
 * selects supplies tank id, product id, price and scale, and the tank id then drives the name,
 * rarity, color and type lookups. The product's ZS value chooses between a blueprint offer and a
 * diamond offer.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PopPage_PurchasePushTank : AbstractPage<PopPage_PurchasePushTankModel>
{
	public PopPage_PurchasePushTank() : base()
	{
	}
	
	public override void OnCreate()
	{
	}
	
	public override void OnBringIn()
	{
		// If the parameter is absent, ProductID keeps whatever value it had from an earlier
		// opening.
		if(this.Param.ContainsKey("ProductID"))
		{
			this.StandardModel.ProductID = this.Param["ProductID"].ToString();
		}
		
		IAPProduct iAPProduct = CfgDataCollection.GetIapCfgData(true).GetIapProduct(this.StandardModel.ProductID);
		this.StandardModel.TankId = iAPProduct.TankID;
		this.StandardModel.ProductId = iAPProduct.productId;
		this.StandardModel.Icon = UIDataUtils.GetTankBlueprintSpritePath(this.StandardModel.TankId);
		this.StandardModel.TankName = LocalizeUtils.GetTankName(this.StandardModel.TankId);
		TankRarity tankRarity = CfgDataCollection.GetTankEtcInfoCfgData(true).GetTankRarity(this.StandardModel.TankId);
		this.StandardModel.TankRarity = LocalizeUtils.GetTankRarity(tankRarity);
		this.StandardModel.Color = UIDataUtils.GetTankRarityColor32(tankRarity);
		this.StandardModel.Price = iAPProduct.price;
		this.StandardModel.Scale = iAPProduct.scale;
		TankType tankType = CfgDataCollection.GetTankEtcInfoCfgData(true).GetTankEtcInfo(this.StandardModel.TankId).TankType;
		this.StandardModel.TankType = LocalizeUtils.GetTankType(tankType);
		this.StandardModel.TankTypeIcon = UIDataUtils.GetTankTypeIcon(tankType);
		// Example: a ZS of 0 gives a blueprint offer whose Amount is LT, say 20; a ZS of 500 gives
		// a diamond offer with Amount 500.
		this.StandardModel.IsBp = (iAPProduct.ZS == 0);
		this.StandardModel.Title = LanguageManager.GetValue("TankPackageTitle");
		if(this.StandardModel.IsBp)
		{
			this.StandardModel.Amount = iAPProduct.LT;
			this.StandardModel.BottomSprite = UIDataUtils.GetTankBlueprintBottomSpritePath(tankRarity);
			this.StandardModel.ItemIcon = this.StandardModel.Icon;
			this.StandardModel.ItemName = LocalizeUtils.GetTankName(this.StandardModel.TankId);
			this.StandardModel.SmallIcon = UIDataUtils.GetRectBlueprintIcon(tankRarity);
		}
		else
		{
			// BottomSprite is not set on this path, so it keeps any value from an earlier
			// blueprint offer.
			this.StandardModel.Amount = iAPProduct.ZS;
			this.StandardModel.ItemIcon = "IAP_1";
			this.StandardModel.ItemName = LanguageManager.GetValue("Diamond");
			this.StandardModel.SmallIcon = "Icon_Diamond";
		}
	}
}
