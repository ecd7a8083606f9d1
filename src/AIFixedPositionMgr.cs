/*
 * Gathers watch positions, fixed positions and shield sense areas from its own children when Start
 * runs. It then answers nearest-position and cover queries against those lists. Queries made
 * before Start see empty lists and return null or not-found.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 战场固定点管理器，具体指挥开火点和掩体的一个管理器
/// </summary>
public class AIFixedPositionMgr : MonoSingleton<AIFixedPositionMgr>
{
    /// <summary>
    /// 所有射击位
    /// </summary>
    List<AIWatchPos> allWatchPos = new List<AIWatchPos>();

    /// <summary>
    /// 所有掩体位
    /// </summary>
    List<AIFixedPos> allFixedPos = new List<AIFixedPos>();

    /// <summary>
    /// 所有感知范围绳
    /// </summary>
    List<AISenseArea> shieldArea = new List<AISenseArea>();

    protected override void Construct()
    {
        
    }

    protected override void Release()
    {
        
    }

    public void Start()
    {
        CollectAIWatchPos();
        CollectAIFixedPos();
        CollectAISenseArea();
    }

    void CollectAIWatchPos()
    {
        // Cleared first so the list holds only the children found in this pass.
        allWatchPos.Clear();
        GetComponentsInChildren(allWatchPos);
    }

    void CollectAIFixedPos()
    {
        allFixedPos.Clear();
        GetComponentsInChildren(allFixedPos);
    }

    void CollectAISenseArea()
    {
        shieldArea.Clear();
        // Sense areas come only from under a child named ShieldArea. If that child is absent, Find
        // returns null and the next line throws.
        var target = transform.Find("ShieldArea");
        target.gameObject.GetComponentsInChildren(shieldArea);
    }

    /// <summary>
    /// 找出一个离position最近的观察点
    /// </summary>
    /// <param name="position"></param>
    /// <returns></returns>
    public AIWatchPos FindNearestWatchPosition(Vector3 position)
    {
        AIWatchPos result = null;
        float minDistance = float.MaxValue;
        // Squared distances keep the same order as real distances. Positions outside their own
        // range are skipped, so null comes back when no position covers the point.
        for (int i = 0; i < allWatchPos.Count; ++i)
        {
            var watchPos = allWatchPos[i];
            float curSqrDis = 0;
            bool inRange = watchPos.IsInRange(position, out curSqrDis);
            if (inRange && curSqrDis < minDistance)
            {
                minDistance = curSqrDis;
                result = watchPos;
            }
        }

        return result;
    }

    /// <summary>
    /// 找到能掩护position的声纳，如果没有，返回 <see langword="Null"/>
    /// </summary>
    /// <param name="position"></param>
    /// <returns></returns>
    public AISenseArea FindShieldSenseArea(Vector3 position)
    {
        AISenseArea result = null;
        // When areas overlap, the first containing area in child order wins.
        for (int i = 0; i < shieldArea.Count; ++i)
        {
            var area = shieldArea[i];
            if (area.IsPositionInArea(position))
            {
                result = area;
                break;
            }
        }

        return result;
    }

    /// <summary>
    /// 为障碍点找到一个掩护点
    /// </summary>
    /// <param name="tarPos">障碍点</param>
    /// <param name="curPos">AI当前位置</param>
    /// <param name="position">要掩护的位置</param>
    /// <param name="lookPosition">掩护后需要看向哪个位置</param>
    /// <returns>是否找到，有一定概率为 <see langword="false"/> ，但仍然让AI继续原来的行为</returns>
    public void TryFindShield(Vector3 tarPos, Vector3 curPos, out bool find, out Vector3 position, out Vector3 lookPosition)
    {
        // Outputs are zeroed first, so callers get zero vectors when find is false.
        position=Vector3.zero;
        lookPosition = Vector3.zero;
        var sense = FindShieldSenseArea(tarPos);
        if (null == sense)
        {
            find = false;
            return;
        }

        find = true;
        // The cover point is the area's fixed position nearest curPos, not tarPos, and
        // lookPosition comes from that same entry.
        position = sense.GetNearestFixedPos(curPos, out lookPosition);
    }
}
