/*
 * A tank entity whose attributes come from AI configuration. Init stores the booter and proxy,
 * loads the attributes, and then takes the aim area and top offset from components on the tank's
 * transform. Attributes have public getters. Only BehaviourLevel and MaxSpeed have protected
 * setters, so only those two can be changed by a subclass after ConfigAttributes sets them.
 */
using UnityEngine;
public class ObjectEntity_AITank : ObjectEntity
{
    private int _tankId;
    private int _behaviourLevel;
    private int _tankLevel;
    private float _mass;
    private float _engineTorque;
    private float _rotateSpeed;
    private float _maxSpeed;
    private float _turretRoateSpeed;
    private float _reloadInterval;
    private float _bulletVelocity;
    private float _maxAngularVelocity;
    private float _maxReverseSpeed;
    private float _barrelTiltMax;
    private float _barrelTiltMin;
    private float _targetingDuration;
    private float _baseTPM;
    private float _maxTPM;

    public int TankId
    {
        get
        {
            return _tankId;
        }
        private set
        {
            _tankId = value;
        }
    }

    public int BehaviourLevel
    {
        get
        {
            return _behaviourLevel;
        }
        protected set
        {
            _behaviourLevel = value;
        }
    }

    public int TankLevel
    {
        get
        {
            return _tankLevel;
        }
        private set
        {
            _tankLevel = value;
        }
    }

    public float Mass
    {
        get
        {
            return _mass;
        }
        private set
        {
            _mass = value;
        }
    }

    public float EngineTorque
    {
        get
        {
            return _engineTorque;
        }
        private set
        {
            _engineTorque = value;
        }
    }

    public float RotateSpeed
    {
        get
        {
            return _rotateSpeed;
        }
        private set
        {
            _rotateSpeed = value;
        }
    }

    public float MaxSpeed
    {
        get
        {
            return _maxSpeed;
        }
        protected set
        {
            _maxSpeed = value;
        }
    }

    public float TurretRoateSpeed
    {
        get
        {
            return _turretRoateSpeed;
        }
        private set
        {
            _turretRoateSpeed = value;
        }
    }

    public float ReloadInterval
    {
        get
        {
            return _reloadInterval;
        }
        private set
        {
            _reloadInterval = value;
        }
    }

    public float BulletVelocity
    {
        get
        {
            return _bulletVelocity;
        }
        private set
        {
            _bulletVelocity = value;
        }
    }

    public float MaxAngularVelocity
    {
        get
        {
            return _maxAngularVelocity;
        }
        private set
        {
            _maxAngularVelocity = value;
        }
    }

    public float MaxReverseSpeed
    {
        get
        {
            return _maxReverseSpeed;
        }
        private set
        {
            _maxReverseSpeed = value;
        }
    }

    public float BarrelTiltMax
    {
        get
        {
            return _barrelTiltMax;
        }
        private set
        {
            _barrelTiltMax = value;
        }
    }

    public float BarrelTiltMin
    {
        get
        {
            return _barrelTiltMin;
        }
        private set
        {
            _barrelTiltMin = value;
        }
    }

    public float TargetingDuration
    {
        get
        {
            return _targetingDuration;
        }
        private set
        {
            _targetingDuration = value;
        }
    }

    public float BaseTPM
    {
        get
        {
            return _baseTPM;
        }
        private set
        {
            _baseTPM = value;
        }
    }

    public float MaxTPM
    {
        get
        {
            return _maxTPM;
        }
        private set
        {
            _maxTPM = value;
        }
    }

    /// <summary>
    /// Proxy must be assigned before ConfigAttributes runs, because ConfigAttributes reads
    /// ReloadInterval and MaxSpeed from Proxy instead of from the computed attributes.
    /// </summary>
    public override void Init(EntityBooter boot, Transform entityTrans, PhotonTank proxy)
    {
        Boot = boot;
        Proxy = proxy;

        ConfigAttributes(proxy.AiID, proxy.TankId, proxy.CoatId);

        EntityTrans = entityTrans;
        // lastPos starts at the tank's position at Init time.
        lastPos = entityTrans.position;
        // The transform must carry a TankHierarchyKeeper: Unity's GetComponent returns null when
        // it is missing, and reading TopOffsetY would then throw.
        var keeper = entityTrans.GetComponent<TankHierarchyKeeper>();
        TargetTank = entityTrans.GetComponent<TargetTank>();
        // Only the height is offset, so this local point lies straight above the transform's
        // origin, at TopOffsetY.
        TopCenterPositionInLocal = new Vector3(0, keeper.TopOffsetY, 0);
        AimArea = keeper.AimArea;
    }

    /// <summary>
    /// Three sources feed the attributes: the AI config row picked by aiID gives the levels, the
    /// proxy gives reload and top speed, and CalcAiTankFinalAttr, for this AI and coat, gives the
    /// rest.
    /// </summary>
    private void ConfigAttributes(int aiID, int tankId, int coatId)
    {
        AIEtcInfo aiEtcInfo = CfgDataCollection.GetAICfgData(true)
                                               .GetAIEtcInfo(aiID);
        BehaviourLevel = aiEtcInfo.AiBehaviourLevel;
        TankLevel = aiEtcInfo.TankLevel;
        TankId = tankId;

        // These two come from the proxy, not from attr, so they match whatever the proxy carries
        // for this tank.
        ReloadInterval = Proxy.ReloadInterval;
        MaxSpeed = Proxy.MaxSpeed;
        var attr = TankAttrMgr.Inst.CalcAiTankFinalAttr(aiID, coatId);
        // The config value is in degrees and is stored in radians: for example, 90 becomes about
        // 1.571.
        MaxAngularVelocity = attr.MaxAngularVelocity * Mathf.Deg2Rad;
        Mass = attr.Mass;
        EngineTorque = attr.EngineTorque;
        // The turret rate gets the same degree-to-radian conversion as MaxAngularVelocity.
        TurretRoateSpeed = attr.TurretRotateSpeed * Mathf.Deg2Rad;
        // RotateSpeed reads the same source field as MaxAngularVelocity but is not converted. It
        // holds that rate in degrees, so 90 stays 90 here while MaxAngularVelocity holds about
        // 1.571.
        RotateSpeed = attr.MaxAngularVelocity;
        MaxReverseSpeed = attr.MaxReverseSpeed;
        BarrelTiltMax = attr.BarrelTiltMax;
        BarrelTiltMin = attr.BarrelTiltMin;
        BulletVelocity = attr.BulletVelocity;
        TargetingDuration = attr.TargetingDuration;
        BaseTPM = attr.BaseTPM;
        MaxTPM = attr.MaxTPM;
    }
}
