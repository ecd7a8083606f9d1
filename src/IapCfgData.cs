/*
 * Answers lookups against one in-app purchase table that LoadConfig reads from the
 * "DefaultIapData" asset. Some methods return the stored IAPProduct entries themselves. Others
 * copy product fields into IapItem or TeamSupplyPackageItem, adding a localized title and an icon
 * key built from the product's Index. UpdateProductPrice changes a loaded entry's price in place,
 * so every later lookup in this class sees the new price. LoadConfig has to run before any other
 * method, because they all read _iapData.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class IapCfgData : IIapCfgData, ICfgData
{
    /// <summary>
    /// Stays null until LoadConfig runs.
    /// </summary>
    private IapData _iapData;

    /// <summary>
    /// 加载
    /// </summary>
    public void LoadConfig()
    {
        _iapData = Loader.ScriptableConfigLoader<IapData>("DefaultIapData");
    }

    /// <summary>
    /// 根据Id获取钻石包
    /// </summary>
    /// <param name="productId"></param>
    /// <returns></returns>
    public IapItem GetDiamondPackage(string productId)
    {
        // The search covers every product type, not only diamond packs, and stops at the first
        // entry with a matching productId.
        foreach (var iap in _iapData.IapCollections)
        {
            if (iap.productId == productId)
            {
                var iapItem = new IapItem()
                {
                    ProductId = iap.productId,
                    Index = iap.Index
                };
                // The same string serves as the localization key and the icon name; for example,
                // Index 3 gives "IAP_3" for both.
                var strName = "IAP_" + iap.Index;
                iapItem.Title = LanguageManager.GetValue(strName); 
                iapItem.Icon = strName;
                iapItem.Price = iap.price;
                iapItem.Num = iap.ZS;
                iapItem.FRNum = iap.FRNum;
                // The first-purchase state comes from the diamond purchase record for this Index.
                iapItem.IsFirst = ProfileMgr.IAPRecordProfile.GetTimes(DataType.ZS, iapItem.Index);
                return iapItem;
            }
        }
        
        // When no product matches, an empty IapItem is returned, not null, so callers never
        // receive null from this method.
        return new IapItem();
    }

    /// <summary>
    ///     根据index排序的钻石包
    /// </summary>
    /// <returns></returns>
    public List<IapItem> GetAllDiamondPackage()
    {
        var IapItems = new List<IapItem>();
        foreach (var iap in _iapData.IapCollections.Where(iaps => iaps.dataType == DataType.ZS))
        {
            var iapItem = new IapItem
            {
                ProductId = iap.productId,
                Index = iap.Index
            };
            var strName = "IAP_" + iap.Index;
            iapItem.Title = LanguageManager.GetValue(strName); 
            iapItem.Icon = strName;
            iapItem.Price = iap.price;
            iapItem.Num = iap.ZS;
            iapItem.FRNum = iap.FRNum;
            iapItem.IsFirst = ProfileMgr.IAPRecordProfile.GetTimes(DataType.ZS, iapItem.Index);
            IapItems.Add(iapItem);
        }

        // The result is sorted by ascending Index, whatever order the table holds.
        IapItems = IapItems.OrderBy(i => i.Index).ToList();
        return IapItems;
    }
    /// <summary>
    /// 获取团队补给包
    /// </summary>
    /// <param name="productId"></param>
    /// <returns></returns>
    public TeamSupplyPackageItem GetTeamSupplyPackageItem(string productId)
    {
        var iap = GetIapProduct(productId);
        // Unlike GetDiamondPackage, this method returns null when the id is unknown.
        if (iap == null)
            return null;
        var teamSupplyPackageItem = new TeamSupplyPackageItem
        {
            Index = iap.Index,
            Price = iap.price
        };
        // Team packs use their own key prefix; Index 2 gives "IAP_Team_2".
        var strName = "IAP_Team_" + teamSupplyPackageItem.Index;
        teamSupplyPackageItem.Title = LanguageManager.GetValue(strName);
        teamSupplyPackageItem.Icon = strName;
        teamSupplyPackageItem.ProductId = iap.productId;
        teamSupplyPackageItem.DiamondAmount = iap.ZS;
        teamSupplyPackageItem.SupplyBoxAmount = iap.RedEnvelopesAmount;
        // The diamond amount for a single supply box comes from the product's redEnvelopes field.
        teamSupplyPackageItem.OneSupplyDiamondAmount = iap.redEnvelopes;
        return teamSupplyPackageItem;
    }

    /// <summary>
    /// 获取所有团队补给包
    /// </summary>
    /// <returns></returns>
    public List<TeamSupplyPackageItem> GetAllTeamSupplyPackageItem()
    {
        var teams = new List<TeamSupplyPackageItem>();
        foreach (var iap in _iapData.IapCollections.Where(iaps => iaps.dataType == DataType.ZDBJLB))
        {
            var teamSupplyPackageItem = new TeamSupplyPackageItem
            {
                Index = iap.Index,
                Price = iap.price
            };
            var strName = "IAP_Team_" + teamSupplyPackageItem.Index;
            teamSupplyPackageItem.Title = LanguageManager.GetValue(strName);
            teamSupplyPackageItem.Icon = strName;
            teamSupplyPackageItem.ProductId = iap.productId;
            teamSupplyPackageItem.DiamondAmount = iap.ZS;
            teamSupplyPackageItem.SupplyBoxAmount = iap.RedEnvelopesAmount;
            teams.Add(teamSupplyPackageItem);
        }

        teams = teams.OrderBy(i => i.Index).ToList();
        return teams;
    }
    /// <summary>
    /// 根据数据类型获取内购信息
    /// </summary>
    /// <param name="dataType"></param>
    public List<IAPProduct> GetIapProuductByDataType(DataType dataType)
    {
        // The list is new, so callers can add or remove entries without touching the table, but
        // its elements are the same product objects.
        return new List<IAPProduct>(_iapData.IapCollections.Where(iaps => iaps.dataType == dataType));
    }
    
    /// <summary>
    /// 推送坦克礼包时，需要获取当前坦克的礼包数据。
    /// </summary>
    /// <param name="tankID"></param>
    /// <returns></returns>
    public IAPProduct GetPushTankData(int tankID)
    {
        // Both tank pack types are searched together, and the first entry in table order whose
        // TankID matches wins. Null means the tank has no pack.
        foreach (var iap in _iapData.IapCollections.Where(iaps => iaps.dataType == DataType.TKLB || iaps.dataType == DataType.JRTKLB))
        {
            if (iap.TankID == tankID)
            {
                return iap;
            }
        }

        return null;
    }
    
    /// <summary>
    /// 推送天梯火拼礼包时，需要获取当前天梯火拼的礼包数据。
    /// </summary>
    /// <param name="leagueIAPIndex"></param>
    /// <returns></returns>
    public IAPProduct GetPushLeagueIAP(int leagueIAPIndex)
    {
        // League packs are matched by Index, not productId.
        foreach (var iap in _iapData.IapCollections.Where(iaps => iaps.dataType == DataType.JJCLB))
        {
            if (iap.Index == leagueIAPIndex)
            {
                return iap;
            }
        }

        return null;
    }
    /// <summary>
    /// 根据ProductId获取Iap商品信息
    /// </summary>
    /// <returns></returns>
    public IAPProduct GetIapProduct(string productId)
    {
        // The search runs in table order; the first product whose id matches is returned, with
        // null when none does.
        foreach (var iap in _iapData.IapCollections)
        {
            if (iap.productId == productId)
            {
                return iap;
            }
        }

        return null;
    }
    
    /// <summary>
    /// 根据数据类型和index获取Iap产品
    /// </summary>
    /// <param name="dataType"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public IAPProduct GetIapProduct(DataType dataType, int index)
    {
        // Both the type and the Index must match. FirstOrDefault returns null when no entry does.
        return _iapData.IapCollections
            .Where(iaps => iaps.dataType == dataType && iaps.Index == index).FirstOrDefault();
    }

    /// <summary>
    /// 获取所有商品id
    /// </summary>
    /// <returns></returns>
    public List<string> GetAllProductIds()
    {
        // The ids keep table order, and repeated ids are not removed.
        var result = new List<string>(_iapData.IapCollections.Count);
        foreach (var item in _iapData.IapCollections)
        {
            result.Add(item.productId);
        }

        return result;
    }

    /// <summary>
    /// 更新商品价格
    /// </summary>
    public void UpdateProductPrice(string productId, string price)
    {
        // Only the first entry with this id is changed. An unknown id changes nothing.
        foreach (var item in _iapData.IapCollections)
        {
            if (item.productId == productId)
            {
                item.price = price;
                break;
            }
        }
    }

    /// <summary>
    /// 更新商品价格 测试使用 把中国价格放到普通价格字段 
    /// </summary>
    private void UpdateProductPriceCN()
    {
        foreach (var item in _iapData.IapCollections)
        {
            // Every entry's price is replaced by "￥" followed by its price_CN value.
            item.price = "￥" + item.price_CN;
        }
    }
}
