/*
 * Loads the "goldPackageData" JSON object into GoldItem records keyed by their index field and
 * builds each item's display names from that index. GetGoldPackage looks one up, and
 * GetAllGoldPackage returns a copy sorted by index. Parse errors are caught and logged, and items
 * added before the failure are kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using MiniJSON;
using UnityEngine;


    /// <summary>
    /// 金币包配置表的配置数据对象实现类
    /// </summary>
    public class GoldPackageCfgData : IGoldPackageCfgData, ICfgData
    {
        /// <summary>
        /// 金币包
        /// </summary>
        private Dictionary<int, GoldItem> goldPackageCollections;

        public GoldPackageCfgData()
        {
            goldPackageCollections = new Dictionary<int, GoldItem>();
        }
        public void LoadConfig()
        {
            // Cleared outside the try, so a failed reload keeps only what parsed before the error.
            goldPackageCollections.Clear();
            try
            {
                string strConfigText = ConfigDataHelper.ReadFileContent("goldPackageData");
                Dictionary<string, object> jsonRoot = Json.Deserialize(strConfigText) as Dictionary<string, object>;
                if (jsonRoot != null)
                {
                    foreach (KeyValuePair<string, object> I in jsonRoot)
                    {
                        var itemDic = I.Value as Dictionary<string, object>;
                        var goldItem = new GoldItem();
                        goldItem.Index = DataUtil.TryGetInt(itemDic, "index", 0);
                        // Index 3 gives the name "Gold_3" and later the icon "IAP_Gold_3".
                        string name = ("Gold_" + goldItem.Index);

                        goldItem.Price = DataUtil.TryGetFloat(itemDic, "price", 0);
                        goldItem.GoldAmount = DataUtil.TryGetInt(itemDic, "gold", 0);

                        goldItem.Currency = "Icon_Diamond";
                        goldItem.Goods = "Icon_Gold";
                        goldItem.Icon = "IAP_" + name;
                        // A duplicate index makes Add throw ArgumentException; the catch logs it,
                        // and the remaining entries are skipped.
                        goldPackageCollections.Add(goldItem.Index, goldItem);
                    }
                }
            }
            catch (Exception err)
            {
                Debug.LogError(err.StackTrace); 
            }

        }

        /// <summary>
        /// A missing index returns a freshly constructed GoldItem, never null.
        /// </summary>
        public GoldItem GetGoldPackage(int index)
        {
            if (goldPackageCollections.ContainsKey(index))
                return goldPackageCollections[index];
            else return new GoldItem();
        }

        public List<GoldItem> GetAllGoldPackage()
        {
            // Builds a new list on each call, ordered ascending by Index, so reordering it leaves
            // the dictionary untouched.
            List<GoldItem> goldAll = goldPackageCollections.Values.ToList();
            goldAll = goldAll.OrderBy(i => i.Index).ToList();
            return goldAll;
        }
    }
