/*
 * Holds the experience-per-level table from the "ExpData" scriptable asset and answers level
 * questions from it: gold and metal caps, a level's minimum experience, the experience needed to
 * level up, the level for a total, and progress within a level. LoadConfig must run first, because
 * every query reads expData and maxLevel. Levels passed in are clamped to 1..maxLevel before
 * lookup.
 */
using System;
using System.Linq;
using LitJson;
using MiniJSON;
using UnityEngine;


    /// <summary>
    /// 经验等级配置表的配置数据对象实现类
    /// </summary>
    public class ExpCfgData : IExpCfgData, ICfgData
    {
        /// <summary>
        /// 经验等级配置数据对象属性
        /// </summary>
        private ExpData expData;


        /// <summary>
        /// Highest level key in the table; Max() throws if the table is empty.
        /// </summary>
        private int maxLevel;
        public int MaxLevel
        {
            get
            {
                return this.maxLevel;
            }
        }

        public void LoadConfig()
        {

            expData = Loader.ScriptableConfigLoader<ExpData>("ExpData");
            maxLevel = expData.ExpDataDic.Keys.Max();
        }

        [Serializable]
        public struct LevelCfgAttr
        {
            public int exp; //当前等级的最小经验值
            public int maxGold;
            public int maxMetal;
            public override string ToString()
            {
                return string.Format("[LevelCfgAttr: exp={0}, maxGold={1}, maxMetal={2}]", exp, maxGold, maxMetal);
            }
        }

        /// <summary>
        /// A level missing from the table yields a default LevelCfgAttr with exist set to false.
        /// </summary>
        private LevelCfgAttr GetLevelCfgAttr(int level, out bool exist)
        {
            LevelCfgAttr levelCfgAttr;
            exist = expData.ExpDataDic.TryGetValue(level, out levelCfgAttr);
            return levelCfgAttr;
        }

        public int GetMaxGold(int level)
        {
            // Clamping keeps lookups in range: with maxLevel 50, level 0 reads level 1 and level
            // 80 reads level 50.
            level = Mathf.Clamp(level, 1, maxLevel);
            LevelCfgAttr sta = GetLevelCfgAttr(level, out bool exist);
            if (exist)
                return sta.maxGold;
            return 0;
        }

        public int GetMaxMetal(int level)
        {
            level = Mathf.Clamp(level, 1, maxLevel);
            LevelCfgAttr sta = GetLevelCfgAttr(level, out bool exist);
            if (exist)
                return sta.maxMetal;
            return 0;
        }

        public int GetMinExp(int _level)
        {
            _level = Mathf.Clamp(_level, 1, maxLevel);
            LevelCfgAttr sta = GetLevelCfgAttr(_level, out bool exist);
            if (exist)
                return sta.exp;
            // A level missing from the table counts as unreachable, which also ends GetLevel's
            // scan at that level.
            return int.MaxValue;
        }

        public int GetLevelUpNeedExp(int _level)
        {
            int exp = 0;
            // With minimum exps of 0, 100 and 250 for levels 1 to 3, level 2 needs 250 - 100 =
            // 150. At or above the top level the need is int.MaxValue.
            if (_level >= MaxLevel)
                exp = int.MaxValue;
            else
                exp = GetMinExp(_level + 1) - GetMinExp(_level);
            return exp;
        }
        public int GetLevel(int _exp)
        {
            int level = 1;
            // Scans upward and keeps the last level whose minimum is reached; with the thresholds
            // above, 180 exp gives level 2. Exp below level 1's minimum still gives 1.
            for (int i = 1; i <= maxLevel; i++)
            {
                if (_exp >= GetMinExp(i))
                    level = i;
                else
                    break;
            }
            return level;
        }

        public float CalcLevelProgress(int _exp)
        {
            if (_exp < 0)
                _exp = 0;
            float p = 0;
            int l = GetLevel(_exp);
            if (l >= maxLevel)
                p = 1;
            else
                p = (float)(_exp - GetMinExp(l)) / GetLevelUpNeedExp(l);
            return p;
        }
    }
