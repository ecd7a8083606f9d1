/*
 * Picks an attack point and a cover point for an AI tank from the AreaList zones.
 * TryFindTacticData filters zones by block timer, distance, line of sight and cover, and keeps the
 * three survivors nearest the tank by attack-point distance. It draws one at random, weighted by
 * inverse distance, and writes it into the caller's detail object and the entity's last-choice
 * fields. BlockTacticArea and IsAreaBlocking keep per-index expiry times during which a zone is
 * skipped.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// AI攻防战术区域管理器
/// </summary>
public class AITacticAreaMgr : MonoSingleton<AITacticAreaMgr>
{
    /// <summary>
    /// List indices are the ids used by BlockTacticArea and reported as attackPointId.
    /// </summary>
    public List<AITacticArea> AreaList = new List<AITacticArea>();
    public class TacticChooseInfo
    {
        public int areaIdx;             // 战术信息索引
        public int spIdx;               // 掩体索引
        public float cur2AttackSqrDis;  // 当前位置到攻击点距离
        public float chooseProb;        // 被选中的概率
    }

    /// <summary>
    /// Maps a zone index to the Time.time when its block ends. Expired entries stay and are
    /// overwritten by later blocks.
    /// </summary>
    private readonly Dictionary<int, float> blockAreaInfoDic = new Dictionary<int, float>();

    protected override void Construct()
    {

    }

    protected override void Release()
    {

    }

    /// <summary>
    /// 找到合适的战术信息，但是epsilon概率让找出其他更远的信息
    /// </summary>
    public void TryFindTacticData(AITankEntity aiEntity, Vector3 tarPos, Vector3 curPos, AIFindTacticDataDetail detail)
    {
        // Reset first, so a failed search leaves findSuccess false and both ids at -1.
        detail.SetDefault();
        int mask = (int)LayerMgr.LayerMask_Environment;
        ObjectEntity myEntity = aiEntity != null ? aiEntity.TankEntity : null;
        var tempInfos = new List<TacticChooseInfo>();// 临时数据
        int tempMaxCount = 3;
        for (int i = 0; i < AreaList.Count; ++i)
        {
            if (IsAreaBlocking(i))
            {
                continue;
            }
            bool isAreaValid = false;
            var area = AreaList[i];
            // A zone survives only if its attack point is within 100 units (squared 10000) of the
            // target or of the tank.
            var sqrDisFromAttack2Tar = (area.AttackPoint - tarPos).sqrMagnitude;
            var sqrDisFromCur2Attack = (area.AttackPoint - curPos).sqrMagnitude;
            // 攻击点距离大与100米则忽略掉
            if (sqrDisFromAttack2Tar > 10000f
                && sqrDisFromCur2Attack > 10000f)
            {
                continue;
            }

            // 距离较远的数量太多，则忽略掉较远的
            if (tempInfos.Count >= tempMaxCount && sqrDisFromCur2Attack >= tempInfos[tempInfos.Count - 1].cur2AttackSqrDis)
                continue;

            // 从攻击点到障碍物不能有遮挡
            Vector3 atk2Tar = tarPos - area.AttackPoint;
            // A full list already skipped zones no nearer than its third candidate, before these
            // raycasts. Next, the attack point needs an unobstructed environment-layer line to the
            // target.
            float atk2TarDis = atk2Tar.magnitude;
            if (Physics.Raycast(area.AttackPoint, atk2Tar, atk2TarDis, mask))
                continue;

            float minSqrDis = float.MaxValue;
            int targetShieldIdx = -1;
            for (int sdIdx = 0; sdIdx < area.ShieldPoints.Count; ++sdIdx)
            {
                // A shield point is skipped if it repeats a block-point AI's last chosen shield,
                // or if IsAnybodyNearPosition reports someone near it.
                var sd = area.ShieldPoints[sdIdx];
                // 如果是阻挡型AI，当前目标是掩体点时，如果已选目标点和当前掩体点是同一个则忽略这个选择
                if (aiEntity.IsBlockPoint && aiEntity.IsSameAsLastChooseShieldPoint(sd))
                {
                    continue;
                }
                bool isHavePlayer = false;
                //有玩家在周围则忽略
                if (myEntity != null)
                {
                    isHavePlayer = MonoSingleton<BattlefieldUnitsMgr>.Exist() ? MonoSingleton<BattlefieldUnitsMgr>.Inst.IsAnybodyNearPosition(sd, 5f, myEntity) : false;
                }
                if (isHavePlayer)
                {
                    continue;
                }

                // 必须比之前找到的掩体点距离近
                var sqrDis = (sd - curPos).sqrMagnitude;
                // Of the remaining points, the one nearest the tank wins. It must also have a ray
                // from the target toward it hit an environment object not tagged CanBeDestroyed,
                // so something solid stands between target and cover.
                if (sqrDis < minSqrDis)
                {
                    // 从攻击点到掩体点没有遮挡
                    Vector3 atk2Sd = sd - tarPos;
                    float atk2SdDis = atk2Sd.magnitude;
                    RaycastHit hitInfo;
                    bool canBlock = false;
                    if (Physics.Raycast(tarPos, atk2Sd, out hitInfo, atk2SdDis, mask))
                    {
                        // 不可打爆的障碍物
                        if (!hitInfo.transform.gameObject.CompareTag("CanBeDestroyed"))
                        {
                            canBlock = true;
                        }
                    }

                    if (canBlock)
                    {
                        isAreaValid = true;
                        targetShieldIdx = sdIdx;
                        minSqrDis = sqrDis;
                    }
                }

            }

            if (isAreaValid)
            {
                var tempItem = new TacticChooseInfo();
                tempItem.areaIdx = i;
                tempItem.spIdx = targetShieldIdx;
                tempItem.cur2AttackSqrDis = sqrDisFromCur2Attack;
                // Inserted in ascending order of tank-to-attack squared distance, with equal
                // distances placed after existing ones. The tail is then trimmed so at most three
                // remain.
                int idx = tempInfos.Count;
                for (int j = 0; j < tempInfos.Count; j++)
                {
                    if (tempInfos[j].cur2AttackSqrDis > sqrDisFromCur2Attack)
                    {
                        idx = j;
                        break;
                    }
                }
                tempInfos.Insert(idx, tempItem);

                // 多余的数据移除
                while (tempInfos.Count > tempMaxCount)
                {
                    tempInfos.RemoveAt(tempInfos.Count - 1);
                }
            }
        }

        // 找到当前最优的战术区域数据
        if (tempInfos.Count > 0)
        {
            float probSum = 0f;
            for (int i = 0; i < tempInfos.Count; ++i)
            {
                // The weight is 1/distance. Example: distances 10 and 20 give weights 0.1 and 0.05
                // with a sum of 0.15, so the nearer zone is chosen two times in three.
                float temp = Mathf.Sqrt(tempInfos[i].cur2AttackSqrDis);
                tempInfos[i].chooseProb = 1 / temp;
                probSum += tempInfos[i].chooseProb;
            }
            float ret = UnityEngine.Random.Range(0f, probSum);
            for (int i = 0; i < tempInfos.Count; ++i)
            {
                float p = tempInfos[i].chooseProb;
                // Roulette walk: each weight is subtracted from the draw until the draw falls
                // within one.
                if (ret <= p)
                {
                    int target = tempInfos[i].areaIdx;
                    var area = AreaList[target];
                    detail.findSuccess = true;
                    detail.attackPointId = target;
                    detail.shieldPointId = tempInfos[i].spIdx;
                    detail.attackPoint = area.AttackPoint;
                    detail.shieldPoint = area.ShieldPoints[tempInfos[i].spIdx];
                    // These last-choice fields feed IsSameAsLastChooseShieldPoint on later
                    // searches.
                    aiEntity.lastChooseAttackPoint = detail.attackPoint;
                    aiEntity.lastChooseShieldPoint = detail.shieldPoint;
                    break;
                }
                ret -= p;
            }

        }
    }

    /// <summary>
    /// 禁止选取某个战术区域一段时间
    /// </summary>
    public void BlockTacticArea(int id, float sustain)
    {
        // A later call for the same id replaces the end time, even with an earlier one.
        blockAreaInfoDic[id] = Time.time + sustain;
    }

    public bool IsAreaBlocking(int id)
    {
        float endTime;
        if (blockAreaInfoDic.TryGetValue(id, out endTime))
        {
            // A zone stays blocked until Time.time reaches its stored end; ids never blocked are
            // free.
            return Time.time < endTime;
        }

        return false;
    }
}

/// <summary>
/// Result holder reused across searches. Its ids are -1 and findSuccess is false until a search
/// succeeds.
/// </summary>
public class AIFindTacticDataDetail
{
    public Vector3 attackPoint;     // 攻击点
    public int attackPointId;       // 攻击点索引
    public bool findSuccess;        // 是否战术找寻成功
    public Vector3 shieldPoint;     // 掩体点
    public int shieldPointId;       // 掩体点索引

    public AIFindTacticDataDetail()
    {
        SetDefault();
    }

    public void SetDefault()
    {
        findSuccess = false;
        attackPointId = -1;
        shieldPointId = -1;
        attackPoint = Vector3.zero;
        shieldPoint = Vector3.zero;
    }
}
