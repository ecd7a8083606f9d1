/*
 * Loads the "festivalOverview" JSON array into FestivalOverviewCfgItem records that carry only an
 * id, a tag and a time window. It then finds the festival covering a given time or having a given
 * id. LoadConfig clears the list first, so a reload replaces the data, and lookups return the
 * first match in file order.
 */
using System;
using System.Collections.Generic;
using MiniJSON;

using LitJson;

/// <summary>
/// 节日概览配置的配置数据对象实现类
/// </summary>

    public class FestivalOverviewCfgData : IFestivalOverviewCfgData, ICfgData
    {
        private List<FestivalOverviewCfgItem> allFestivalItems;

        public FestivalOverviewCfgData()
        {
            allFestivalItems = new List<FestivalOverviewCfgItem>();
        }

        public void LoadConfig()
        {
            allFestivalItems.Clear();
            string strConfigText = ConfigDataHelper.ReadFileContent("festivalOverview");
            // There is no null check: a root that is not a JSON array makes the foreach throw, as
            // does a missing s or h key.
            List<object> elements = Json.Deserialize(strConfigText) as List<object>;

            foreach (var item in elements)
            {
                var itemDic = item as Dictionary<string, object>;

                var entity = new FestivalOverviewCfgItem();
                entity.id = DataUtil.TryGetInt(itemDic, "id", 0);
                entity.tag = DataUtil.TryGetString(itemDic, "tag", string.Empty);
                entity.startTime = DateTime.Parse((string)itemDic["s"]);
                float h = Convert.ToSingle(itemDic["h"]);
                // The end time is start plus h hours; h 24 with s at midnight ends at the next
                // midnight.
                entity.endTime = entity.startTime.AddHours(h);


                allFestivalItems.Add(entity);
            }
        }

        /// <summary>
        /// 根据时间获取当前激活时节日
        /// </summary>
        /// <returns>The active period.</returns>
        /// <param name="dateTime">Date time.</param>
        public FestivalOverviewCfgItem GetActiveFestival(DateTime dateTime)
        {
            for (int i = 0; i < allFestivalItems.Count; i++)
            {
                var period = allFestivalItems[i];
                // Exclusive bounds: a time equal to startTime or endTime matches nothing.
                if (dateTime > period.startTime && dateTime < period.endTime)
                {
                    return period;
                }
            }
            return null;
        }
        /// <summary>
        /// 根据id获取节日
        /// </summary>
        /// <returns>The period.</returns>
        /// <param name="id">Identifier.</param>
        public FestivalOverviewCfgItem GetFestival(int id)
        {
            foreach (var item in allFestivalItems)
            {
                if (item.id == id)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// 获取所有节日
        /// </summary>
        /// <returns>The all period.</returns>
        public List<FestivalOverviewCfgItem> GetAllFestival()
        {
            // Returns the live list, not a copy.
            return allFestivalItems;
        }

    }
