/*
 * Maps an AI tank's behaviour level to shooting tuning values by reading four parallel eight-entry
 * tables through one shared clamp. Each getter turns the level into an index with LevelIndex and
 * reads its own table. LevelIndex clamps against the length of SelectTargetDp, so every table must
 * keep that same length.
 */
using UnityEngine;

/// <summary>
/// AI坦克按行为等级(1-8)取得的射击参数；超出范围的等级按最近的一级取值
/// </summary>
[XLua.LuaCallCSharp(XLua.GenFlag.No)]
public class AIParamMgr
{
    /// <summary>
    /// 第一炮的误差范围，等级越高越小
    /// </summary>
    private static readonly float[] SelectTargetDp = { 3.0f, 2.6f, 2.2f, 1.9f, 1.6f, 1.3f, 1.1f, 1.0f };

    /// <summary>
    /// 散布随机区间的下限，上限固定为1；下限越接近上限，射击越准
    /// </summary>
    private static readonly float[] FireDelayAreaMin = { 0f, 0.1f, 0.2f, 0.3f, 0.4f, 0.5f, 0.6f, 0.7f };

    /// <summary>
    /// 散布随距离收紧，到此距离时收紧到最大
    /// </summary>
    private static readonly float[] FireDelayDis = { 300f, 270f, 240f, 210f, 180f, 150f, 120f, 100f };

    /// <summary>
    /// 转动车身辅助瞄准的系数(0-1)，越小越依赖炮塔
    /// </summary>
    private static readonly float[] UseBodyAimFac = { 0.2f, 0.3f, 0.4f, 0.5f, 0.6f, 0.7f, 0.8f, 0.9f };

    /// <summary>
    /// Clamps to 1..8 and shifts to a zero-based index. Level 0 or below gives 0, level 3 gives 2,
    /// and level 12 gives 7.
    /// </summary>
    private static int LevelIndex(int behaviourLevel)
    {
        return Mathf.Clamp(behaviourLevel, 1, SelectTargetDp.Length) - 1;
    }

    public static float GetSelectTargetDp(int behaviourLevel)
    {
        return SelectTargetDp[LevelIndex(behaviourLevel)];
    }

    public static AIFireDelayArea GetAIFireDelayArea(int behaviourLevel)
    {
        // Level 3 yields the range [0.2, 1]; max is always 1 here.
        return new AIFireDelayArea(FireDelayAreaMin[LevelIndex(behaviourLevel)], 1f);
    }

    public static float GetAIFireDelayDis(int behaviourLevel)
    {
        return FireDelayDis[LevelIndex(behaviourLevel)];
    }

    public static float GetUseBodyAimFac(int behaviourLevel)
    {
        return UseBodyAimFac[LevelIndex(behaviourLevel)];
    }
}
