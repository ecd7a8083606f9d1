/*
 * Runs a pooled cannonball from firing to impact. CreateCannon takes an instance from the pool,
 * and Init resets its physics, timer and hit data. Each collision then leads to an explosion on
 * water, on a destructible object, at a precomputed hit point or where the ball lands, and the
 * ball also goes off once LifeTime seconds pass. Every path ends in DoAfterExplosion, which
 * returns the ball to the pool and restores collisions with the ignored colliders.
 */
using System.Collections.Generic;
using UnityEngine;

public class CannonBallForce : MonoBehaviour
{
    [Tooltip("炮弹生命周期")]
    public int LifeTime = 5;
    public TrailRenderer TrailRenderer;
    public Rigidbody Rigidbody;
    public Collider Collider;
    private Vector3 _initPosition = Vector3.zero;
    private bool _isHited;
    private float _startTime;
    private Transform _hitOther;
    private Vector3 _hitPoint;

    private static GameObject _prefab;
    private static GameObject Prefab
    {
        get
        {
            if (_prefab == null)
            {
                _prefab = Loader.EffectLoader("CannonBallForce");
            }
            return _prefab;
        }
    }
    /// <summary>
    /// The pooled object may keep state from its last flight, so Init must be called before the
    /// ball is used.
    /// </summary>
    public static CannonBallForce CreateCannon(Vector3 position, Quaternion rotation)
	{
		GameObject go = ObjectPoolManager.createPooled(Prefab, position, rotation);
        return go.GetComponent<CannonBallForce> ();
	}

    private void Update()
    {
        // Timed from Init: with LifeTime 5 and Init at 12 s, the ball explodes where it is just
        // after 17 s.
        if (Time.time - _startTime > LifeTime)
        {
            Explosion();
            enabled = false;
        }
    }

    //避免同时碰到多个物体，爆炸效果不及时的问题
    private bool DetectBrokenObj(GameObject hitObject)
    {
        if (hitObject.CompareTag("CanBeDestroyed"))
        {
            BrokenObj brokenObj = hitObject.GetComponent<BrokenObj>();
            if (brokenObj != null)
            {
                brokenObj.ActiveDestroy();
            }
            else
            {
                Destroy(hitObject);
            }
            Explosion();
            return true;
        }
        return false;
    }

    private void OnTriggerEnter(Collider other)
    {
        // enabled serves as the live flag: Init sets it, timing out clears it, and collisions are
        // ignored while it is false.
        if (!enabled)
        {
            return;
        }
        if (DetectBrokenObj(other.gameObject))
        {
            return;
        }
    }

    private void OnCollisionEnter(Collision col)
    {
        if (!enabled)
        {
            return;
        }

        int currentLayer = col.gameObject.layer;
        if (currentLayer == LayerMgr.Layer_Water)
        {
            AudioHelper.PlayClip("CannonHitWater", transform.position);
            ExplosionOnWater();
            return;
        }

        if (DetectBrokenObj(col.gameObject))
        {
            return;
        }

        // 如果是计算得出的命中

        if (_isHited)
        {
            // With a precomputed hit, a negative dot product means the ball has already passed the
            // hit point. Fired from (0,0,0), now at (0,0,10) with the hit at (0,0,8):
            // (0,0,-2)·(0,0,10) = -20, so it explodes where it is. Hitting the expected target
            // also explodes here, and any other contact explodes at the stored point.
            Vector3 curPos = transform.position;
            Vector3 hitTranform = _hitPoint - curPos;
            Vector3 selfDir = curPos - _initPosition;
            bool isPassed = Vector3.Dot(hitTranform, selfDir) < 0;

            if (isPassed)
            {
                Explosion();
                return;
            }

            if (col.transform == _hitOther)
            {
                Explosion();
                return;
            }

            ExplosionAt(_hitPoint);
            return;
        }

        // 非计算得出的命中
        if (currentLayer == LayerMgr.Layer_OtherTankBody || //
            currentLayer == LayerMgr.Layer_Outline || //
            currentLayer == LayerMgr.Layer_PlayerTankBody)
        {
            // Tank bodies and the outline layer end the ball here without an explosion effect.
            DoAfterExplosion();
        }
        else
        {
            Explosion();
        }
    }

    public Camp FirerCamp { get; private set;}
    private List<Collider> ignoreColliders;

    public void Init(Camp firerCamp, List<Collider> ignoreColliders, Vector3 initPosition, bool isHited, Transform hitOther, Vector3 hitPoint = default(Vector3), bool isMirror = false)
    {
        this.ignoreColliders = ignoreColliders;

        Rigidbody.velocity = Vector3.zero;
        Rigidbody.angularVelocity = Vector3.zero;
        Rigidbody.isKinematic = false;
        _startTime = Time.time;
        _isHited = isHited;
        _initPosition = initPosition;
        _hitOther = hitOther;
        _hitPoint = hitPoint;
        FirerCamp = firerCamp;

        if (ignoreColliders != null)
        {
            foreach (var col in ignoreColliders)
            {
                // These ignores are undone in DoAfterExplosion, which is why the list is kept in a
                // field until then.
                Physics.IgnoreCollision(Collider, col);
            }
        }
        // Clearing the trail stops a reused ball from drawing a line from its previous position.
        TrailRenderer.Clear();

        enabled = true;
    }

    private void Explosion()
    {
        ExplosionAt(transform.position);
    }

    private void ExplosionAt(Vector3 position)
    {
        MonoSingletonAC<EffectMgr>.Inst.MakeCannonballExplosion(FirerCamp, position, transform.rotation, _initPosition);
        DoAfterExplosion();
    }

    private void ExplosionOnWater()
    {
        MonoSingletonAC<EffectMgr>.Inst.MakeCannonballExplosionOnWater(transform.position);
        DoAfterExplosion();
    }

    private void DoAfterExplosion()
    {
        Rigidbody.isKinematic = true; //停止刚体的一切运动，但检测碰撞依然可以触发
        ObjectPoolManager.destroyPooled(gameObject);
        if (ignoreColliders != null)
        {
            foreach (var col in ignoreColliders)
            {
                if (col != null)
                {
                    Physics.IgnoreCollision(Collider, col, false);
                }
            }
        }
        ignoreColliders = null;

    }
}
