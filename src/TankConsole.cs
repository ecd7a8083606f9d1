/*
 * Central hub for the player tank: Construct collects five subsystem components from the same
 * GameObject, and BootSystems fills them with tank attributes from configuration before booting
 * each one. Per-frame Unity callbacks forward to those subsystems only while two gates pass.
 * CanUIOrOtherUpdate covers view work, and the stricter CanControlTank covers driving, aiming and
 * firing. Messenger events registered in OnEnable route firing, view switches, prop use, HP
 * changes and weapon switches to the right subsystem. A once-per-second DynamicAttrCheck adds
 * speed bonuses based on enemy distances. SystemsBooted stays false until BootSystems has
 * finished, so every gated path waits for boot.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using PelraRix;

/// <summary>
/// 坦克主控制台（就是一个壳），所有的事情从这里开始
/// </summary>
public class TankConsole : MonoSingleton<TankConsole>
{
    #region [Reference]

    /// <summary>
    /// 视角控制
    /// </summary>
    public TankViewSystem ViewSystem;
    /// <summary>
    /// 开炮计算
    /// </summary>
    public TankFireCalibrateSystem FireCalibrateSystem;
    /// <summary>
    /// 开炮控制
    /// </summary>
    public TankFireControlSystem FireControlSystem;
    /// <summary>
    /// 炮管瞄准
    /// </summary>
    public TankTargetingSystem TargetingSystem;
    /// <summary>
    /// 陆战中的在复杂地形中的控制计算
    /// </summary>
    public TankControlSystem ControlSystem;
    /// <summary>
    /// 坦克部件引用
    /// </summary>
    public PlayerTankHierarchyKeeper HierarchyKeeper;
    #endregion

    #region [Debug]
    /// <summary>
    /// Read only by NoInput. When this and SteerInput are both approximately zero, LateUpdate
    /// treats the frame as idle.
    /// </summary>
    [InspectorReadOnly]
    public float GasInput;
    [InspectorReadOnly]
    public float SteerInput;
    /// <summary>
    /// Set true as the last step of BootSystems and false in ShutdownSystems. CanUIOrOtherUpdate
    /// requires it, so no subsystem gets per-frame calls before boot. DynamicAttrCheck also
    /// requires it.
    /// </summary>
    [InspectorReadOnly]
    public bool SystemsBooted;
    #endregion

    #region [Etc Info]

    /// <summary>
    /// realtimeSinceStartup stamp of the last frame that had input or camera movement. LateUpdate
    /// clears _isMoving only once more than one second has passed since this stamp.
    /// </summary>
    float _lastMovingTime;

    /// <summary>
    /// 坦克id
    /// </summary>
    public byte TankId;
    /// <summary>
    /// 坦克类型
    /// </summary>
    public TankType TankType;

    private float _distanceFromStandToTerrain;
    #endregion

    /// <summary>
    /// 当前坦克的属性
    /// </summary>
    TankAttr _finalTankAttr;


    /// <summary>
    /// Null until BootSystems calls InitEffectCtrl, and each boot replaces it; StopEffect checks
    /// for null.
    /// </summary>
    ITankEffectCtrl _effectCtrl;


    /// <summary>
    /// Looks up the five subsystems on this same GameObject, so they must be attached next to this
    /// component. HierarchyKeeper is not looked up here and has to be assigned on the component,
    /// because most accessors below read through it.
    /// </summary>
    protected override void Construct()
    {
        ViewSystem = GetComponent<TankViewSystem>();
        FireCalibrateSystem = GetComponent<TankFireCalibrateSystem>();
        FireControlSystem = GetComponent<TankFireControlSystem>();
        TargetingSystem = GetComponent<TankTargetingSystem>();
        ControlSystem = GetComponent<TankControlSystem>();
    }

    /// <summary>
    /// Detaches the audio listener bound to the tank camera in BootSystems. It does so only when an
    /// AudioManager instance exists.
    /// </summary>
    protected override void Release()
    {
        if (MonoSingleton<AudioManager>.Exist())
        {
            MonoSingleton<AudioManager>.Inst.BindListener(null);
        }
    }

    /// <summary>
    /// Each listener added here has a matching removal in OnDisable with the same event name and
    /// type argument. A mismatch would leave this component subscribed after it is disabled.
    /// </summary>
    private void OnEnable()
    {
        Messenger.AddListener("Fire", Fire);
        Messenger.AddListener("FreeView", FreeView);
        Messenger.AddListener("SwitchSniperMode", SwitchMode);
        Messenger<int>.AddListener("PlayerUseProp ", OnPlayerUseProp);
        Messenger<TankCoreData>.AddListener("HpModified", OnHpModified);
        Messenger<ObjectEntity>.AddListener("ObjectEntityInited", OnObjectEntityInited);
        Messenger<ObjectEntity>.AddListener("ObjectEntityDestroy", OnObjectEntityDestroy);
        Messenger.AddListener("AutoSwitchWeapon", OnAutoSwitchWeapon);

        // Starts DynamicAttrCheck one second after enabling and repeats it every second. The
        // method is found by its string name, so renaming it breaks the call without a compile
        // error.
        InvokeRepeating("DynamicAttrCheck", 1, 1);

    }

    private void OnDisable()
    {
        Messenger.RemoveListener("FreeView", FreeView);
        Messenger.RemoveListener("Fire", Fire);
        Messenger.RemoveListener("SwitchSniperMode", SwitchMode);
        Messenger<int>.RemoveListener("PlayerUseProp ", OnPlayerUseProp);
        Messenger<TankCoreData>.RemoveListener("HpModified", OnHpModified);
        Messenger<ObjectEntity>.RemoveListener("ObjectEntityInited", OnObjectEntityInited);
        Messenger<ObjectEntity>.RemoveListener("ObjectEntityDestroy", OnObjectEntityDestroy);
        Messenger.RemoveListener("AutoSwitchWeapon", OnAutoSwitchWeapon);

        // Stops the repeating attribute check so a disabled console no longer rewrites the control
        // and targeting ratios.
        CancelInvoke("DynamicAttrCheck");
    }

    #region [Get Detail]
    /// <summary>
    /// These accessors only forward to HierarchyKeeper or a subsystem, and work only once those
    /// references are set.
    /// </summary>
    public Camera TankCamera { get { return ViewSystem.Cam; } }
    public Transform TankTrans { get { return HierarchyKeeper.Root; } }
    public Rigidbody TankRigidbody { get { return HierarchyKeeper.Rigidbody; } }
    public Transform TankCOM { get { return HierarchyKeeper.COM; } }

    public Transform TankBarrelTrans { get { return HierarchyKeeper.Barrel; } }
    public Transform TankBarrelOutTrans { get { return HierarchyKeeper.BarrelOut; } }
    public Transform TankBarrelInTrans { get { return HierarchyKeeper.BarrelIn; } }

    public Transform TankTurrelTrans { get { return HierarchyKeeper.Turret; } }
    /// <summary>
    /// The virtual turret and barrel belong to TargetingSystem, unlike the real Turret and Barrel
    /// taken from HierarchyKeeper.
    /// </summary>
    public Transform VirtualTurret { get { return TargetingSystem.VirtualTurret.transform; } }
    public Transform VirtualBarrel { get { return TargetingSystem.VirtualBarrel.transform; } }


    public Transform TankPivotTrans { get { return HierarchyKeeper.Pivot; } }
    public Collider[] TankColliders { get { return HierarchyKeeper.TankCollider; } }

    /// <summary>
    /// Reached through HierarchyKeeper.Booter, so both must be set.
    /// </summary>
    public ObjectEntity Entity { get { return HierarchyKeeper.Booter.Entity; } }

    public bool InSniperMode { get { return ViewSystem.InSniperMode; } }
    public bool InSuperSniperMode { get { return ViewSystem.InSuperSniperMode; } }
    public float CurrentTPM { get { return FireCalibrateSystem.CurrentTPM; } }
    /// <summary>
    /// This aiming point comes from FireControlSystem. AimingPointForView below comes from
    /// TargetingSystem, so callers have to choose the source that matches their use.
    /// </summary>
    public Vector3 AimingPoint { get { return FireControlSystem.AimingPoint; } }
    public float AimingDistance { get { return FireControlSystem.AimingDistance; } }

    public bool Reversing { get { return ControlSystem.Reversing; } }
    public float Velocity { get { return ControlSystem.Velocity; } }
    public float AngleVelocity { get { return ControlSystem.AngleVelocity; } }
    public float TurretAngleVelocity { get { return TargetingSystem.CurrentTurretRotateSpeed; } }

    public Vector3 AimingPointForView { get { return TargetingSystem.AimingPoint; } }
    public float AimingDistanceForView { get { return TargetingSystem.AimingDistance; } }
    /// <summary>
    /// Mathf.Approximately treats tiny float noise on either axis as zero, so small stick drift
    /// does not keep the tank marked as moving.
    /// </summary>
    public bool NoInput { get { return Mathf.Approximately(GasInput, 0) && Mathf.Approximately(SteerInput, 0); } }
    /// <summary>
    /// Time.time (game time) of the latest BootSystems or Revive call.
    /// </summary>
    public float LastBuildTime { get; private set; }
    #endregion

    #region [New Pipe]
    /// <summary>
    /// Broadcasts OutlineObj with a null object and white colour. DONT_REQUIRE_LISTENER lets the
    /// broadcast go out with nobody subscribed.
    /// </summary>
    public void Broken()
    {
        Messenger<GameObject, Color>.Broadcast("OutlineObj", null, Color.white, MessengerMode.DONT_REQUIRE_LISTENER);
    }
    public void Revive()
    {
        LastBuildTime = Time.time;
    }

    /// <summary>
    /// Order matters. InitEtcCfg sets TankId and pushes parameters into the subsystems before any
    /// Boot call reads them, and InitEffectCtrl needs that TankId. The subsystems boot in the order
    /// Control, View, Targeting, Calibrate, FireControl. The flag is set last so the gates open
    /// only after everything has booted. The audio listener is then bound through AudioManager.Inst
    /// directly, so an AudioManager is expected here.
    /// </summary>
    public void BootSystems(byte tankId) // 因为UI上创建的坦克不需要其他系统初始化
    {
        InitEtcCfg(tankId);


        InitEffectCtrl();
        ControlSystem.Boot();
        ViewSystem.Boot();
        TargetingSystem.Boot();
        FireCalibrateSystem.Boot();
        FireControlSystem.Boot();

        SystemsBooted = true;

        LastBuildTime = Time.time;

        MonoSingleton<AudioManager>.Inst.BindListener(TankCamera.transform);
    }

    /// <summary>
    /// Shuts down in the same order as boot. It leaves the audio listener and the effect controller
    /// as they are; only SystemsBooted closes the per-frame gates.
    /// </summary>
    public void ShutdownSystems()
    {
        ControlSystem.Shutdown();
        ViewSystem.Shutdown();
        TargetingSystem.Shutdown();
        FireCalibrateSystem.Shutdown();
        FireControlSystem.Shutdown();

        SystemsBooted = false;
    }

    /// <summary>
    /// Adds two conditions on top of CanUIOrOtherUpdate: the tank root must be active in the
    /// hierarchy, and in online mode the battle time must be left. For example, online with
    /// LeftTime at 0, the view keeps updating but driving, aiming and firing stop.
    /// </summary>
    public bool CanControlTank()
    {
        if (BattleSetting.IsOnlineMode)
        {
            return CanUIOrOtherUpdate() && TankTrans.gameObject.activeInHierarchy &&
                MonoSingleton<BattlefieldMgr>.Inst.LeftTime > 0;
        }
        else
        {
            return CanUIOrOtherUpdate() && TankTrans.gameObject.activeInHierarchy;
        }
    }

    /// <summary>
    /// Both modes require the loading scene to be unloaded, the systems to be booted and a battle
    /// to be running. Online mode also requires being in a room.
    /// </summary>
    public bool CanUIOrOtherUpdate()
    {
        if (BattleSetting.IsOnlineMode)
        {
            return MonoSingleton<GameRoomMgr>.Inst.LoadingSceneUnloaded && SystemsBooted &&
                   MonoSingleton<GameRoomMgr>.Inst.InRoom && MonoSingleton<GameRoomMgr>.Inst.IsInBattle;
        }
        else
        {

            return MonoSingleton<GameRoomMgr>.Inst.LoadingSceneUnloaded && SystemsBooted && MonoSingleton<GameRoomMgr>.Inst.IsInBattle;
        }

    }

    /// <summary>
    /// Fire, FreeView and SwitchMode are Messenger handlers as well as public methods. Each checks
    /// CanControlTank, so events that arrive before boot or after time runs out do nothing.
    /// </summary>
    public void Fire()
    {
        if (CanControlTank())
        {
            FireControlSystem.Fire();
        }
    }

    public void FreeView()
    {
        if (CanControlTank())
        {
            TargetingSystem.FreeView();
        }
    }

    /// <summary>
    /// Not gated. It passes the current sniper mode so FireCalibrateSystem can weigh the shot by
    /// view mode.
    /// </summary>
    public void UpdateTPMAfterFire(float distance)
    {
        FireCalibrateSystem.UpdateTPMAfterFire(distance, InSniperMode);
    }

    public void SwitchMode()
    {
        if (CanControlTank())
        {
            ViewSystem.SwitchMode();
        }
    }
    #endregion


    /// <summary>
    /// Physics-step driving runs only while control is allowed.
    /// </summary>
    private void FixedUpdate()
    {
        if (CanControlTank())
        {
            ControlSystem.OnFixedUpdate();
        }
    }

    /// <summary>
    /// View updates need only the lighter gate, while aiming accuracy, firing and driving need full
    /// control.
    /// </summary>
    private void Update()
    {
        if (CanUIOrOtherUpdate())
        {
            ViewSystem.OnUpdate();
        }

        if (CanControlTank())
        {
            FireCalibrateSystem.OnUpdate();
            FireControlSystem.OnUpdate();
            ControlSystem.OnUpdate();
        }
        else
        {
            // Called every frame that control is denied, including before BootSystems. The tank is
            // halted actively rather than left coasting.
            ControlSystem.StopTank();
        }
    }


    /// <summary>
    /// Runs after Update so the camera and turret follow this frame's movement. It also keeps
    /// _isMoving up to date.
    /// </summary>
    private void LateUpdate()
    {
        float dt = Time.deltaTime;
        if (CanUIOrOtherUpdate())
        {
            ViewSystem.OnLateUpdate(dt);
        }

        if (CanControlTank())
        {
            TargetingSystem.OnLateUpdate(dt);
        }

        // Any input or camera motion marks the tank as moving. realtimeSinceStartup is used, so
        // the idle timer ignores Time.timeScale.
        if (!NoInput || ViewSystem.CameraMoving)
        {
            _isMoving = true;
            _lastMovingTime = Time.realtimeSinceStartup;
        }
        // Example: last input at 10.0 s; at 10.5 s the tank still counts as moving; at 11.01 s
        // with no input and a still camera, _isMoving becomes false. IsMoving therefore lags real
        // idleness by about a second.
        if (Time.realtimeSinceStartup - _lastMovingTime > 1f)
        {
            if (NoInput && !ViewSystem.CameraMoving)
            {
                _isMoving = false;
            }
        }
    }

    #region [Init Info]
    /// <summary>
    /// 当前坦克的属性信息（最终属性）
    /// </summary>
    public TankAttr FinalTankAttr { get { return _finalTankAttr; } }

    /// <summary>
    /// Reads four config sources keyed by tankId, plus the final attributes computed by
    /// TankAttrMgr. TankType must be set before RefreshBulletVelocity runs, because the weapon
    /// lookup uses it.
    /// </summary>
    private void InitEtcCfg(byte tankId)
    {
        // 基础信息
        TankId = tankId;
        TankEtcInfo etcInfo = CfgDataCollection.GetTankEtcInfoCfgData().GetTankEtcInfo(tankId);
        this._finalTankAttr = TankAttrMgr.Inst.CalcTankFinalAttr(tankId);
        TankPhysicalParam
           physicalInfo = CfgDataCollection.GetTankPhysicalParamCfgData().GetTankPhysicalParam(tankId);
        TankFixedAttr fixedAttr = CfgDataCollection.GetTankFixedAttrCfgData().GetTankFixedAttr(tankId);

        this.TankType = etcInfo.TankType;

        /// 驾驶系统的基础属性准备
        ControlSystem.Mass = this._finalTankAttr.Mass;
        ControlSystem.EngineTorque = this._finalTankAttr.EngineTorque;
        ControlSystem.WheelMass = physicalInfo.WheelMass;
        ControlSystem.BrakeTorque = fixedAttr.BrakeTorque;
        ControlSystem.MaxDampingRate = fixedAttr.MaxDampingRate;
        ControlSystem.TrackOffset = fixedAttr.TrackOffset;
        ControlSystem.WheelSpring = fixedAttr.Spring;
        ControlSystem.WheelDamper = fixedAttr.Damper;
        ControlSystem.RecoilForce = fixedAttr.EngineRecoilForce;
        ControlSystem.SteerDelay = fixedAttr.SteerDelay;
        ControlSystem.StreeAcceleration = fixedAttr.SteerAcceleration;
        // Config gives degrees and the control system takes radians; for example, 90 becomes about
        // 1.571.
        ControlSystem.MaxAngleVelocity = this._finalTankAttr.MaxAngularVelocity * Mathf.Deg2Rad;
        ControlSystem.EngineTorqueCurve = physicalInfo.EngineTorqueCurve;
        ControlSystem.ReverseEngineTorqueCurve = physicalInfo.ReverseEngineTorqueCurve;
        ControlSystem.SlopeCounterforceScale = physicalInfo.SlopeCounterforceScale;
        ControlSystem.MaxSpeed = _finalTankAttr.MaxSpeed;
        ControlSystem.MaxReverseSpeed = _finalTankAttr.MaxReverseSpeed;

        /// 瞄准系统基础属性准备
        TargetingSystem.BarrelRotateSpeed = _finalTankAttr.BarrelRotateSpeed;
        TargetingSystem.TurretRotateSpeed = _finalTankAttr.TurretRotateSpeed;
        // Barrel tilt limits come from the final (modified) attributes, while turret look limits
        // come from the fixed physical parameters.
        this.TargetingSystem.BarrelTiltThreshold = new Threshold { Max = _finalTankAttr.BarrelTiltMax, Min = _finalTankAttr.BarrelTiltMin };
        TargetingSystem.TurretLookThreshold
            = new Threshold { Max = physicalInfo.TurretLookMax, Min = physicalInfo.TurretLookMin };

        /// 开炮系统基础属性准备

        RefreshBulletVelocity();
        FireControlSystem.RecoilForce = fixedAttr.RecoilForce;      
        // Every TPM value is stored as the reciprocal of its config value; for example, a config
        // of 4 becomes 0.25. The modulus values are copied unchanged. OnPlayerUseProp recomputes
        // BaseTPM and MaxTPM with the same reciprocal form, so both places must stay consistent.
        FireCalibrateSystem.BaseTPM = 1.0f / _finalTankAttr.BaseTPM;
        FireCalibrateSystem.MaxTPM = 1.0f / _finalTankAttr.MaxTPM;
        FireCalibrateSystem.MinTPM = 1.0f / _finalTankAttr.MinTPM;
        FireCalibrateSystem.InitTPM = 1.0f / _finalTankAttr.InitTPM;
        FireCalibrateSystem.TargetingDuration = 1.0f / _finalTankAttr.TargetingDuration;
        FireCalibrateSystem.RotateModulus = _finalTankAttr.RotateModulus;
        FireCalibrateSystem.MaxTPMAfterRotate = 1.0f / _finalTankAttr.MaxTPMAfterRotate;
        FireCalibrateSystem.MoveModulus = _finalTankAttr.MoveModulus;
        FireCalibrateSystem.MaxTPMAfterMove = 1.0f / _finalTankAttr.MaxTPMAfterMove;
        FireCalibrateSystem.TurretRotateModulus = _finalTankAttr.TurretRotateModulus;
        FireCalibrateSystem.MaxTPMAfterTurretRotate = 1.0f / _finalTankAttr.MaxTPMAfterTurretRotate;
        FireCalibrateSystem.MaxTPMAfterFire = 1.0f / _finalTankAttr.MaxTPMAfterFire;
        FireCalibrateSystem.FireModulusInSniperMode = _finalTankAttr.FireModulusInSniperMode;
        FireCalibrateSystem.FirePrecisionP1 = _finalTankAttr.FirePrecisionP1;
        FireCalibrateSystem.FirePrecisionP2 = _finalTankAttr.FirePrecisionP2;

    }

    /// <summary>
    /// 初始化炮弹初速度(属性+武器配置)
    /// </summary>
    private void RefreshBulletVelocity()
    {
        // Starts from the attribute bullet velocity, then scales it when the active weapon's
        // config has a BulletVelocity effect. Runs at boot and whenever AutoSwitchWeapon fires.
        try
        {
            FireControlSystem.BulletVelocity = _finalTankAttr.BulletVelocity;

            int weaponId = ProfileMgr.WeaponProfile.GetActiveWeapon();
            WeaponDataItem wItem = CfgDataCollection.GetWeaponCfgData().GetWeaponDataItem(TankType, weaponId);
            if (wItem != null)
            {
                float addPer = 0;
                // 获取由武器带来的属性改变
                if (wItem.Effect.TryGetValue(TankAttrType.BulletVelocity, out addPer))
                {
                    // Example: a base of 800 and addPer of 0.1 give 800 × 1.1 = 880.
                    FireControlSystem.BulletVelocity = _finalTankAttr.BulletVelocity * (1 + addPer);
                }
            }

        }
        catch (Exception)
        {
            // Any exception from the profile or config lookup falls back to the unscaled attribute
            // velocity.
            FireControlSystem.BulletVelocity = _finalTankAttr.BulletVelocity;
        }

    }
    #endregion

    #region [ Dynamic Attr Check ]
    /// <summary>
    /// Runs every second from InvokeRepeating. It returns early while either manager is missing or
    /// the systems are not booted, leaving the ratios as they were.
    /// </summary>
    private void DynamicAttrCheck()
    {
        if (!MonoSingleton<GameRoomMgr>.Exist()) return;
        if (!MonoSingleton<BattlefieldUnitsMgr>.Exist()) return;
        if (!SystemsBooted) return;

        // Three nested radii, 20, 30 and 50 units, are compared as squared distances to avoid a
        // square root. Example: an enemy 25 units away has a squared distance of 625. That is not
        // below 400 but is below 900 and 2500, so nearEnemyCount and enemiesCount become 1 and
        // nearInvadeCount stays 0.
        int nearInvadeCount = 0;// 入侵者接近
        int nearEnemyCount = 0;// 敌方坦克接近
        int enemiesCount = 0;// 附近敌方坦克数量

        try
        {
            ObjectEntity myEn = MonoSingleton<BattlefieldUnitsMgr>.Inst.PlayerObjectEntity;
            if (myEn != null)
            {
                Vector3 tMyP = myEn.EntityTrans.position;

                List<ObjectEntity> allMembers = MonoSingleton<BattlefieldUnitsMgr>.Inst.AllAliveMembers;
                for (int i = 0; i < allMembers.Count; i++)
                {
                    ObjectEntity target = allMembers[i];
                    // The player's own entity is skipped, and teammates are filtered out by camp.
                    if (target == myEn) continue;
                    bool isEnamy = !GameRoomMgr.IsPlayerTeamate(target.Proxy.Camp);
                    if (isEnamy)
                    {
                        Vector3 tP = target.EntityTrans.position;
                        float tSqrDis = (tP - tMyP).sqrMagnitude;
                        if (tSqrDis < 20 * 20)
                        {
                            nearInvadeCount++;
                        }
                        if (tSqrDis < 30 * 30)
                        {
                            nearEnemyCount++;
                        }
                        if (tSqrDis < 50 * 50)
                        {
                            enemiesCount++;
                        }
                    }
                   

                }
            }

            // Rotation bonus when any enemy is within 20 units; multi-target speed only when at
            // least two are within 50; turret bonus when any is within 30. With no player entity
            // all counts stay 0 and every bonus is cleared. RefreshRigibodyProperties then applies
            // the control ratios.
            ControlSystem.AddRatio_NearTarRotSPD = nearInvadeCount > 0 ? _finalTankAttr.NearTarRotSPD : 0;
            ControlSystem.AddRatio_MutiTarSPD = enemiesCount > 1 ? _finalTankAttr.MutiTarSPD : 0;
            TargetingSystem.AddRatio_NearTarTurretSPD = nearEnemyCount > 0 ? _finalTankAttr.NearTarTurretSPD : 0;

            ControlSystem.RefreshRigibodyProperties();
        }
        catch (Exception)
        { }
    }
    /// <summary>
    /// Each effect type sets a ratio and schedules its reset after the prop's sustain time through
    /// Invoker. The delayed callback checks that a TankConsole still exists, because the tank may
    /// be gone by then. Using the same kind of prop again overwrites the ratio, and the earlier
    /// timer still clears it when its own sustain ends.
    /// </summary>
    private void OnPlayerUseProp(int propId)
    {
        PropCfgItem cfgItem = CfgDataCollection.GetPropCfgData().GetPropCfgItem(propId);
        if (cfgItem != null)
        {
            // A move-speed prop raises the speed ratio and the engine torque ratio by the same
            // value.
            if (cfgItem.effect == PropEffect.TankMoveSpeed)
            {
                ControlSystem.AddRatio_Prop_Spd = cfgItem.effectValue;
                ControlSystem.AddRatio_Prop_EngineTorque = cfgItem.effectValue;
                ControlSystem.RefreshRigibodyProperties();

                MonoSingletonAC<Invoker>.Inst.InvokeDelay(() =>
                {
                    if (MonoSingleton<TankConsole>.Exist())
                    {
                        ControlSystem.AddRatio_Prop_Spd = 0;
                        ControlSystem.AddRatio_Prop_EngineTorque = 0;
                        ControlSystem.RefreshRigibodyProperties();
                    }
                }, cfgItem.sustain);
            }
            else if (cfgItem.effect == PropEffect.TankRotateSpeed)
            {
                ControlSystem.AddRatio_Prop_MaxAngleVelocity = cfgItem.effectValue;
                ControlSystem.RefreshRigibodyProperties();

                MonoSingletonAC<Invoker>.Inst.InvokeDelay(() =>
                {
                    if (MonoSingleton<TankConsole>.Exist())
                    {
                        ControlSystem.AddRatio_Prop_MaxAngleVelocity = 0;
                        ControlSystem.RefreshRigibodyProperties();
                    }
                }, cfgItem.sustain);
            }
            else if (cfgItem.effect == PropEffect.TurretRotateSpeed)
            {
                // Unlike the control ratios, no refresh call follows this setting, either when it
                // is set or when it is reset.
                TargetingSystem.AddRatio_Prop_TurretRotateSpeed = cfgItem.effectValue;
                MonoSingletonAC<Invoker>.Inst.InvokeDelay(() =>
                {
                    if (MonoSingleton<TankConsole>.Exist())
                    {
                        TargetingSystem.AddRatio_Prop_TurretRotateSpeed = 0;
                    }
                }, cfgItem.sustain);
            }
            else if (cfgItem.effect == PropEffect.ShootAccuracy)
            {
                // Raises the divisor instead of the stored value. Example: BaseTPM 4 with an
                // effectValue of 0.25 gives 1/(4×1.25) = 0.2 instead of 0.25. The reset restores
                // the plain reciprocal.
                FireCalibrateSystem.BaseTPM = 1.0f / (_finalTankAttr.BaseTPM * (1 + cfgItem.effectValue));
                FireCalibrateSystem.MaxTPM = 1.0f / (_finalTankAttr.MaxTPM * (1 + cfgItem.effectValue));
                MonoSingletonAC<Invoker>.Inst.InvokeDelay(() =>
                {
                    if (MonoSingleton<TankConsole>.Exist())
                    {
                        FireCalibrateSystem.BaseTPM = 1.0f / _finalTankAttr.BaseTPM;
                        FireCalibrateSystem.MaxTPM = 1.0f / _finalTankAttr.MaxTPM;
                    }
                }, cfgItem.sustain);
            }
        }
    }

    /// <summary>
    /// Only the player's own tank counts. The bonus applies strictly below 30% of total HP: with
    /// 1000 total, 299 HP gets the bonus and 300 HP does not.
    /// </summary>
    private void OnHpModified(TankCoreData tankCoreData)
    {
        if (tankCoreData.IsMyself)
        {
            if (tankCoreData.HP < tankCoreData.TotalHP*0.3f)
            {
                ControlSystem.AddRatio_LowArmorSPD = _finalTankAttr.LowArmorSPD;
            }
            else
            {
                ControlSystem.AddRatio_LowArmorSPD = 0;
            }
        }
    }


    /// <summary>
    /// When the player's own entity is initialised, the low-armour bonus is cleared so a new entity
    /// starts without it.
    /// </summary>
    private void OnObjectEntityInited(ObjectEntity entity)
    {
        if (entity.Proxy.IsMyself)
        {
            ControlSystem.AddRatio_LowArmorSPD = 0;
        }
    }

    private void OnObjectEntityDestroy(ObjectEntity entity)
    {
    }

    /// <summary>
    /// Recomputes bullet velocity from the weapon that is now active.
    /// </summary>
    void OnAutoSwitchWeapon()
    {
        RefreshBulletVelocity();
    }

    #endregion


    /// <summary>
    /// Null until BootSystems has run.
    /// </summary>
    public ITankEffectCtrl EffectCtrl { get { return _effectCtrl; } }
    void InitEffectCtrl()
    {
        // Built on the tank root with the TankId set by InitEtcCfg, so it must run after
        // InitEtcCfg.
        _effectCtrl = new PlayerTankEffectCtrl(TankTrans.gameObject, TankId);
    }
    /// <summary>
    /// 停止效果
    /// </summary>
    public void StopEffect()
    {
        // Does nothing before boot, while _effectCtrl is still null.
        if (_effectCtrl != null) _effectCtrl.StopEffect();
    }

    /// <summary>
    /// Kept by LateUpdate. It is true after input or camera motion and drops to false only after a
    /// second of stillness.
    /// </summary>
    bool _isMoving;
    /// <summary>
    /// 履带是否正在动
    /// </summary>
    /// <returns></returns>
    public bool IsMoving()
    {
        return _isMoving;
    }

}
