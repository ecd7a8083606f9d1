/*
 * Battlefield settings per terrain: name prefixes that cannon shots pass or outlines ignore, a
 * share position and broken-object effects; curves, colors and brightness are found by prefix or
 * name.
 */
using System.Collections.Generic;
using UnityEngine;

public interface IBattlefiledEtcCfgData : ICfgData
{
    List<string> GetCannonThroughObjPrefix(TerrainName terrain);

    List<string> GetOutlineIgnoreObjPrefix(TerrainName terrain);

    Vector3 GetSharePosition(TerrainName terrain);

    AnimationCurve GetDownAnimationCurve(string prefix);

    List<ObjBrokenEffectItem> GetAllObjBrokenEffectItem(TerrainName terrain);

    Color GetTreeTransparentColor(string name);

    float GetBrokenObjBrightness(string name);
}
