/*
 * Supplies per-terrain battlefield settings from the BattlefiledEtc asset. These include
 * cannon-through and outline-ignore object-name prefixes, share positions, down animation curves,
 * broken-object effects, tree transparency colors and broken-object brightness.
 * ObjBrokenEffectItem and ObjBrokenEffectInfo are serializable records holding, per object name,
 * an effect prefab, offset, sustain value and candidate audio clips. Each getter has its own
 * fallback for a missing key, and only GetAllObjBrokenEffectItem falls back to null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using MiniJSON;

[System.Serializable]
public class ObjBrokenEffectItem
{
    public string objName;

    public List<ObjBrokenEffectInfo> infoList;

    #region DEBUG

    public override string ToString()
    {
        return string.Format("[ObjBrokenEffectItem: objName={0}, infoList={1}]",
            objName,
            Json.Serialize(infoList)
         );
    }

    #endregion
}

[System.Serializable]
public class ObjBrokenEffectInfo
{
    public List<string> audioClips;
    public string effectPrefab;
    public float sustain;
    public Vector3 offset;

    /// <summary>
    /// Random.Range with int arguments excludes the maximum, so any index from 0 to Count-1 can be
    /// picked; null means no clips are configured.
    /// </summary>
    public string GetRandomAudioClip()
    {
        if (audioClips != null && audioClips.Count > 0)
        {
            return audioClips[UnityEngine.Random.Range(0, audioClips.Count)];
        }

        return null;
    }
    #region DEBUG

    public override string ToString()
    {
        return DataUtil.ToString(this);
    }

    #endregion
}

public class BattlefiledEtcCfgData : IBattlefiledEtcCfgData
{
    private BattlefiledEtc _battlefiledEtc = null;

    public BattlefiledEtcCfgData()
    {
    }

    public void LoadConfig()
    {
        _battlefiledEtc = Loader.ScriptableConfigLoader<BattlefiledEtc>("BattlefiledEtc");
    }

    /// <summary>
    /// A miss returns a new empty list each time, so adding to it stores nothing in the config.
    /// </summary>
    public List<string> GetCannonThroughObjPrefix(TerrainName terrain)
    {
        List<string> prefixList;
        _battlefiledEtc.CannonThroughObjPrefixDic.TryGetValue(terrain, out prefixList);

        return prefixList ?? new List<string>();
    }

    public List<string> GetOutlineIgnoreObjPrefix(TerrainName terrain)
    {
        List<string> prefixList;
        _battlefiledEtc.OutlineIgnoreObjPrefixDic.TryGetValue(terrain, out prefixList);

        return prefixList ?? new List<string>();
    }

    /// <summary>
    /// With no list for the terrain the result is (0, 10, 0); otherwise one entry is picked at
    /// random on each call.
    /// </summary>
    public Vector3 GetSharePosition(TerrainName terrain)
    {
        List<Vector3> positionList;
        _battlefiledEtc.SharePositionDic.TryGetValue(terrain, out positionList);

        if (positionList != null)
        {
            int index = UnityEngine.Random.Range(0, positionList.Count);
            return positionList[index];
        }

        return Vector3.up * 10f;
    }

    /// <summary>
    /// The fallback is the identity curve, whose value equals time over 0 to 1.
    /// </summary>
    public AnimationCurve GetDownAnimationCurve(string prefix)
    {
        return _battlefiledEtc.DownAnimationDic.ContainsKey(prefix) ?
            _battlefiledEtc.DownAnimationDic[prefix] : AnimationCurve.Linear(0f, 0f, 1f, 1f);

    }

    /// <summary>
    /// Unlike the prefix getters, a missing terrain gives null, so callers must check before
    /// iterating.
    /// </summary>
    public List<ObjBrokenEffectItem> GetAllObjBrokenEffectItem(TerrainName terrain)
    {
        return _battlefiledEtc.ObjBrokenEffectItemDict.ContainsKey(terrain) ? _battlefiledEtc.ObjBrokenEffectItemDict[terrain] : null;
    }

    /// <summary>
    /// A name with no entry gets default(Color), which is (0, 0, 0, 0), transparent black.
    /// </summary>
    public Color GetTreeTransparentColor(string name)
    {
        if (_battlefiledEtc.TreeTransparentColors.ContainsKey(name))
        {
            return _battlefiledEtc.TreeTransparentColors[name];
        }
        // 未配置时直接返回默认值
        return default(Color);
    }

    /// <summary>
    /// Unlisted names share the asset's single default brightness rather than 0.
    /// </summary>
    public float GetBrokenObjBrightness(string name)
    {
        if (_battlefiledEtc.BrokenObjBrightness.ContainsKey(name))
        {
            return _battlefiledEtc.BrokenObjBrightness[name];
        }

        return _battlefiledEtc.DefaultBrokenObjBrightness;
    }
}
