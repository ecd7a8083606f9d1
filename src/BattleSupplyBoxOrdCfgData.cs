/*
 * Picks a battle supply box id from two JSON-configured sources: an ordered list under "ord" used
 * cyclically, and extra boxes with probabilities under "ext". LoadConfig parses the content read
 * for "battleSupplyBoxOrd" and replaces both collections. CalcSupplyBoxId first tries the extra
 * boxes using a caller-owned accumulator dictionary, then falls back to the ordered list indexed
 * by ordId.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

public class BattleSupplyBoxOrdCfgData : IBattleSupplyBoxOrdCfgData
{
    private List<int> boxIdList;
    private Dictionary<int, float> extBoxIdDic;

    public BattleSupplyBoxOrdCfgData()
    {
        this.boxIdList = new List<int>();
        this.extBoxIdDic = new Dictionary<int, float>();
    }

    public void LoadConfig()
    {
        this.boxIdList.Clear();
        string content = ConfigDataHelper.ReadFileContent("battleSupplyBoxOrd");
        Dictionary<string, object> jsonDict = Json.Deserialize(content) as Dictionary<string, object>;

        // "ord" must be a JSON array of integers, and "ext" an object mapping numeric-string box
        // ids to probabilities.
        List<object> list = jsonDict["ord"] as List<object>;
        for (int i = 0; i < list.Count; ++i)
        {
            int boxId = Convert.ToInt32(list[i]);
            this.boxIdList.Add(boxId);
        }

        this.extBoxIdDic.Clear();
        Dictionary<string, object> dict = jsonDict["ext"] as Dictionary<string, object>;
        foreach (var item in dict)
        {
            int boxId = int.Parse(item.Key);
            float prob = Convert.ToSingle(item.Value);
            this.extBoxIdDic[boxId] = prob;
        }
    }

    /// <summary>
    /// probDic carries state between calls. Each extra box's entry grows by its probability on
    /// every call it is not picked. The first box, in dictionary order, whose value exceeds rnd is
    /// picked and lowered by 1. With ext {7: 0.25} and rnd 0.5 each time, the checked values go 0,
    /// 0.25, 0.5, 0.75, so box 7 wins on the fourth call and is left at -0.25.
    /// </summary>
    public int CalcSupplyBoxId(int ordId, int randomValue, Dictionary<int, float> probDic)
    {
        // Maps randomValue to 0–0.999 in steps of 0.001; a negative randomValue stays negative
        // because C# % keeps the sign.
        float rnd = (randomValue % 1000) * 0.001f;
        int boxId = -1;

        foreach (KeyValuePair<int, float> pair in this.extBoxIdDic)
        {
            int tempBoxId = pair.Key;
            float tempProb = 0f;
            if (!probDic.TryGetValue(tempBoxId, out tempProb))
                probDic[tempBoxId] = tempProb = 0f;

            if (boxId == -1)
            {
                if (rnd < tempProb)
                {
                    boxId = tempBoxId;
                    probDic[tempBoxId] = tempProb - 1f;
                }
                else
                {
                    probDic[tempBoxId] = tempProb + pair.Value;
                }
            }
            else
            {
                probDic[tempBoxId] = tempProb + pair.Value;
            }
        }

        if (boxId == -1)
        {
            if (ordId < 0)
                ordId = 0;

            // With ord [4, 5, 6] and ordId 7, index is 1 and the box is 5. An empty ord list makes
            // the modulo throw DivideByZeroException.
            int index = ordId % this.boxIdList.Count;
            boxId = this.boxIdList[index];
        }

        return boxId;
    }
}
