/*
 * Loads the "festivalLoginRwd" JSON array into FestivalLoginCfgItem records, each holding an id, a
 * tag, a time window and a list of reward strings, and finds a festival by time or by id.
 * LoadConfig clears the list first, so a reload replaces the data. Lookups return the first match
 * in file order.
 */
using System;
using System.Collections.Generic;
using MiniJSON;

using LitJson;

/// <summary>
/// 节日登录奖励的配置数据对象实现类
/// </summary>

    public class FestivalLoginRwdCfgData : IFestivalLoginRwdCfgData, ICfgData
    {
        private List<FestivalLoginCfgItem> allFestivalItems;

        public FestivalLoginRwdCfgData()
        {
            allFestivalItems = new List<FestivalLoginCfgItem>();
        }

        public void LoadConfig()
        {
            allFestivalItems.Clear();
            string strConfigText = ConfigDataHelper.ReadFileContent("festivalLoginRwd");
            // There is no null check: a root that is not a JSON array makes the foreach throw, as
            // does a missing s, h or rwd key.
            List<object> elements = Json.Deserialize(strConfigText) as List<object>;

            foreach (var item in elements)
            {
                var itemDic = item as Dictionary<string, object>;

                var entity = new FestivalLoginCfgItem();
                entity.id = DataUtil.TryGetInt(itemDic, "id", 0);
                entity.tag = DataUtil.TryGetString(itemDic, "tag", string.Empty);
                entity.startTime = DateTime.Parse((string)itemDic["s"]);
                // The end time is start plus h hours, fractions included.
                float h = Convert.ToSingle(itemDic["h"]);
                entity.endTime = entity.startTime.AddHours(h);

                var rwdlist = itemDic["rwd"] as List<object>;
                foreach (var rwdItem in rwdlist)
                {
                    // Each rwd entry must be a string; any other JSON value makes the cast throw
                    // InvalidCastException.
                    entity.rewardList.Add((string)rwdItem);
                }

                allFestivalItems.Add(entity);
            }
        }

        /// <summary>
        /// 根据时间获取当前激活时节日
        /// </summary>
        /// <returns>The active period.</returns>
        /// <param name="dateTime">Date time.</param>
        public FestivalLoginCfgItem GetActiveFestival(DateTime dateTime)
        {
            for (int i = 0; i < allFestivalItems.Count; i++)
            {
                var period = allFestivalItems[i];
                // Exclusive bounds: the exact start or end time does not count as active.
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
        public FestivalLoginCfgItem GetFestival(int id)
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
        public List<FestivalLoginCfgItem> GetAllFestival()
        {
            // Returns the live list, so caller edits change the loaded data.
            return allFestivalItems;
        }

    }
