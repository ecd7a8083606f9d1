/*
 * Loads the "giftCodeExchange" JSON array into GiftCodeExchangePeriod records, each with an id, a
 * tag, a time window and a reward string, and finds a period by time or by id. LoadConfig clears
 * the list first, so a reload replaces the data. Lookups return the first match in file order.
 */
using System;
using System.Collections.Generic;
using LitJson;
using MiniJSON;

/// <summary>
/// 礼包码兑换的配置数据对象实现类
/// </summary>

    public class GiftCodeExchangeCfgData : IGiftCodeExchangeCfgData, ICfgData
    {
        protected List<GiftCodeExchangePeriod> allItems;
        public GiftCodeExchangeCfgData()
        {
            allItems = new List<GiftCodeExchangePeriod>();
        }
        public void LoadConfig()
        {
            allItems.Clear();
            string strConfigText = ConfigDataHelper.ReadFileContent("giftCodeExchange");
            // There is no null check: a root that is not a JSON array makes the foreach throw, as
            // does a missing s or h key.
            List<object> elements = Json.Deserialize(strConfigText) as List<object>;

            foreach (var item in elements)
            {
                var itemDic = item as Dictionary<string, object>;
                GiftCodeExchangePeriod entity = new GiftCodeExchangePeriod();
                entity.id = DataUtil.TryGetInt(itemDic, "id", 0);
                entity.tag = DataUtil.TryGetString(itemDic, "tag", string.Empty);
                entity.startTime = DateTime.Parse((string)itemDic["s"]);
                float h = Convert.ToSingle(itemDic["h"]);
                // The end time is start plus h hours; h 0.5 gives a 30-minute window.
                entity.endTime = entity.startTime.AddHours(h);
                // The reward stays a raw string; a missing rwd gives an empty string.
                entity.reward = DataUtil.TryGetString(itemDic, "rwd", string.Empty);
                allItems.Add(entity);
            }
        }

        /// <summary>
        /// 根据时间获取当前激活时段
        /// </summary>
        /// <returns>The active period.</returns>
        /// <param name="dateTime">Date time.</param>
        public GiftCodeExchangePeriod GetActivePeriod(DateTime dateTime)
        {
            for (int i = 0; i < allItems.Count; i++)
            {
                var period = allItems[i];
                // Exclusive bounds: a time equal to startTime or endTime is outside the period.
                if (dateTime > period.startTime && dateTime < period.endTime)
                {
                    return period;
                }
            }
            return null;
        }

        /// <summary>
        /// 根据id获取时段
        /// </summary>
        /// <returns>The period.</returns>
        /// <param name="id">Identifier.</param>
        public GiftCodeExchangePeriod GetPeriod(int id)
        {
            foreach (var item in allItems)
            {
                if (item.id == id)
                {
                    return item;
                }
            }
            return null;
        }
        /// <summary>
        /// 获取所有时段
        /// </summary>
        /// <returns>The all period.</returns>
        public List<GiftCodeExchangePeriod> GetAllPeriod()
        {
            // Returns the live list, not a copy.
            return allItems;
        }
    }
