/*
 * Drives the visuals of an AI-controlled tank: scrolling track textures, spinning road wheels,
 * exhaust, track clod particles and a shake when hit. The constructor gathers its parts from the
 * tank's hierarchy and from a separately loaded "EX" effect object. It then registers itself with
 * the tank's EntityBooter and TankMotionWatcher, which feed it per-side wheel travel and engine
 * state through the public Update methods. Track texture and wheel updates add up movement on
 * every call but apply it only every few frames, so per-side accumulators carry distance between
 * writes. The isHide flag set by Hide short-circuits the per-frame updates.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using System;

public class NpcTankEffectCtrl : ITankEffectCtrl
{
    #region 初始化
    /// <summary>
    /// Wheel rotations are applied only on frames where Time.frameCount is a multiple of 3;
    /// movement from the frames in between is summed in the per-side caches.
    /// </summary>
    private static int RollWheelIntervalFrame = 3;
    /// <summary>
    /// Track texture offsets are written only on even frames (frameCount % 2 == 0).
    /// </summary>
    private static int RollTrackTextureIntervalFrame = 2;
    /// <summary>
    /// Picks which UV coordinate scrolls; only X and Y are acted on, and with the default Y the v
    /// coordinate moves.
    /// </summary>
    private TrackScrollMeshAxis trackScrollMeshAxis = TrackScrollMeshAxis.Y;
    private float trackScrollSpeedMultiplier = 1f;

    private int _mainTexId;
    private int _bumpMapId;
    /// <summary>
    /// Taken from Renderer.material, which gives each renderer its own material instance, so offset
    /// changes affect only this tank.
    /// </summary>
    private Material trackRendererMaterialLeft;
    private Material trackRendererMaterialRight;
    /// <summary>
    /// Running UV offset per side, kept in [0, 1) by Mathf.Repeat.
    /// </summary>
    private Vector2 lastTrackTextureOffsetLeft = Vector2.zero;
    private Vector2 lastTrackTextureOffsetRight = Vector2.zero;

    private List<AIWheelModelCtl> wheelsL = null;
    private List<AIWheelModelCtl> wheelsR = null;

    private List<TankExhaust> exhaustList = new List<TankExhaust>();

    private TankHierarchyKeeper hierarchyKeeper;

    private ObjectEntity entity;
    private Renderer[] allRenderer;

    private Transform effectRoot;

    private int tankId;

    private List<TankTrackClodsEffect> trackClodsEffectList = new List<TankTrackClodsEffect>();

    public NpcTankEffectCtrl(GameObject tankObj, int tankId)
    {
        this.tankId = tankId;
        // InitCommon must run first because it sets hierarchyKeeper, entity and effectRoot, which
        // the later steps read. The booter is handed this instance there, before the tracks,
        // wheels and exhaust exist.
        InitCommon(tankObj);
        InitTrack(tankObj);
        InitWheels(tankObj);
        InitExhaust(tankObj);
        // Runs after InitCommon so the watcher is bound with the entity taken from the booter;
        // entity stays null when the tank has no EntityBooter.
        InitTankMotionWatcher(tankObj);
        InitRenderer();
    }

    bool isHide = false;

    private void InitRenderer()
    {
        // Collected once, so Hide toggles exactly this set; renderers added under ModelRoot later
        // are not affected.
        allRenderer = hierarchyKeeper.ModelRoot.GetComponentsInChildren<Renderer>();
    }

    private void InitCommon(GameObject tankObj)
    {
        hierarchyKeeper = tankObj.GetComponent<TankHierarchyKeeper>();

        var booter = tankObj.GetComponent<EntityBooter>();
        if (booter != null)
        {
            booter.BindEffectCtrl(this);
            entity = booter.Entity;
        }

        // The tank id selects a prefab name. If that extra effect object loads, it is parented to
        // the tank at its origin and becomes effectRoot. When it is missing, exhaust and clod
        // setup find nothing to build.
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
    }

    private void InitTankMotionWatcher(GameObject tankObj)
    {
        var watcher = tankObj.GetComponent<TankMotionWatcher>();
        if (watcher == null)
        {
            watcher = tankObj.AddComponent<TankMotionWatcher>();
        }
        // Reuses an existing watcher or adds one, then binds it so it can call back into this
        // controller.
        watcher.BindEffectCtrl(this, entity);
    }

    private void InitTrack(GameObject tankObj)
    {
        _mainTexId = Shader.PropertyToID("_MainTex");
        _bumpMapId = Shader.PropertyToID("_BumpMap");

        var trackL = hierarchyKeeper.TrackRendererL;
        var trackR = hierarchyKeeper.TrackRendererR;
        if (trackL != null)
        {
            trackRendererMaterialLeft = trackL.material;
        }
        if (trackR != null)
        {
            trackRendererMaterialRight = trackR.material;
        }
        // A missing side only logs an error rather than throwing; UpdateTrackTexture then skips
        // that side because its material is null.
        if (trackRendererMaterialLeft == null)
        {
            Debug.LogError("左履带未设置!!!");
        }
        if (trackRendererMaterialRight == null)
        {
            Debug.LogError("右履带未设置!!!");
        }
    }

    private void InitWheels(GameObject tankObj)
    {
        wheelsL = new List<AIWheelModelCtl>();
        wheelsR = new List<AIWheelModelCtl>();
        // Wheels are the direct children of ModelRoot's "Wheels_L" and "Wheels_R"; a missing root
        // is skipped.
        var wheelRoots = new[] { hierarchyKeeper.ModelRoot.Find("Wheels_L"), hierarchyKeeper.ModelRoot.Find("Wheels_R") };
        var wheelSides = new[] { WheelSide.Left, WheelSide.Right };
        for (int rootIndex = 0; rootIndex < wheelRoots.Length; rootIndex++)
        {
            var wheelRoot = wheelRoots[rootIndex];
            if (wheelRoot == null)
            {
                continue;
            }
            for (int k = wheelRoot.childCount, i = 0; i < k; i++)
            {
                var wheelTran = wheelRoot.GetChild(i);
                // A wheel that already has the component keeps its own wheelSide and is filed by
                // that value rather than by its parent root; only newly added components take
                // their side from the root.
                var wheel = wheelTran.gameObject.GetComponent<AIWheelModelCtl>();
                if (wheel == null)
                {
                    wheel = wheelTran.gameObject.AddComponent<AIWheelModelCtl>();
                    wheel.wheelSide = wheelSides[rootIndex];
                }
                if (wheel.wheelSide == WheelSide.Left)
                {
                    wheelsL.Add(wheel);
                }
                else
                {
                    wheelsR.Add(wheel);
                }
            }
        }

        if (effectRoot != null)
        {
            // Builds one clods effect per EMark_TrackClods marker under effectRoot; the list is
            // cleared first so it holds only these.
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
            // Each EMark_Exhaust marker gets its own TankExhaust instance, placed at the marker's
            // origin.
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

    public void UpdateExhaust(bool engineRunning, float gasInput, float speed)
    {
        // While hidden, exhaust updates are dropped entirely.
        if (isHide) return;
        for (int i = 0; i < exhaustList.Count; i++)
        {
            exhaustList[i].UpdateExhaust(engineRunning, gasInput, speed);
        }
    }

    #endregion

    #region 履带和轮子转动动画

    /// <summary>
    /// Distance summed per side since the last wheel write; reset after each write frame.
    /// </summary>
    private float cacheWheelMoveDeltaDis_L = 0f;
    private float cacheWheelMoveDeltaDis_R = 0f;
    /// <summary>
    /// The same kind of accumulator for track texture offsets; the field without a suffix serves
    /// the left side.
    /// </summary>
    private float cacheTrackTextureMoveDeltaDis = 0f;
    private float cacheTrackTextureMoveDeltaDis_R = 0f;

    public void UpdateTrackRoll(WheelSide wheelSide, float wheelMoveDelta)
    {
        // Hidden tanks neither scroll nor accumulate, so distance travelled while hidden is not
        // replayed when the tank is shown again.
        if (isHide) return;
        if (wheelSide == WheelSide.Left)
        {
            UpdateTrackTexture(trackRendererMaterialLeft, wheelMoveDelta, ref lastTrackTextureOffsetLeft);
            UpdateWheelRotation(WheelSide.Left, wheelMoveDelta);
        }
        else if (wheelSide == WheelSide.Right)
        {
            UpdateTrackTexture(trackRendererMaterialRight, wheelMoveDelta, ref lastTrackTextureOffsetRight);
            UpdateWheelRotation(WheelSide.Right, wheelMoveDelta);
        }
    }

    public void UpdateTackParticle(WheelSide wheelSide, float wheelMoveDelta, float tankMoveVelocity)
    {
        if (isHide) return;
        for (int i = 0; i < trackClodsEffectList.Count; i++)
        {
            trackClodsEffectList[i].MakeTrackClodsEffect(wheelSide, wheelMoveDelta, tankMoveVelocity);
        }
    }

    //移动履带表面纹理--模拟滚动
    private void UpdateTrackTexture(Material trackRendererMaterial, float moveDeltaDis, ref Vector2 lastTrackTextureOffset)
    {
        if (trackRendererMaterial == null) { return; }
        // Movement is summed every call so no distance is lost on frames that skip the material
        // write. Each side keeps its own accumulator.
        bool isLeft = trackRendererMaterial == trackRendererMaterialLeft;
        // The side is found by comparing the material reference with the left material; any other
        // material uses the right accumulator.
        float cacheDis = (isLeft ? cacheTrackTextureMoveDeltaDis : cacheTrackTextureMoveDeltaDis_R) + moveDeltaDis;
        if (isLeft) cacheTrackTextureMoveDeltaDis = cacheDis; else cacheTrackTextureMoveDeltaDis_R = cacheDis;
        // On odd frames only the accumulation above happens.
        if(Time.frameCount % RollTrackTextureIntervalFrame != 0)
        {
            return;
        }
        if (trackScrollMeshAxis == TrackScrollMeshAxis.X)
        {
            // Example: 1.5 and 1.0 accumulated over two frames give 2.5 × 1 / 50 = 0.05, so an
            // offset of 0.98 becomes Repeat(1.03, 1) = 0.03.
            lastTrackTextureOffset.x = Mathf.Repeat(lastTrackTextureOffset.x + cacheDis * trackScrollSpeedMultiplier / 50f, 1f);
        }
        else if (trackScrollMeshAxis == TrackScrollMeshAxis.Y)
        {
            lastTrackTextureOffset.y = Mathf.Repeat(lastTrackTextureOffset.y + cacheDis * trackScrollSpeedMultiplier / 50f, 1f);
        }
        // The main and bump textures get the same offset so the normal map stays aligned with the
        // colour texture.
        trackRendererMaterial.SetTextureOffset(_mainTexId, lastTrackTextureOffset);
        trackRendererMaterial.SetTextureOffset(_bumpMapId, lastTrackTextureOffset);
        // Cleared only after a write, so the next interval starts from zero.
        if (isLeft) cacheTrackTextureMoveDeltaDis = 0f; else cacheTrackTextureMoveDeltaDis_R = 0f;
    }

    private void UpdateWheelRotation(WheelSide wheelSide, float moveDeltaDis)
    {
        if(wheelSide == WheelSide.Left)
        {
            cacheWheelMoveDeltaDis_L += moveDeltaDis;
        } else
        {
            cacheWheelMoveDeltaDis_R += moveDeltaDis;
        }
        // Between write frames the distance only accumulates.
        if(Time.frameCount % RollWheelIntervalFrame != 0)
        {
            return;
        }
        List<AIWheelModelCtl> wheels = null;
        switch (wheelSide)
        {
            case WheelSide.Left:
                wheels = wheelsL;
                break;

            case WheelSide.Right:
                wheels = wheelsR;
                break;
        }
        if (wheels != null)
        {
            for (int i = 0; i < wheels.Count; i++)
            {
                // On a write frame only wheels whose index parity matches the frame's parity are
                // rotated: on frame 6 that is indices 0, 2 and 4, on frame 9 indices 1, 3 and 5.
                // Each one receives the whole cached distance.
                if(Time.frameCount % 2 == i % 2)
                {
                    wheels[i].UpdateWheelRotation(wheelSide == WheelSide.Left ? cacheWheelMoveDeltaDis_L : cacheWheelMoveDeltaDis_R);
                }
            }
        }

        // The side's cache is reset after every write frame.
        if (wheelSide == WheelSide.Left)
        {
            cacheWheelMoveDeltaDis_L = 0f;
        }
        else
        {
            cacheWheelMoveDeltaDis_R = 0f;
        }
    }

    #endregion

    public void ShockEffectByHit()
    {
        if (isHide) return;
        var root = hierarchyKeeper.ModelRoot;
        if (root != null)
        {
            // DOTween shake of ModelRoot's rotation for 1 second, with strength 1.5 on the X axis
            // only.
            root.DOShakeRotation(1f, new Vector3(1.5f, 0f, 0f));
        }
    }

    public void Hide(bool isHide)
    {
        // Sets the flag that gates the per-frame updates, then toggles the renderers collected at
        // construction and the effect root.
        this.isHide = isHide;
        for (int i = 0; i < allRenderer.Length; i++)
        {
            allRenderer[i].enabled = !isHide;
        }
        if (effectRoot != null)
        {
            effectRoot.gameObject.SetActive(!isHide);
        }
    }

    public void StopEffect()
    {
        // Deactivates the effect root but leaves isHide unchanged, so update calls still reach the
        // exhaust and clod objects.
        if (effectRoot != null)
        {
            effectRoot.gameObject.SetActive(false);
        }
    }

    public void MakFireDustEffect()
    {

    }
}
