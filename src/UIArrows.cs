/*
 * Draws indicators for enemy tanks on a UI layer, refreshed every frame from Update. A direction
 * arrow points at enemies that are exposed but not visible. A hit arrow points at enemies that
 * recently damaged the player and fades over HitEffectDuration. The DecreaseHp message, subscribed
 * in Construct and removed in Release, records each attacker's hit time in _hitQuene. DrawEnemies
 * reads those times, creates both indicator objects per enemy actor the first time it sees that
 * enemy, and places them with a signed angle from AngleBetweenVector2. The indicators stay in
 * their dictionaries for the component's lifetime.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIArrows : MonoSingleton<UIArrows>
{
    public string EmemyIconPath;
    public string HitArrowPath;
    /// <summary>
    /// Radii in the local units of this transform. The arrow radius is multiplied by
    /// SuperSniperModeAdd while sniping.
    /// </summary>
    private float ArrowCircleRadius = 150f;
    private float HitCircleRadius = 150f;

    /// <summary>
    /// Maps attacker actor number to the Time.time of its latest hit on the player. Each new hit
    /// overwrites the entry.
    /// </summary>
    private readonly Dictionary<int, float> _hitQuene = new Dictionary<int, float>();
    public float HitEffectDuration = 3.5f;

    /// <summary>
    /// With the defaults, the arrow circle grows from 150 to 150 × 2.4 = 360 in sniper mode.
    /// </summary>
    public float SuperSniperModeAdd = 2.4f;

    /// <summary>
    /// Both maps are keyed by the enemy's actor number and filled lazily in DrawEnemies.
    /// </summary>
    private readonly Dictionary<int, EnemyArrow> _arrows = new Dictionary<int, EnemyArrow>();
    private readonly Dictionary<int, Image> _hitArrows = new Dictionary<int, Image>();

    private void OnDecreaseHp(int actorNr, int attackActorNr, float decreaseHp, bool isAlive)
    {
        // Hits are recorded only during battle and only when the damaged actor is the player's own
        // tank.
        if (MonoSingleton<GameRoomMgr>.Inst.IsInBattle) // 进战斗之后
        {
            if (actorNr == MonoSingleton<BattlefieldMgr>.Inst.PlayerTank.ActorNr)//伤害目标是玩家坦克
            {
                _hitQuene[attackActorNr] = Time.time;

                if (_hitArrows.ContainsKey(actorNr))
                    _hitArrows[actorNr].gameObject.SetActive(true);
            }
        }
    }

    private void Update()
    {
        DrawEnemies();
    }

    private void DrawEnemies()
    {
        // Skips the whole frame, leaving the indicators as they are, when the tank console
        // disallows UI updates.
        if (!MonoSingleton<TankConsole>.Inst.CanUIOrOtherUpdate())
            return;

        var playerPos = MonoSingleton<TankConsole>.Inst.TankTrans.position;

        // The player position flattened onto the ground plane (x, z), used for the hit arrows.
        var playerPos2 = new Vector2(playerPos.x, playerPos.z);

        var forward = MonoSingleton<TankConsole>.Inst.TankCamera.transform.forward;

        // The player's position in camera space, used as the origin for the enemy bearings.
        var tankInCamearPosition = MonoSingleton<TankConsole>.Inst.TankCamera.transform.InverseTransformPoint(playerPos);
        
        foreach (var otherTank in MonoSingleton<BattlefieldMgr>.Inst.OtherTanks)
        {
            if (otherTank != null && !GameRoomMgr.IsPlayerTeamate(otherTank.Camp))
            {
                // Indicator objects are created from the prefab paths the first time an enemy
                // appears, scaled to 1 and named with the enemy's nickname and actor number.
                if (!_arrows.ContainsKey(otherTank.ActorNr))
                {
                    var arrow = Instantiate(Loader.UIPrefabLoader(EmemyIconPath), transform).GetComponent<EnemyArrow>();
                    arrow.RectTransform.localScale = Vector3.one;
                    arrow.name = "Arror_" + otherTank.NickName + "(" + otherTank.ActorNr + ")";
                    _arrows.Add(otherTank.ActorNr, arrow);
                }

                if (!_hitArrows.ContainsKey(otherTank.ActorNr))
                {
                    var hitArrow = Instantiate(Loader.UIPrefabLoader(HitArrowPath), transform).GetComponent<Image>();
                    hitArrow.transform.localScale = Vector3.one;
                    hitArrow.name = "HitArror_" + otherTank.NickName + "(" + otherTank.ActorNr + ")";
                    _hitArrows.Add(otherTank.ActorNr, hitArrow);
                }

                var entity = MonoSingleton<BattlefieldUnitsMgr>.Inst.GetAliveEntity(otherTank.ActorNr);
                // The direction arrow shows only for a living entity that is exposed while its
                // tank is not visible, and is hidden otherwise.
                if (entity != null && entity.IsExposed && !entity.TargetTank.IsVisible)
                {
                    _arrows[otherTank.ActorNr].gameObject.SetActive(true);

                    var enemyPosition = entity.EntityTrans.position;

                    var enemyInCameraPosition = MonoSingleton<TankConsole>.Inst.TankCamera.transform.InverseTransformPoint(enemyPosition);

                    // The camera-space offset is passed as a Vector2, so only its x and y
                    // components count. The bearing is measured against (0, 1).
                    var bearing = AngleBetweenVector2(enemyInCameraPosition - tankInCamearPosition, new Vector2(0, 1));

                    float distance = Vector3.Distance(playerPos, enemyPosition);

                    // The arrow gets the 3D distance, the bearing and the radius, which is
                    // enlarged in sniper mode.
                    _arrows[otherTank.ActorNr].UpdateState(distance, bearing, ArrowCircleRadius * (MonoSingleton<TankConsole>.Inst.InSniperMode ? SuperSniperModeAdd : 1));
                }
                else
                {
                    _arrows[otherTank.ActorNr].gameObject.SetActive(false);
                }

                // A hit arrow stays active while the attacker is alive and less than
                // HitEffectDuration has passed since its last hit.
                if (entity != null && _hitQuene.ContainsKey(otherTank.ActorNr) && Time.time - _hitQuene[otherTank.ActorNr] < HitEffectDuration)
                {
                    _hitArrows[otherTank.ActorNr].gameObject.SetActive(true);
                    var targetPosition = entity.EntityTrans.position;
                    var targetPosition2 = new Vector2(targetPosition.x, targetPosition.z);
                    float angle = AngleBetweenVector2(targetPosition2 - playerPos2, new Vector2(forward.x, forward.z));

                    // The angle is measured on the ground plane against the camera's flattened
                    // forward. At 90 degrees (target to the right), rotation z is 180 and the
                    // arrow sits at (150, 0).
                    _hitArrows[otherTank.ActorNr].transform.localEulerAngles = new Vector3(0, 0, 270 - angle);
                    _hitArrows[otherTank.ActorNr].transform.localPosition = new Vector2(Mathf.Sin(angle * Mathf.Deg2Rad), Mathf.Cos(angle * Mathf.Deg2Rad)) * HitCircleRadius;
                    // Alpha falls linearly from 1 to 0. With the 3.5 s duration, 1.75 s after a
                    // hit the alpha is 0.5.
                    _hitArrows[otherTank.ActorNr].color = new Color(1, 1, 1, 1 - ((Time.time - _hitQuene[otherTank.ActorNr]) / HitEffectDuration));
                }
                else
                {
                    _hitArrows[otherTank.ActorNr].gameObject.SetActive(false);
                }
            }
        }
    }

    // Angle 0 ~ 180    -180 ~ 0
    private float AngleBetweenVector2(Vector2 vec1, Vector2 vec2)
    {
        // Returns the unsigned Vector2.Angle with a sign from the dot product of vec1 turned 90
        // degrees counterclockwise with vec2. For vec1 (1,0) and vec2 (0,1) the result is +90, and
        // for vec1 (-1,0) it is -90.
        var vec1Rotated90 = new Vector2(-vec1.y, vec1.x);

        var sign = (Vector2.Dot(vec1Rotated90, vec2) < 0) ? -1.0f : 1.0f;

        return Vector2.Angle(vec1, vec2) * sign;
    }

    protected override void Construct()
    {
        // Paired with the RemoveListener in Release, so the handler is removed when the singleton
        // is released.
        Messenger<int, int, float, bool>.AddListener("DecreaseHp", OnDecreaseHp);
    }

    protected override void Release()
    {
        Messenger<int, int, float, bool>.RemoveListener("DecreaseHp", OnDecreaseHp);
    }

    /// <summary>
    /// 击中敌人时绘制的辅助线的绘制范围(展示用)
    /// </summary>
    void OnDrawGizmosSelected()
    {
        // Editor-only preview: draws the hit circle in this object's local space while it is
        // selected.
        Gizmos.matrix = transform.localToWorldMatrix;
        Gizmos.DrawWireSphere(Vector3.zero, HitCircleRadius);
    }
}
