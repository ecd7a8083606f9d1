/*
 * In-app product catalogue: products by id, by data type and index, or pushed for a tank or league
 * index; diamond and team supply lists; all ids; and price text updates by id.
 */
using System.Collections.Generic;

public interface IIapCfgData : ICfgData
{
    List<IapItem> GetAllDiamondPackage();

    TeamSupplyPackageItem GetTeamSupplyPackageItem(string productId);

    List<TeamSupplyPackageItem> GetAllTeamSupplyPackageItem();

    List<IAPProduct> GetIapProuductByDataType(DataType dataType);

    IAPProduct GetPushTankData(int tankID);

    IAPProduct GetPushLeagueIAP(int leagueIAPIndex);

    IAPProduct GetIapProduct(string productId);

    IAPProduct GetIapProduct(DataType dataType, int index);

    List<string> GetAllProductIds();

    void UpdateProductPrice(string productId, string price);
}
