/*
 * Drives the visuals of the player's tank: it scrolls both track textures on every call, runs
 * exhaust, track dust and clod particles, shakes the model when hit, and spawns fire dust on
 * demand. The constructor loads an "EX" effect object under the tank, builds exhaust, dust and
 * clod helpers from the marker components inside it, and caches both track materials. Unlike the
 * NPC controller, it applies track movement immediately with no frame skipping.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class PlayerTankEffectCtrl : ITankEffectCtrl
{
    /// <summary>
    /// Static, so every instance shares it; movement is divided by 3 here, so the texture moves
    /// further per unit of distance than in the NPC path.
    /// </summary>
    private static float trackScrollSpeedMultiplier = 1f;

    private int _mainTexId;
    private int _bumpMapId;
    private Material _leftTrackMat;
    private Material _rightTrackMat;
    private Vector2 lastTrackTextureOffsetLeft = Vector2.zero;
    private Vector2 lastTrackTextureOffsetRight = Vector2.zero;

    private PlayerTankHierarchyKeeper hierarchyKeeper;

    private Transform effectRoot;

    private List<TankExhaust> exhaustList = new List<TankExhaust>();
    private List<TankTrackDustEffect> trackDustEffectList = new List<TankTrackDustEffect>();
    private List<TankTrackClodsEffect> trackClodsEffectList = new List<TankTrackClodsEffect>();

    public PlayerTankEffectCtrl(GameObject tankObj, int tankId)
    {
        // InitCommon must come first because it sets hierarchyKeeper and effectRoot, which the
        // other steps need.
        InitCommon(tankObj, tankId);
        InitExhaust(tankObj);
        InitWheel(tankObj);
        InitTrack(tankObj);
    }

    private void InitCommon(GameObject tankObj, int tankId)
    {
        hierarchyKeeper = tankObj.GetComponent<PlayerTankHierarchyKeeper>();

        var tankPrefabName = CfgDataCollection.GetTankMiscCfgData(true).GetTankPrefabName(tankId);
        var extraObj = Loader.TankEtcLoader(tankPrefabName);
        if (extraObj != null)
        {
            var obj = UnityEngine.Object.Instantiate(extraObj, tankObj.transform);
            obj.name = "EX";
            effectRoot = obj.transform;
            effectRoot.localPosition = Vector3.zero;
            effectRoot.localRotation = Quaternion.identity;
        }

        var booter = tankObj.GetComponent<EntityBooter>();
        if (booter != null)
        {
            // Registered at the end of InitCommon, before the exhaust, particle helpers and track
            // materials are set up.
            booter.BindEffectCtrl(this);
        }
    }

    private void InitWheel(GameObject tankObj)
    {
        if (effectRoot != null)
        {
            // Builds one dust helper per EMark_TrackDust and one clods helper per EMark_TrackClods
            // under effectRoot; both need the loaded effect object.
            var dustArr = effectRoot.GetComponentsInChildren<EMark_TrackDust>();
            trackDustEffectList.Clear();
            for (int i = 0; i < dustArr.Length; i++)
            {
                var item = new TankTrackDustEffect();
                item.Init(dustArr[i]);
                trackDustEffectList.Add(item);
            }
        }

        if (effectRoot != null)
        {
            var clodsArr = effectRoot.GetComponentsInChildren<EMark_TrackClods>();
            trackClodsEffectList.Clear();
            for (int i = 0; i < clodsArr.Length; i++)
            {
                var item = new TankTrackClodsEffect();
                item.Init(clodsArr[i]);
                trackClodsEffectList.Add(item);
            }
        }
    }

    private void InitExhaust(GameObject tankObj)
    {
        if (effectRoot != null)
        {
            var exArr = effectRoot.GetComponentsInChildren<EMark_Exhaust>();
            var exPrefab = MonoSingletonAC<EffectMgr>.Inst.GetPrefab("TankExhaust");
            for (int i = 0; i < exArr.Length; i++)
            {
                var ex = UnityEngine.Object.Instantiate(exPrefab, exArr[i].transform);
                ex.transform.localPosition = Vector3.zero;
                ex.transform.localRotation = Quaternion.identity;
                exhaustList.Add(ex.GetComponent<TankExhaust>());
            }
        }
    }

    private void InitTrack(GameObject tankObj)
    {
        // Both track renderers are needed here; Renderer.material yields a per-renderer copy, so
        // offsets stay local to this tank.
        _leftTrackMat = hierarchyKeeper.TrackRendererL.material;
        _rightTrackMat = hierarchyKeeper.TrackRendererR.material;

        _mainTexId = Shader.PropertyToID("_MainTex");
        _bumpMapId = Shader.PropertyToID("_BumpMap");
    }

    public void UpdateExhaust(bool engineRunning, float gasInput, float speed)
    {
        for (int i = 0; i < exhaustList.Count; i++)
        {
            exhaustList[i].UpdateExhaust(engineRunning, gasInput, speed);
        }
    }

    #region 履带卷动动画

    /// <summary>
    /// Player tracks scroll on every call; a side that is neither Left nor Right is ignored.
    /// </summary>
    public void UpdateTrackRoll(WheelSide wheelSide, float wheelMoveDelta)
    {
        if (wheelSide == WheelSide.Left)
        {
            UpdateTrackMat(_leftTrackMat, wheelMoveDelta, ref lastTrackTextureOffsetLeft);
        }
        else if (wheelSide == WheelSide.Right)
        {
            UpdateTrackMat(_rightTrackMat, wheelMoveDelta, ref lastTrackTextureOffsetRight);
        }
    }

    public void UpdateTackParticle(WheelSide wheelSide, float wheelMoveDelta, float tankMoveVelocity)
    {
        // Every helper receives every call and filters by its own side.
        for (int i = 0; i < trackDustEffectList.Count; i++)
        {
            trackDustEffectList[i].MakeFrictionEffect(wheelSide, wheelMoveDelta);
        }

        for (int i = 0; i < trackClodsEffectList.Count; i++)
        {
            trackClodsEffectList[i].MakeTrackClodsEffect(wheelSide, wheelMoveDelta, tankMoveVelocity);
        }
    }

    //  Rolling track effect
    private void UpdateTrackMat(Material mat, float moveDeltaDis, ref Vector2 lastTrackTextureOffset)
    {
        // Example: 0.3 units of travel add 0.3 × 1 / 3 = 0.1 to v, so an offset of 0.95 wraps to
        // 0.05. Only the Y offset ever changes.
        lastTrackTextureOffset.y = Mathf.Repeat(lastTrackTextureOffset.y + moveDeltaDis * trackScrollSpeedMultiplier / 3, 1);

        // Both textures share the offset so the normal map stays aligned.
        mat.SetTextureOffset(_mainTexId, lastTrackTextureOffset);
        mat.SetTextureOffset(_bumpMapId, lastTrackTextureOffset);
    }

    #endregion

    public void ShockEffectByHit()
    {
        var root = hierarchyKeeper.ModelRoot;
        if (root != null)
        {
            // The same one-second shake on the model's X rotation as in the NPC controller.
            root.DOShakeRotation(1f, new Vector3(1.5f, 0f, 0f));
        }
    }

    public void Hide(bool isHide)
    {
    }

    public void StopEffect()
    {
        // Hides all loaded effects, though the helpers still receive update calls.
        if (effectRoot != null)
        {
            effectRoot.gameObject.SetActive(false);
        }
    }

    public void MakFireDustEffect()
    {
        if (effectRoot == null)
        {
            return;
        }
        // Markers are looked up on each call, and the prefab is fetched only when at least one
        // marker exists.
        var fireMarks = effectRoot.GetComponentsInChildren<EMark_FireDust>();
        GameObject prefab = null;
        if (fireMarks.Length > 0)
        {
            prefab = MonoSingletonAC<EffectMgr>.Inst.GetPrefab(MonoSingletonAC<EffectMgr>.Inst.GetPrefabPath_TrackSlipDustFire());
        }
        for (int k=0; k< fireMarks.Length; k ++)
        {
            var tran = fireMarks[k].transform;
            // Each instance comes from the object pool at the marker's pose, is parented to the
            // marker so it follows the tank, and is returned after 5 seconds.
            var go = ObjectPoolManager.createPooled(prefab, tran.position, tran.rotation);
            go.transform.parent = tran;
            EffectMgr.DestroyPoolObjectDelay(go, 5f);
        }
    }
}
