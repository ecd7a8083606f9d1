/*
 * Holds AI configuration loaded from two scriptable assets: per-AI tank attribute tables and a
 * list of AI entries that each carry a match factor. LoadConfig must run before any getter, since
 * every getter reads the fields it fills.
 */
using System;
using System.Collections.Generic;

public class AICfgData : IAICfgData, ICfgData
{
	private AITankAttrData _aiTankAttrData;
	private AIEtcInfoData _aiEtcInfoData;

	public void LoadConfig()
	{
		_aiTankAttrData = Loader.ScriptableConfigLoader<AITankAttrData>("AIAttrData");
		_aiEtcInfoData = Loader.ScriptableConfigLoader<AIEtcInfoData>("AIEtcInfoData");
	}



	/// <summary>
	/// Returns null when the id has no attribute entry.
	/// </summary>
	public IDictionary<TankAttrType, float> GetAiTankAttrDic(int aiID)
	{
		DictionaryTankAttr val = null;
		_aiTankAttrData.TanksAttr.TryGetValue(aiID, out  val);
		if (val == null)
		{
			return null;
		}
	
		return val.Attrs;
	}

	/// <summary>
	/// Collects entries in up to three passes. First come the factors inside [minFac, maxFac]; if
	/// that gives fewer than minSelectCnt, a forward scan adds factors at or above curFac, then a
	/// backward scan adds those at or below it. Example: factors 5,12,25,30, range 10-20, curFac 15
	/// and minSelectCnt 3 give 12, then 25 and 30.
	/// </summary>
	public List<AIEtcInfo> GetAllMatchInfos(int curFac, int minFac, int maxFac, int minSelectCnt)
	{
		var aiEtcInfoList = _aiEtcInfoData.AIEtcInfos;
		var retAiEtcInfoList = new List<AIEtcInfo>(minSelectCnt);
		for (int i = 0; i < aiEtcInfoList.Count; i++)
		{
			var aiEtcInfo = aiEtcInfoList[i];
			var AiMatchFac = aiEtcInfo.MatchFactor;
			if (AiMatchFac >= minFac && AiMatchFac <= maxFac)
			{
				retAiEtcInfoList.Add(aiEtcInfo);
			}
		}
		if (retAiEtcInfoList.Count < minSelectCnt)
		{
			for (int i = 0; i < aiEtcInfoList.Count; i++)
			{
				var aiEtcInfo = aiEtcInfoList[i];
				if (aiEtcInfo.MatchFactor >= curFac)
				{
					retAiEtcInfoList.Add(aiEtcInfo);
					if (retAiEtcInfoList.Count >= minSelectCnt) break;
				}
			}
		}
		if (retAiEtcInfoList.Count < minSelectCnt)
		{
			for (int i = aiEtcInfoList.Count - 1; i >= 0; i--)
			{
				var aiEtcInfo = aiEtcInfoList[i];
				if (aiEtcInfo.MatchFactor <= curFac)
				{
					retAiEtcInfoList.Add(aiEtcInfo);
					if (retAiEtcInfoList.Count >= minSelectCnt) break;
				}
			}
		}
		// If every pass found nothing, the first configured entry is returned alone.
		if (retAiEtcInfoList.Count < 1)
		{
			retAiEtcInfoList.Add(aiEtcInfoList[0]);
		}
		return retAiEtcInfoList;
	}

	/// <summary>
	/// An unknown id falls back to the first configured entry rather than null.
	/// </summary>
	public AIEtcInfo GetAIEtcInfo(int aiId)
	{
		var aiEtcInfoList = _aiEtcInfoData.AIEtcInfos;
		foreach (var aiEtcInfo in aiEtcInfoList)
		{
			if (aiEtcInfo.AiID == aiId)
				return aiEtcInfo;
		}
		return aiEtcInfoList[0];
	}
}
