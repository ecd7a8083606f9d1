/*
 * Decides for each living battle unit whether an enemy can see it and passes the result to
 * SetExposeState. Update calls Check every frame while Time.time is past nextCheckTime, and Check
 * moves nextCheckTime 0.2 seconds ahead only when a full cycle ends. In team mode one cycle is two
 * calls, one for each camp; in melee mode each call handles about half the units. A unit counts as
 * seen when an observer is within 50 units, or when an unblocked ray from the observer reaches one
 * of its aim points within the observer's sight range, reduced by the target's hidden degree.
 */
using UnityEngine;

public class SightRadarMgr : MonoSingleton<SightRadarMgr>
{
    /// <summary>
    /// Squared distance: 2500 = 50 × 50, so units closer than 50 world units always count as seen.
    /// </summary>
    private static float ExposeSqrDis = 2500f;
    private static float CheckInterval = 0.2f;

    private int lastCheckCampIdx; //记录上次检查的camp的索引
    private int meleeLastCheckUnitIdx; //近战模式下记录上次检查的unit索引
    private float nextCheckTime; //下次检查的时间

    private Camp[] campArr;

    protected override void Construct()
    { }

    protected override void Release()
    { }

    /// <summary>
    /// Setting nextCheckTime to zero makes the next Update run a check right away.
    /// </summary>
    public void MakeSureExist()
    {
        nextCheckTime = 0;
    }

    private void Update()
    {
        if (Time.time > nextCheckTime) Check();
    }

    private void Check()
    {
        // Each early return leaves nextCheckTime alone, so these checks run every frame until a
        // battle is ready.
        if (!GameRoomMgr.Exist()) return;   //比方进战斗前或战斗没有初始化好
        if (!BattlefieldUnitsMgr.Exist()) return; //比方进战斗前或战斗没有初始化好
        if (BattlefieldMgr.Inst.PlayerTank == null) return; //比方进战斗前每帧调用,可防没战斗时还这样调用

        var playerCamp = BattlefieldMgr.Inst.PlayerTank.Camp;
        var units = BattlefieldUnitsMgr.Inst.AllAliveMembers;

        if (playerCamp != Camp.NoCamp) //组队时
        {
            if (campArr == null)
                //这个数组基本不变,只初始化1次
                campArr = new Camp[] {playerCamp, playerCamp == Camp.Blue ? Camp.Red : Camp.Blue};

            // With two camps, one call checks index 0 and sets the counter to 1; the next checks
            // index 1, reaches 2 and schedules the next cycle 0.2 seconds later; after that, 2 % 2
            // wraps back to 0.
            lastCheckCampIdx = lastCheckCampIdx % campArr.Length;
            var campIdx = lastCheckCampIdx++;
            if (lastCheckCampIdx >= campArr.Length) nextCheckTime = Time.time + CheckInterval;

            var camp = campArr[campIdx];
            //计算campIdx表示的camp是否暴露

            for (int unitIdx = 0; unitIdx < units.Count; unitIdx++)
            {
                //寻找camp中任意坦克是否能看到敌方坦克
                var tarUnit = units[unitIdx];
                if (!tarUnit.Proxy.IsAlive) continue;
                // Only units outside the camp being checked are targets; the camp's own units are
                // the observers.
                if (IsFriend(camp, tarUnit)) continue;

                //遍历camp阵营中的所有Unit
                bool isInSightView = false;
                for (int idx = 0; idx < units.Count; idx++)
                {
                    var oriUnit = units[idx];
                    if (!oriUnit.Proxy.IsAlive) continue;
                    if (!IsFriend(camp, oriUnit)) continue;

                    // Holds the last observer's result, so the target is exposed only if the loop
                    // ended on a break.
                    isInSightView = IsInSightView(oriUnit, tarUnit);
                    if (isInSightView) break; //有一个能看到则跳出,否组tarUnit是不能暴露的
                }
                tarUnit.SetExposeState(isInSightView);
            }
        }
        else //BattleMode=Melee模式（近战）
        {

            var unitCnt = units.Count;

            // Example: 5 units give ceil(2.5) = 3 per call, so the first call checks 0, 1, 2 and
            // the second checks 3, 4 and wraps to 0. With no units the loop is skipped and
            // nextCheckTime never advances, so Check runs every frame.
            var checkCnt = Mathf.CeilToInt(unitCnt * 0.5f); //本帧检查一半，2帧检查一个周期
            for (int i = 0; i < checkCnt; i++)
            {
                meleeLastCheckUnitIdx = meleeLastCheckUnitIdx % unitCnt;
                var unitIdx = meleeLastCheckUnitIdx++;
                if (meleeLastCheckUnitIdx >= unitCnt) nextCheckTime = Time.time + CheckInterval;

                var tarUnit = units[unitIdx];

                //寻找camp中任意坦克是否能看到敌方坦克
                if (!tarUnit.Proxy.IsAlive) continue;
                
               
                bool isInSightView = false;
                for (var idx = 0; idx < units.Count; idx++)
                {
                    var oriUnit = units[idx];
                    if (!oriUnit.Proxy.IsAlive) continue;
                    // In melee mode any other living unit is an observer, with no camp filter.
                    if (oriUnit == tarUnit) continue; //自己能看到自己不算

                    isInSightView = IsInSightView(oriUnit, tarUnit);
                    if (isInSightView) break;
                }



                tarUnit.SetExposeState(isInSightView);
            }
        }
    }

    /// <summary>
    /// Uses GameRoomMgr.IsTeammate to decide whether a unit belongs to the given camp.
    /// </summary>
    private bool IsFriend(Camp hereCamp, ObjectEntity unit)
    {
        return GameRoomMgr.IsTeammate(hereCamp, unit.Proxy.Camp);
    }

    /// <summary>
    /// 检查某unit对某unit可视
    /// </summary>
    /// <param name="unitOri"></param>
    /// <param name="unitTar"></param>
    /// <returns></returns>
    private bool IsInSightView(ObjectEntity unitOri, ObjectEntity unitTar)
    {
        var sqrDis = (unitTar.EntityTrans.position - unitOri.EntityTrans.position).sqrMagnitude;
        // The close-range shortcut ignores sight range and obstacles.
        if (sqrDis < ExposeSqrDis) return true;

        /*
         * 判断unit暴露的方法 大概是unitA到unitB有一条视线 
         * 视线如果被地形、建筑挡住则不暴露
         */

        var tarAimAreaUnit = unitTar.AimArea;
        var oriSightAreaUnit = unitOri.AimArea;

        bool isInSightView = false;
        // If either unit has no AimArea, only the close-range shortcut can make it visible.
        if (tarAimAreaUnit != null && oriSightAreaUnit != null)
        {
            //获得incomingRayOri
            Vector3 incomingRayOri = Vector3.zero;
            if (oriSightAreaUnit.SightOri.Length > 0)
            {
                //遍历多个视线起始点  效率考虑 用时间换个游戏帧
                var checkTime = Time.time;
                // One sight origin per call, changing once per second: with 3 origins at Time.time
                // 4.2, ceil gives 5 and 5 % 3 = 2.
                var tarAimParaInd = Mathf.CeilToInt(checkTime / 1f) %
                                    oriSightAreaUnit.SightOri.Length;

                var tarPoint = oriSightAreaUnit.SightOri[tarAimParaInd];
                incomingRayOri = tarPoint.position;
            }
            else
            {
                incomingRayOri = unitOri.EntityTrans.position;
            }

            //检查障碍物
            int mask = LayerMgr.LayerMask_Environment;
            var envirLayerMask = (int)mask;
            var tankLayerMask = (int)LayerMgr.LayerMask_Tank;
            // Example: SightRange 100 and HiddenDegree 0.3 give 70, so aim points farther than 70
            // units (4900 squared) are skipped.
            var dis = unitOri.Proxy.SightRange * (1 - unitTar.Proxy.HiddenDegree);
            var sqrDis_C = dis * dis;
            // The first aim point that is in range and not blocked makes the target visible.
            for (var tarPtInd = 0; tarPtInd < tarAimAreaUnit.AimTarget.Length; tarPtInd++)
            {
                //累积视点是否可见
                var tarPoint = tarAimAreaUnit.AimTarget[tarPtInd];
                var tarPos = tarPoint.position;

                var incomingRay_Vec = tarPos - incomingRayOri;
                if (incomingRay_Vec.sqrMagnitude > sqrDis_C) continue; //超出视线范围

                var rayDis = Mathf.Sqrt(incomingRay_Vec.sqrMagnitude);
                //最后raycast 看有无遮挡
                if (Physics.Raycast(incomingRayOri, incomingRay_Vec, rayDis, envirLayerMask)) continue;
                isInSightView = true;
                break;
            }
        }
        return isInSightView;
    }

}
