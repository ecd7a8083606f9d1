/*
 * Loads the "festivalExchange" JSON array into FestivalExchangePeriod records, each with an id, a
 * tag, a time window and a list of vouchers, and answers lookups by time or by id. Each voucher
 * has an id, an exchange limit, and from and to resource lists that DataUtil parses with ',' and
 * ':' separators. LoadConfig clears the list first, so calling it again replaces the data instead
 * of appending. Lookups return the first match in file order.
 */
using System;
using System.Collections.Generic;
using LitJson;
using MiniJSON;

/// <summary>
/// 节日兑换配置的配置数据对象实现类
/// </summary>

    public class FestivalExchangeCfgData : IFestivalExchangeCfgData, ICfgData
    {
        /// <summary>
        /// Periods in file order, filled only by LoadConfig.
        /// </summary>
        protected List<FestivalExchangePeriod> allItems;
        public FestivalExchangeCfgData()
        {
            allItems = new List<FestivalExchangePeriod>();
        }
        public void LoadConfig()
        {
            allItems.Clear();
            string strConfigText = ConfigDataHelper.ReadFileContent("festivalExchange");
            // There is no null check: if the text is not a JSON array, elements is null and the
            // foreach throws, as does a missing s, h or vc key.
            List<object> elements = Json.Deserialize(strConfigText) as List<object>;

            foreach (var item in elements)
            {
                var itemDic = item as Dictionary<string, object>;
                FestivalExchangePeriod entity = new FestivalExchangePeriod();
                entity.id = DataUtil.TryGetInt(itemDic, "id", 0);
                entity.tag = DataUtil.TryGetString(itemDic, "tag", string.Empty);
                entity.startTime = DateTime.Parse((string)itemDic["s"]);
                // The end time is start plus h hours, and h may be fractional: s at 10:00 with h
                // 1.5 ends at 11:30.
                float h = Convert.ToSingle(itemDic["h"]);
                entity.endTime = entity.startTime.AddHours(h);

                // Emptied before filling so the period holds only this element's vouchers.
                entity.voucherList.Clear();
                var vclist = itemDic["vc"] as List<object>;
                foreach (var vcItem in vclist)
                {
                    var vclistDic = vcItem as Dictionary<string, object>;

                    FestivalExchangeVoucher voucher = new FestivalExchangeVoucher();
                    voucher.voucherId = DataUtil.TryGetInt(vclistDic, "vid", 0);
                    // Missing vid or m fields fall back to 0 through TryGetInt.
                    voucher.maxExchangeTimes = DataUtil.TryGetInt(vclistDic, "m", 0);
                    voucher.fromRes = DataUtil.ParseActivityResList(DataUtil.TryGetString(vclistDic, "f", string.Empty), ',', ':');
                    voucher.toRes = DataUtil.ParseActivityResList(DataUtil.TryGetString(vclistDic, "t", string.Empty), ',', ':');
                    entity.voucherList.Add(voucher);
                }

                allItems.Add(entity);
            }
        }

        /// <summary>
        /// 根据时间获取当前激活时段
        /// </summary>
        /// <returns>The active period.</returns>
        /// <param name="dateTime">Date time.</param>
        public FestivalExchangePeriod GetActivePeriod(DateTime dateTime)
        {
            for (int i = 0; i < allItems.Count; i++)
            {
                var period = allItems[i];
                // Both bounds are exclusive, so a time exactly equal to startTime or endTime is
                // not active.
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
        public FestivalExchangePeriod GetPeriod(int id)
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
        public List<FestivalExchangePeriod> GetAllPeriod()
        {
            // Returns the live list, not a copy.
            return allItems;
        }
    }
