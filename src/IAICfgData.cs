/*
 * AI config by AI id, and AIEtcInfo lists chosen from fac bounds and a minimum count.
 */
using System.Collections.Generic;

public interface IAICfgData : ICfgData
{
    IDictionary<TankAttrType, float> GetAiTankAttrDic(int aiID);

    List<AIEtcInfo> GetAllMatchInfos(int curFac, int minFac, int maxFac, int minSelectCnt);

    AIEtcInfo GetAIEtcInfo(int aiId);
}
