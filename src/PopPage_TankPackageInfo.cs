/// <summary>
/// Fills the pop-up's model from a product ID in the page parameters: it looks up the purchasable
/// product, then writes the tank's art, name and rarity visuals, an optional paint entry and one
/// extra reward line; only OnRefresh does any work.
/// </summary>
public class PopPage_TankPackageInfo : AbstractPage<PopPage_TankPackageInfoModel>
{
    public override void OnBringIn()
    {
    }
    public override void OnCreate()
    {
    }
    
    public override void OnRefresh()
    {
        // Without a ProductID nothing is written, and the model keeps its previous values.
        if (Param.ContainsKey("ProductID"))
        {
            var productId = Param["ProductID"].ToString();
            var product = CfgDataCollection.GetIapCfgData(true).GetIapProduct(productId);
            StandardModel.TankId = product.TankID;
            StandardModel.Icon = UIDataUtils.GetTankBlueprintSpritePath(StandardModel.TankId);
            StandardModel.TankName = LocalizeUtils.GetTankName(StandardModel.TankId);
            var rarity = CfgDataCollection.GetTankEtcInfoCfgData(true).GetTankRarity(StandardModel.TankId);
            StandardModel.TankRarity = UIDataUtils.GetTankBlueprintBottomSpritePath(rarity);
            StandardModel.Color = UIDataUtils.GetTankRarityColor32(rarity);
            // A ZS of 0 picks the tank case: ZS 0 with LT 3 shows the tank name with 3, while ZS
            // 500 shows the Diamond text with 500.
            StandardModel.HasBp = product.ZS == 0;
            StandardModel.Title = LanguageManager.GetValue("TankPackageTitle");
            StandardModel.HasCoat = product.TZ > 0;
            if (StandardModel.HasCoat)
            {
                StandardModel.CoatName = LocalizeUtils.GetPaintingName(product.TZ);
                StandardModel.CoatIcon = UIDataUtils.GetPaintingIconName(product.TZ);
                StandardModel.CoatDate = LanguageManager.GetValue("Forever");
            }
            
            StandardModel.AppendageName = StandardModel.HasBp ? StandardModel.TankName : LanguageManager.GetValue("Diamond");
            StandardModel.AppendageNum = StandardModel.HasBp ? product.LT : product.ZS;
            StandardModel.AppendageIcon = UIDataUtils.GetCurrencySprite(CostType.ZS);
        }
        
    }
}
