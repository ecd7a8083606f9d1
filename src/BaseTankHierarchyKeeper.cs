/*
 * Keeps references to a tank model's parts and switches which turret, barrel, armor and camouflage
 * coat are shown. Awake sorts the child renderers into coat and other lists and reads the
 * animation settings. SetTurretAndBarrelIndexAndArmor then stores the 1-based choices as 0-based
 * indices, toggles GameObjects and calls SetCoat. After the first call, each part that changes
 * gets a contrast pulse on its material through DOTween. DoInvincibleAnimation runs a separate
 * contrast tween over all renderers, guarded by a flag that OnDisable clears.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public abstract class BaseTankHierarchyKeeper : MonoBehaviour
{
    public Transform Root;
    public Transform ModelRoot;

    [InspectorReadOnly] public string TankName;

    public List<Transform> Armors = new List<Transform>();

    [InspectorReadOnly] public int ArmorIndex;
    [InspectorReadOnly] public int TurretIndex;
    [InspectorReadOnly] public int BarrelIndex;
    [InspectorReadOnly] public int CoatId;

    /// <summary>
    /// Shader property ids cached in Awake; the contrast id is the float every tween here animates.
    /// </summary>
    private int _detailPropertyToID;
    private int _contrastPropertyId;

    /// <summary>
    /// Stays false until the first SetTurretAndBarrelIndexAndArmor call finishes, so the initial
    /// setup plays no change tweens or sound.
    /// </summary>
    private bool _loaded;
    /// <summary>
    /// Carries the coat-change result from SetTurretAndBarrelIndexAndArmor into SetCoat.
    /// </summary>
    private bool _coatChanged;

    public TurretComponent[] Turrets = new TurretComponent[1];

    private float _componentChangeTo;
    private AnimationCurve _componentChangeCurve;
    private float _componentChangeDuration;

    private float _reviveTo;
    private AnimationCurve _reviveCurve;
    private bool _isInvincibleAnimation;


    [InspectorReadOnly] public float BottomOffsetY;
    [InspectorReadOnly] public float TopOffsetY;
    [InspectorReadOnly] public float OffsetX;
    [InspectorReadOnly] public float FrontOffsetZ;
    [InspectorReadOnly] public float BackOffsetZ;

    public readonly List<Renderer> CoatRenderers = new List<Renderer>(12);
    public readonly List<Renderer> OtherRenderers = new List<Renderer>(25);
    private readonly List<Renderer> _allRenderers = new List<Renderer>(36);


    /// <summary>
    /// These accessors read the currently selected turret and barrel through the stored 0-based
    /// indices.
    /// </summary>
    public Transform Turret
    {
        get { return Turrets[TurretIndex].Turret; }
    }

    public Transform Barrel
    {
        get { return Turrets[TurretIndex].Barrels[BarrelIndex].Barrel; }
    }


    public Transform BarrelOut
    {
        get { return Turrets[TurretIndex].Barrels[BarrelIndex].BarrelOut; }
    }

    public Transform BarrelIn
    {
        get { return Turrets[TurretIndex].Barrels[BarrelIndex].BarrelIn; }
    }


    /// <summary>
    /// Turret and barrel arguments are 1-based and clamped. Armor acts as a flag, where any value
    /// above zero shows every armor part. Coat 0 removes camouflage.
    /// </summary>
    public void SetTurretAndBarrelIndexAndArmor(int turretIndex, int barrelIndex, int armorIndex, int coatId)
    {
        // Example: turretIndex 3 with two turrets becomes 2 and clamps to 1; turretIndex 0 becomes
        // -1 and clamps to 0.
        turretIndex--;
        barrelIndex--;

        turretIndex = Mathf.Clamp(turretIndex, 0, Turrets.Length - 1);

        // The barrel range depends on the clamped turret, so this clamp must come after the turret
        // clamp.
        barrelIndex = Mathf.Clamp(barrelIndex, 0, Turrets[turretIndex].Barrels.Length - 1);

        // With no TankGarage singleton and the tutorial reporting IsWork, every choice is forced
        // to the default loadout.
        if (!MonoSingleton<TankGarage>.Exist() && TutorialMgr.Inst.IsWork)
        {
            turretIndex = 0;
            barrelIndex = 0;
            armorIndex = 0;
            coatId = 0;
        }

        // Change flags are computed before the fields are overwritten, and all of them are false
        // on the first call.
        var turretChanged = _loaded && TurretIndex != turretIndex;
        var barrelChanged = _loaded && BarrelIndex != barrelIndex;
        var armorChanged = _loaded && ArmorIndex != armorIndex;
        _coatChanged = _loaded && CoatId != coatId;

        TurretIndex = turretIndex;
        BarrelIndex = barrelIndex;
        CoatId = coatId;
        ArmorIndex = armorIndex;

        for (int index = 0; index < Turrets.Length; index++)
        {
            if (index != TurretIndex)
            {
                Turrets[index].Turret.gameObject.SetActive(false);
            }
            else
            {
                Turrets[index].Turret.gameObject.SetActive(true);
                if (turretChanged)
                {
                    DoMaterialTween(Turrets[index].Turret, "Turret");
                }

                for (int i = 0; i < Turrets[index].Barrels.Length; i++)
                {
                    Turrets[index].Barrels[i].Barrel.gameObject.SetActive(i == BarrelIndex);

                    // Every barrel of the active turret, hidden ones included, has its inner and
                    // outer pieces reset to identity rotation.
                    if (Turrets[index].Barrels[i].BarrelIn != null)
                    {
                        Turrets[index].Barrels[i].BarrelIn.localRotation = Quaternion.identity;
                    }

                    if (Turrets[index].Barrels[i].BarrelOut != null)
                    {
                        Turrets[index].Barrels[i].BarrelOut.localRotation = Quaternion.identity;
                    }

                    if (barrelChanged && i == BarrelIndex)
                    {
                        DoMaterialTween(Turrets[index].Barrels[i].Barrel, "Barrel");
                    }
                }
            }
        }

        if (Armors != null)
        {
            foreach (var armor in Armors)
            {
                // All entries of Armors share one active state, so only whether armorIndex is
                // above zero matters here.
                armor.gameObject.SetActive(armorIndex > 0);
                if (armorChanged && armorIndex > 0)
                {
                    DoMaterialTween(armor, "Armor");
                }
            }
        }

        SetCoat(coatId);

        if (!_loaded)
        {
            _loaded = true;
        }
    }

    protected virtual void Awake()
    {
        _detailPropertyToID = Shader.PropertyToID("_DetailAlbedoMap");
        _contrastPropertyId = Shader.PropertyToID("_Contrast");

        var renderers = GetComponentsInChildren<Renderer>(true);
        foreach (var r in renderers)
        {
            // Renderers whose GameObject name contains wheel or track, or whose material name
            // contains _ld, never take camouflage; all others are coat renderers. Reading
            // r.material gives each renderer its own material instance, so keywords and tweens
            // affect that renderer alone.
            var go = r.gameObject.name.ToLower();
            var m = r.material.name.ToLower();
            if (go.Contains("wheel") || go.Contains("track") || m.Contains("_ld"))
            {
                OtherRenderers.Add(r);
            }
            else
            {
                CoatRenderers.Add(r);
            }
        }

        // Holds the same renderers, other ones first, for DoInvincibleAnimation.
        _allRenderers.AddRange(OtherRenderers);
        _allRenderers.AddRange(CoatRenderers);

        UpdateInvincibleAnimationParam();
        UpdateComponentChangeAnimationParam();
    }

    private void UpdateInvincibleAnimationParam()
    {
        _reviveTo = CfgDataCollection.GetAnimationCfgData().InvincibleTo;
        _reviveCurve = CfgDataCollection.GetAnimationCfgData().InvincibleCurve;
    }

    private void UpdateComponentChangeAnimationParam()
    {
        _componentChangeTo = CfgDataCollection.GetAnimationCfgData().ComponentChangeTo;
        _componentChangeDuration = CfgDataCollection.GetAnimationCfgData().ComponentChangeDuration;
        _componentChangeCurve = CfgDataCollection.GetAnimationCfgData().ComponentChangeCurve;
    }

    [InspectorButton(InspectorDiplayMode.PlayingOnly, "设置迷彩")]
    private void SetCoat(int id)
    {
        if (id > 0)
        {
            // Coat ids are padded to two digits: 3 becomes "03", while 12 stays "12".
            var cid = id.ToString().PadLeft(2, '0');
            var c = Loader.CoatLoader(cid);
            // If no texture comes back, the coat renderers keep whatever keyword and texture they
            // already had.
            if (c != null)
            {
                foreach (var r in CoatRenderers)
                {
                    r.material.EnableKeyword("_CAMOUFLAGE");
                    r.material.SetTexture(_detailPropertyToID, c);
                    if (_coatChanged)
                    {
                        // Completing a running tween first sets contrast to that tween's end value
                        // before the new pulse starts from it.
                        if (DOTween.IsTweening(r.material))
                        {
                            DOTween.Kill(r.material, true);
                        }
                        // Yoyo with two loops drives contrast to _componentChangeTo over the
                        // duration and then back, so one pulse lasts twice
                        // _componentChangeDuration.
                        r.material.
                            DOFloat(_componentChangeTo, _contrastPropertyId, _componentChangeDuration).
                            SetLoops(2, LoopType.Yoyo).
                            SetEase(_componentChangeCurve).
                            SetAutoKill(true);
                    }
                }

                if (_coatChanged)
                {
                    AudioHelper.PlayClip("SwitchPattern", transform.position);
                }
            }
        }
        else
        {
            foreach (var r in CoatRenderers)
            {
                r.material.DisableKeyword("_CAMOUFLAGE");
            }
        }


        // Non-coat renderers lose the camouflage keyword on every call, whatever the id.
        foreach (var r in OtherRenderers)
        {
            r.material.DisableKeyword("_CAMOUFLAGE");
        }
    }

    private void DoMaterialTween(Transform trans, string tag)
    {
        Renderer r = null;

        // A turret's mesh sits on a child named after it without Group, so TurretGroup looks up a
        // child called Turret. Other parts carry the MeshRenderer themselves.
        if (tag == "Turret")
        {
            var name = trans.name.Replace("Group", string.Empty);
            var t = trans.Find(name);
            if (t != null)
            {
                r = t.GetComponent<MeshRenderer>();
            }
        }
        else
        {
            r = trans.GetComponent<MeshRenderer>();
        }


        // Parts with no MeshRenderer or no contrast property get no tween.
        if (r != null && r.material.HasProperty(_contrastPropertyId))
        {
            if (DOTween.IsTweening(r.material))
            {
                DOTween.Kill(r.material, true);
            }
            r.material.
                DOFloat(_componentChangeTo, _contrastPropertyId, _componentChangeDuration).
                SetLoops(2, LoopType.Yoyo).
                SetEase(_componentChangeCurve).
                SetAutoKill(true);
        }
    }

    public void ResetTurretRotation()
    {
        if (Turret != null)
        {
            Turret.localRotation = Quaternion.identity;
        }

        if (Barrel != null)
        {
            Barrel.localRotation = Quaternion.identity;
        }
    }

    /// <summary>
    /// A call made while an animation is running returns at once without effect.
    /// </summary>
    public IEnumerator DoInvincibleAnimation(float duration)
    {
        if (!_isInvincibleAnimation)
        {
            _isInvincibleAnimation = true;

            foreach (var r in _allRenderers)
            {
                // From() makes each material start at _reviveTo and ease back to its current
                // contrast over the duration.
                r.material.
                    DOFloat(_reviveTo, _contrastPropertyId, duration).
                    SetEase(_reviveCurve).
                    From().
                    SetAutoKill(true);
            }

            // Waits out the duration frame by frame, plus one end of frame, before another run is
            // allowed.
            while ((duration -= Time.deltaTime) > 0)
            {
                yield return null;
            }

            yield return Yielders.EndOfFrame;

            _isInvincibleAnimation = false;
        }
    }

    /// <summary>
    /// Clears the guard so that, if deactivation stops the coroutine before it resets the flag,
    /// later calls are not skipped.
    /// </summary>
    private void OnDisable()
    {
        _isInvincibleAnimation = false;
    }
}
