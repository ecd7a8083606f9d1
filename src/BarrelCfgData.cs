/*
 * Looks up per-barrel price, attributes, cannon level, match factor and caliber from a
 * BarrelAttrData asset. Every table is keyed by tankId * 100 + barrelId, so tank 3 barrel 2 is key
 * 302. Keys stay distinct only while barrelId lies in 0–99. Missing entries yield defaults instead
 * of exceptions, and LoadConfig must run first.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


    public class BarrelCfgData : IBarrelCfgData
    {

        private BarrelAttrData barrelAttrData;

        public BarrelCfgData()
        {
        }

        public void LoadConfig()
        {
            barrelAttrData = Loader.ScriptableConfigLoader<BarrelAttrData>("BarrelAttrData");
        }

        public Cost GetBarrelPrice(int tankId, int barrelId)
        {
            int key = tankId * 100 + barrelId;
            Cost cost;
            // On a miss, TryGetValue leaves cost at the default value of Cost, which is what gets
            // returned.
            barrelAttrData.PriceDic.TryGetValue(key, out cost);
            return cost;
        }

        public IDictionary<TankAttrType, float> GetBarrelAttr(int tankId, int barrelId)
        {
            DictionaryTankAttr barrelAttr = null;
            int key = tankId * 100 + barrelId;
            barrelAttrData.BarrelAttrDic.TryGetValue(key, out barrelAttr);
            // 当没有配置炮的详细属性时使用一号炮属性
            if (barrelAttr == null)
            {
                // First throws InvalidOperationException if the table has no entries at all.
                var firstBarrel = barrelAttrData.BarrelAttrDic.First();
                return firstBarrel.Value.Attrs;
            }

            return barrelAttr.Attrs;
        }

        public int GetCannonLevel(int tankId, int barrelId)
        {
            int key = tankId * 100 + barrelId;
            int canLevel = 1;
            // TryGetValue sets canLevel to 0 on a miss, so the default of 1 has to be restored
            // here.
            if (!barrelAttrData.CannonLevelDic.TryGetValue(key, out canLevel))
            {
                canLevel = 1;
            }
            return canLevel;
        }

        public float GetMatchFactor(int tankId, int barrelId)
        {
            int key = tankId * 100 + barrelId;
            float factor = 0f;
            // A missing key gives 0 here, and GetCaliber below behaves the same way.
            if (!barrelAttrData.MatchFactorDic.TryGetValue(key, out factor))
            {
                factor = 0f;
            }

            return factor;
        }

        public float GetCaliber(int tankId, int barrelId)
        {
            int key = tankId * 100 + barrelId;
            float caliber = 0f;
            if (!barrelAttrData.CaliberDic.TryGetValue(key, out caliber))
            {
                caliber = 0f;
            }

            return caliber;
        }
    }
