/*
 * Defines RewardSharePeriod, an activity period with a target count and a reward string, and loads
 * the "festivalShareRwd" JSON array into a list of them for lookup by time or by id. Unlike the
 * sibling tables, the end time comes straight from an e key instead of a duration. A root that is
 * not a JSON array leaves the list empty instead of throwing.
 */
using System;
using System.Collections.Generic;
using MiniJSON;

using LitJson;

/// <summary>
/// 集福分享配置的配置数据对象实现类
/// </summary>

    public class RewardSharePeriod:BasicActivityCfgPeriod
    {
        /// <summary>
        /// Read from the amt key; 0 if absent.
        /// </summary>
        public int targetCount;
        /// <summary>
        /// The raw rwd string, stored unparsed.
        /// </summary>
        public string reward;
    }

    public class FestivalShareCfgData : IShareRwdCfg, ICfgData
    {
        private List<RewardSharePeriod> allItems;
        public FestivalShareCfgData()
        {
            allItems = new List<RewardSharePeriod>();
        }
        public void LoadConfig()
        {
            allItems.Clear();
            string strConfigText = ConfigDataHelper.ReadFileContent("festivalShareRwd");
            List<object> elements = Json.Deserialize(strConfigText) as List<object>;

            // Skipping the loop on a null root keeps a missing or malformed file from throwing
            // here.
            if (elements != null)
            {
                foreach (var item in elements)
                {
                    var itemDic = item as Dictionary<string, object>;

                    RewardSharePeriod entity = new RewardSharePeriod();
                    entity.id = DataUtil.TryGetInt(itemDic, "id", 0);
                    entity.tag = DataUtil.TryGetString(itemDic, "tag", string.Empty);
                    entity.startTime = DateTime.Parse((string)itemDic["s"]);
                    // Both s and e must be present date text, or DateTime.Parse and the indexer
                    // throw.
                    entity.endTime = DateTime.Parse((string)itemDic["e"]);
                    entity.targetCount = DataUtil.TryGetInt(itemDic, "amt", 0);
                    entity.reward = DataUtil.TryGetString(itemDic, "rwd", string.Empty);
                    allItems.Add(entity);
                }
            }
        }

        /// <summary>
        /// 根据时间获取当前激活时段
        /// </summary>
        /// <returns>The active period.</returns>
        /// <param name="dateTime">Date time.</param>
        public RewardSharePeriod GetActivePeriod(DateTime dateTime)
        {
            for (int i = 0; i < allItems.Count; i++)
            {
                var period = allItems[i];
                // Exclusive bounds: the exact start or end instant is not active.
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
        public RewardSharePeriod GetPeriod(int id)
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
        public List<RewardSharePeriod> GetAllPeriod()
        {
            // Returns the live list, not a copy.
            return allItems;
        }
    }
