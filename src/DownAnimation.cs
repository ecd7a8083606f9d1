/*
 * Knocks an object over once. Play(Vector3) searches for a tilt where the object would rest on
 * solid environment and tweens to it, Play(Quaternion) tweens to a given rotation, and Down snaps
 * straight to one. Awake must run first, because it reads the collider, the renderer height used
 * as ray length, the angle cap and the ease curve chosen from the object's name. Every entry point
 * goes through SetDownState, which turns off collision and RandomTreeMove and spawns the
 * configured sound and particle effects.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

public class DownAnimation : MonoBehaviour
{
    Collider _collider;
    RandomTreeMove _randomTreeMove;

    /// <summary>
    /// Set by whichever of the three entry points runs first, so any later call to any of them
    /// returns at once.
    /// </summary>
    bool _isDown;

    [NonSerialized]
    public Quaternion TargetQuaternion;
    public float OffsetY;

    float _height = 20;
    int _maxAngle = 90;

    private const float AnimationTime = 2;

    private AnimationCurve _animationCurve;

    /// <summary>
    /// Raycast origin for the collision sweep, OffsetY above the transform position in world space.
    /// </summary>
    Vector3 PivotPoint
    {
        get { return transform.position + new Vector3(0, OffsetY, 0); }
    }

    private void Awake()
    {
        _randomTreeMove = GetComponent<RandomTreeMove>();
        _collider = GetComponent<Collider>();
        _collider.isTrigger = true;
        // Default fall rotation, kept until a Play call replaces it.
        TargetQuaternion = Quaternion.AngleAxis(-90, transform.right);

        Renderer renderer = GetComponent<Renderer>();
        if (renderer != null)
        {
            _height = renderer.bounds.size.y;
        }
        
        string name = this.name.ToUpper();
        if (name.Contains("SHU") || this.name.Contains("ZLS"))
        {
            _maxAngle = 85;
        }
        
        // Branches are tested in order and the first matching substring wins, so a name holding
        // both XHD and LD gets the XHD curve; unmatched names also get XHD.
        if (name.Contains("SHU") || this.name.Contains("ZLS"))
        {
            _animationCurve = CfgDataCollection.GetBattlefiledEtcCfgData(true).GetDownAnimationCurve("SHU");
        }
        else if (name.Contains("XHD"))
        {
            _animationCurve = CfgDataCollection.GetBattlefiledEtcCfgData(true).GetDownAnimationCurve("XHD");
        }
        else if (name.Contains("DXG"))
        {
            _animationCurve = CfgDataCollection.GetBattlefiledEtcCfgData(true).GetDownAnimationCurve("DXG");
        }
        else if (name.Contains("LD"))
        {
            _animationCurve = CfgDataCollection.GetBattlefiledEtcCfgData(true).GetDownAnimationCurve("LD");
        }
        else if (name.Contains("XRZ"))
        {
            _animationCurve = CfgDataCollection.GetBattlefiledEtcCfgData(true).GetDownAnimationCurve("XRZ");
        }
        else
        {
            _animationCurve = CfgDataCollection.GetBattlefiledEtcCfgData(true).GetDownAnimationCurve("XHD");
        }
    }

    private void SetDownState()
    {
        if (_collider != null) _collider.enabled = false;
        if (_randomTreeMove != null) _randomTreeMove.enabled = false;
        MakeParticleEffect();
    }

    public void Play(Vector3 direction)
    {
        if (_isDown) return;
        _isDown = true;

        SetDownState();          // 倒下状态

        // The axis is perpendicular to both the push and the object's up, so the top tips toward
        // the push direction.
        Vector3 rotaryAxis = Vector3.Cross(direction, transform.up);

        TargetQuaternion = CheckCollision(rotaryAxis);

        transform.DORotateQuaternion(TargetQuaternion, AnimationTime).SetEase(_animationCurve);

        // Only this entry point registers with DownMgr.
        MonoSingleton<DownMgr>.Inst.Play(this);
    }

    private Quaternion CheckCollision(Vector3 rotaryAxis)
    {
        // Tilts in 5-degree steps below _maxAngle and returns the first one whose ray of length
        // _height from the pivot hits an environment collider that is not tagged CanBeDestroyed or
        // CanBeDown and does not have a BrokenTank root; with _maxAngle 90 it tests 5 through 85,
        // and if none hits, the object lies at 90.
        for (int angle = 5; angle < _maxAngle; angle += 5)
        {
            Quaternion quaternion = Quaternion.AngleAxis(-angle, rotaryAxis) ;
            Vector3 direction = quaternion * Vector3.up;
            RaycastHit raycastHit;
            if (Physics.Raycast(PivotPoint, direction, out raycastHit, _height, LayerMgr.LayerMask_Environment))
            {
                if (!raycastHit.collider.gameObject.CompareTag("CanBeDestroyed") && !raycastHit.collider.gameObject.CompareTag("CanBeDown") && !raycastHit.transform.root.gameObject.CompareTag("BrokenTank"))
                {
                    return quaternion;
                }
            }
        }

        return Quaternion.AngleAxis(-_maxAngle, rotaryAxis);
    }

    public void Play(Quaternion rotation)
    {
        if (_isDown) return;
        _isDown = true;

        SetDownState();

        transform.DORotateQuaternion(rotation, AnimationTime).SetEase(_animationCurve);
    }

    public void Down(Quaternion rotation)
    {
        if (_isDown) return;
        _isDown = true;

        SetDownState();
        
        // Applied immediately as a local rotation, with no tween.
        transform.localRotation = rotation;
    }

    private void MakeParticleEffect()
    {
        try
        {
            string name = this.gameObject.name;
            // Uses the GK terrain when no GameRoomMgr exists.
            var terrain = MonoSingleton<GameRoomMgr>.Exist() ? MonoSingleton<GameRoomMgr>.Inst.TerrainName : TerrainName.GK;
            List<ObjBrokenEffectItem> list = CfgDataCollection.GetBattlefiledEtcCfgData(true).GetAllObjBrokenEffectItem(terrain);
            for (int i = 0; i < list.Count; ++i)
            {
                var item = list[i];
                // Only the first item whose objName is an ordinal prefix of this name is used;
                // each of its entries may play a random clip and spawn a pooled effect at the
                // position plus offset, handed to DestroyPoolObjectDelay with its sustain.
                if (name.StartsWith(item.objName, StringComparison.Ordinal) && item.infoList != null)
                {
                    for (int j = 0; j < item.infoList.Count; ++j)
                    {
                        var info = item.infoList[j];
                        string clip = info.GetRandomAudioClip();
                        if (!string.IsNullOrEmpty(clip))
                        {
                            AudioHelper.PlayClip(clip, this.transform.position);
                        }

                        if (!string.IsNullOrEmpty(info.effectPrefab))
                        {
                            var prefab = MonoSingletonAC<EffectMgr>.Inst.GetPrefab(info.effectPrefab);

                            var effect = ObjectPoolManager.createPooled(prefab, this.transform.position + info.offset, this.transform.rotation);
                            
                            EffectMgr.DestroyPoolObjectDelay(effect, info.sustain);
                        }
                    }

                    break;
                }
            }
        }
        catch (Exception)
        {
        }
    }
}
