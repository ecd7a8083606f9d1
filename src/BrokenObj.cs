/*
 * Replaces a destructible scene object with its broken prefab and optional sound and particle
 * effects. ActiveDestroy climbs to the topmost BrokenObj in an unbroken parent chain, breaks that
 * whole subtree and reports each piece to BrokenMgr; PassiveDestroy breaks only this object and
 * sends no report. The _isBroken flag makes each object break at most once, broken pieces go under
 * the ScenePersistent BrokenParent, and the original GameObject is destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed class BrokenObj : MonoBehaviour
{
    private Collider _collider;
    public GameObject BrokenPrefab;
    private bool _isBroken;
    public string ObjName;
    public int ObjIndex;
    private int _brightnessID;
    /// <summary>
    /// Cleared in Awake for a non-convex MeshCollider, which is left unchanged, so DisableTrigger
    /// then leaves that collider alone.
    /// </summary>
    private bool _needTrigger = true;

    private void Awake()
    {
        _brightnessID = Shader.PropertyToID("_Brightness");
        _collider = GetComponent<Collider>();
        if (_collider != null)
        {
            MeshCollider mc = _collider as MeshCollider;
            if (mc != null)
            {
                if (mc.convex)
                {
                    mc.isTrigger = true;
                }
                else
                {
                    _needTrigger = false;
                }

            }
            else
            {
                _collider.isTrigger = true;
            }
        }
    }

    public void DisableTrigger()
    {
        if (_collider != null && _needTrigger)
        {
            _collider.isTrigger = false;
            // The collider stays solid for about one second, after which EnableTrigger makes it a
            // trigger again.
            StartCoroutine(EnableTrigger());
        }
    }

    private IEnumerator EnableTrigger()
    {
        yield return Yielders.GetWaitForSeconds(1f);
        _collider.isTrigger = true;
    }

    public void ActiveDestroy()
    {
        DestroyRecursion(FindRootBrokenObj());
    }

    public void PassiveDestroy()
    {
        if (_isBroken)
        {
            return;
        }
        _isBroken = true;

        ApplyBroken(true);
    }

    [InspectorButton(InspectorDiplayMode.EditorOnly)]
    private void ApplyBroken(bool isPassive)
    {
        if (BrokenPrefab != null)
        {
            // Prefabs with LightmapObj take their lighting from ObjIndex; otherwise the brightness
            // comes from the config by ObjName and is set on the renderer's instanced material.
            GameObject brokenGo = Instantiate(BrokenPrefab, transform.position, transform.rotation, MonoSingleton<ScenePersistent>.Inst.BrokenParent);
            LightmapObj lo = brokenGo.GetComponent<LightmapObj>();
            if (lo != null)
            {
                lo.SetLightInfo(ObjIndex);
            }
            else
            {
                float brigtness = CfgDataCollection.GetBattlefiledEtcCfgData(true).GetBrokenObjBrightness(ObjName);

                brokenGo.GetComponent<MeshRenderer>().material.SetFloat(_brightnessID, brigtness);
            }
        }

        // Effects run only in play mode, since an inspector button can call this method in the
        // editor. A passive break skips them within 2 seconds of BrokenMgr.InitTime: with InitTime
        // 10, a break at 11.5 plays none and one at 12.5 plays them.
        if (Application.isPlaying)
        {
            if (isPassive)
            {
                if (Time.time - MonoSingleton<BrokenMgr>.Inst.InitTime > 2)
                {
                    MakeBrokenEffect();
                }
            }
            else
            {
                MakeBrokenEffect();
            }
            
        }
        

        GameObject.Destroy(gameObject);
    }

    private void ApplyDestroy()
    {
        if (_isBroken)
        {
            return;
        }
        _isBroken = true;
        ApplyBroken(false);
        MonoSingleton<BrokenMgr>.Inst.DestroyBroken(this);
    }

    /// <summary>
    /// Walks upward while each parent has a BrokenObj and stops at the first parent without one;
    /// for this → P1 (BrokenObj) → P2 (none) → P3 (BrokenObj) it returns P1.
    /// </summary>
    private BrokenObj FindRootBrokenObj()
    {
        BrokenObj rootBrokenObj = this;
        for (Transform t = transform.parent; t != null; t = t.parent)
        {
            BrokenObj brokenObj = t.GetComponent<BrokenObj>();
            if (brokenObj != null)
            {
                rootBrokenObj = brokenObj;
            }
            else
            {
                break;
            }
        }
        return rootBrokenObj;
    }

    private void MakeBrokenEffect()
    {

        // Any exception is caught and ignored, so a config or pool failure only skips the effects;
        // the broken prefab is already in place.
        try
        {
            #region == 额外音效、特效 ==

            string name = gameObject.name;
            TerrainName tName = MonoSingleton<GameRoomMgr>.Exist() ? MonoSingleton<GameRoomMgr>.Inst.TerrainName : TerrainName.GK;
            List<ObjBrokenEffectItem> infos = CfgDataCollection.GetBattlefiledEtcCfgData(true).GetAllObjBrokenEffectItem(tName);
            for (int i = 0; i < infos.Count; i++)
            {
                ObjBrokenEffectItem item = infos[i];
                // The first config entry whose objName is an ordinal prefix of this object's name
                // wins, and the break stops the search. Each of its infos plays a random clip and
                // spawns a pooled effect at the offset, which goes back to the pool after sustain.
                if (name.StartsWith(item.objName, StringComparison.Ordinal) && item.infoList != null)
                {
                    for (int j = 0; j < item.infoList.Count; j++)
                    {
                        ObjBrokenEffectInfo info = item.infoList[j];

                        #region 环境音效

                        string objAudioClip = info.GetRandomAudioClip();
                        if (!string.IsNullOrEmpty(objAudioClip))
                        {
                            AudioHelper.PlayClip(objAudioClip, transform.position);
                        }

                        #endregion

                        #region 特效

                        if (!string.IsNullOrEmpty(info.effectPrefab))
                        {
                            GameObject effectGo = MonoSingletonAC<EffectMgr>.Inst.GetPrefab(info.effectPrefab);
                            GameObject eGo = ObjectPoolManager.createPooled(effectGo, transform.position + info.offset, transform.rotation);
                            EffectMgr.DestroyPoolObjectDelay(eGo, info.sustain);
                        }

                        #endregion
                    }
                    break;
                }
            }

            #endregion
        }catch(Exception){}
        
    }

    /// <summary>
    /// Each node is pushed before its children, so popping handles every node after all of its
    /// descendants, deepest pieces first.
    /// </summary>
    private static void DestroyRecursion(BrokenObj obj)
    {
        Stack<Transform> stack = new Stack<Transform>();
        HierarchyDeepSearch(stack, obj.transform);
        while (stack.Count > 0)
        {
            Transform current = stack.Pop();
            BrokenObj brokenObj = current.GetComponent<BrokenObj>();
            if (brokenObj != null)
            {
                brokenObj.ApplyDestroy();
            }
        }
    }

    private static void HierarchyDeepSearch(Stack<Transform> stack, Transform root)
    {
        stack.Push(root);
        for (int i = 0; i < root.childCount; i++)
        {
            HierarchyDeepSearch(stack, root.GetChild(i));
        }
    }
}
