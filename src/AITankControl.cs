/*
 * Central component of an AI tank. It waits for the EntityBooter to finish, reads hierarchy
 * references and physics settings, adds and initializes the turret, steer, move and barrel
 * controls, and then gives per-frame and collision work to an AITankEntity. StopRunning gathers
 * the conditions that pause the AI logic, and the child controls check it themselves. Messenger
 * events for entity destroy and entity init clear or restart the state machine. OnDestroy
 * unregisters the tank from the AI manager and the attack broadcaster.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AITankControl : MonoBehaviour
{
    public IAISteerControl SteerControl { get; private set; }
    public IAIMoveControl MoveControl { get; private set; }
    public IAITurretControl TurretControl { get; private set; }
    public IAIBarrelControl BarrelControl { get; private set; }

    public NpcTankEffectCtrl EffectCtrl { get; private set; }

    public Transform COM { get; private set; }
    public Transform Turret { get; private set; }
    public Transform Barrel { get; private set; }
    public Transform BarrelOut { get; private set; }
    public Rigidbody Rigid { get; private set; }

    public bool enableLog = true;

    WheelCollider[] wheelColliders_L = null;
    public WheelCollider[] WheelColliders_L
    {
        get { return wheelColliders_L; }
    }

    WheelCollider[] wheelColliders_R = null;
    public WheelCollider[] WheelColliders_R
    {
        get { return wheelColliders_R; }
    }

    float engineTorque;
    public float EngineTorque
    {
        get { return engineTorque; }
    }

    /// <summary>
    /// Left wheels followed by right wheels, filled once in InitWheelColliders; the move and steer
    /// controls share this same list.
    /// </summary>
    List<WheelCollider> allWheelColliders = new List<WheelCollider>();
    public List<WheelCollider> AllWheelColliders
    {
        get { return allWheelColliders; }
    }

    /// <summary>
    /// Zero until Start has created MoveControl.
    /// </summary>
    public Vector3 LastVelocity
    {
        get { return MoveControl == null ? Vector3.zero : MoveControl.LastVelocity; }
    }

    EntityBooter boot;

    public AITankEntity AiEntity
    {
        get { return aiEntity; }
    }
    private AITankEntity aiEntity;

    public ObjectEntity_AITank TankEntity
    {
        get; private set;
    }

    public bool IsAlive {
        get
        {
            return boot == null ? false : boot.IsAlive;
        }
    }

    public bool StopRunning {
        get
        {
            if (IsMirrorAI)
            {
                return true;    // 镜面tank由回放的镜像消息驱动tank执行，AI逻辑中止运行
            }
            if (!IsAlive)
            {
                return true;
            }
            if (!isEnable)
            {
                return true;
            }
            if (!GameRoomMgr.IsNetworkConnected)    // 已经被管理系统干掉
            {
                return true;
            }
            return false;
        }
    }

    bool isEnable;

    public void Shutdown()
    {
        // Needs Start to have finished, since every control is still null before that.
        enabled = false;
        TurretControl.Shutdown();
        SteerControl.Shutdown();
        MoveControl.Shutdown();
        BarrelControl.Shutdown();
    }

    void Awake()
    {
        // Registered in Awake, before Start has set TankEntity; until then the handlers' identity
        // checks cannot match a live entity.
        Messenger<ObjectEntity>.AddListener("ObjectEntityDestroy", new Messegers.Callback<ObjectEntity>(this.OnObjectEntityDestroy));
        Messenger<ObjectEntity>.AddListener("ObjectEntityInited", new Messegers.Callback<ObjectEntity>(this.OnObjectEntityInited));
    }

    /// <summary>
    /// Yields one frame at a time until the booter is initialized. Until then aiEntity is null, so
    /// Update, FixedUpdate and the collision handlers do nothing.
    /// </summary>
    IEnumerator Start()
    {
        boot = this.GetComponent<EntityBooter>();
        while (!boot.IsInited)
        {
            yield return null;
        }
        TankEntity = (ObjectEntity_AITank)(boot.Entity);
        aiEntity = new AITankEntity(TankEntity, this);

        // Order matters: the hierarchy references must exist before the rigidbody reads COM and
        // before the wheel arrays are merged, and the controls read Rigid and AiEntity in their
        // Init calls.
        CheckRequisiteVal();
        InitRigidbody();
        InitWheelColliders();

        this.EffectCtrl = new NpcTankEffectCtrl(gameObject, this.TankEntity.TankId);

        // Turret first, then steer before move, since each Init reads parts of this component that
        // must already be set up.
        TurretControl = gameObject.AddComponent<AITurretControl>();
        TurretControl.Init(this);
        SteerControl = gameObject.AddComponent<AISteerControl>();
        SteerControl.Init(this);
        MoveControl = gameObject.AddComponent<AIMoveControl_Acceleration>();
        MoveControl.Init(this);
        BarrelControl = gameObject.AddComponent<AIBarrelControl>();
        BarrelControl.Init(this);

        aiEntity.DoStart();

        AIMgr.Inst.MapAITankEntity(TankEntity, aiEntity);

        // Unsubscribed in OnDestroy when the broadcaster still exists.
        MonoSingletonAC<BattlefiledMsgBroadcaster>.Inst.AttackEvent += aiEntity.OnAttackEvent;
    }

    void Update()
    {
        if (IsMirrorAI)
        {
            return;
        }

        if (StopRunning)
        {
            return;
        }
        if (aiEntity != null)
            aiEntity.ExecuteMachine();
    }

    void FixedUpdate()
    {
        if (IsMirrorAI)
        {
            return;
        }

        if (StopRunning)
        {
            return;
        }
        if (aiEntity != null)
            aiEntity.DoOnFixedUpdate();
    }

    void OnCollisionEnter(Collision collisionInfo)
    {
        if (IsMirrorAI)
        {
            return;
        }

        if (aiEntity != null)
            aiEntity.DoOnCollisionEnter(collisionInfo);
    }

    void OnCollisionExit(Collision collisionInfo)
    {
        if (IsMirrorAI)
        {
            return;
        }

        if (aiEntity != null)
            aiEntity.DoOnCollisionExit(collisionInfo);
    }

    void OnCollisionStay(Collision collisionInfo)
    {
        if (IsMirrorAI)
        {
            return;
        }

        if (aiEntity != null)
            aiEntity.DoOnCollisionStay(collisionInfo);
    }

    void OnEnable()
    {
        isEnable = true;
    }

    void OnDisable()
    {
        isEnable = false;
    }

    void OnDestroy()
    {
        if (MonoSingletonAC<AIMgr>.Exist())
        {
            AIMgr.Inst.RemoveAITankEntityFromMap(TankEntity);
        }
        if (aiEntity != null)
        {
            if (MonoSingletonAC<BattlefiledMsgBroadcaster>.Exist())
            {
                MonoSingletonAC<BattlefiledMsgBroadcaster>.Inst.AttackEvent -= aiEntity.OnAttackEvent;
            }

            aiEntity.DoDestroy();
        }
        // A new delegate for the same instance method compares equal, so these calls remove the
        // listeners added in Awake.
        Messenger<ObjectEntity>.RemoveListener("ObjectEntityDestroy", new Messegers.Callback<ObjectEntity>(this.OnObjectEntityDestroy));
        Messenger<ObjectEntity>.RemoveListener("ObjectEntityInited", new Messegers.Callback<ObjectEntity>(this.OnObjectEntityInited));
    }

    public bool IsMirrorAI
    {
        get { return TankEntity == null ? false : TankEntity.Proxy.IsMirror; }
    }

    void InitRigidbody()
    {
        Rigid = this.GetComponent<Rigidbody>();
        Rigid.maxAngularVelocity = TankEntity.MaxAngularVelocity;
        // The COM marker's local position is scaled per axis by the tank's local scale, e.g. COM
        // (0,0.5,0) with scale (2,2,2) gives (0,1,0).
        Rigid.centerOfMass = new Vector3(
            COM.localPosition.x * this.transform.localScale.x,
            COM.localPosition.y * this.transform.localScale.y,
            COM.localPosition.z * this.transform.localScale.z
            );
        Rigid.mass = TankEntity.Mass;
        engineTorque = TankEntity.EngineTorque;
    }

    void InitWheelColliders()
    {
        for (int i = 0; i < wheelColliders_L.Length; i++)
        {
            allWheelColliders.Add(wheelColliders_L[i]);
        }
        for (int i = 0; i < wheelColliders_R.Length; i++)
        {
            allWheelColliders.Add(wheelColliders_R[i]);
        }
    }

    void CheckRequisiteVal()
    {
        var keeper = GetComponent<AITankHierarchyKeeper>();
        Turret = keeper.Turret;
        Barrel = keeper.Barrel;
        wheelColliders_L = keeper.WheelCollidersL;
        wheelColliders_R = keeper.WheelCollidersR;
        COM = keeper.COM;
        BarrelOut = keeper.BarrelOut;
    }

    /// <summary>
    /// Stops at the first grounded wheel; an empty list returns false.
    /// </summary>
    public bool IsAnyWheelGrounded()
    {
        for (int i = 0; i < allWheelColliders.Count; i++)
        {
            if (allWheelColliders[i].isGrounded)
            {
                return true;
            }
        }
        return false;
    }

    public int GetGroundedWheelNum()
    {
        int ret = 0;

        for (int i = 0; i < allWheelColliders.Count; i++)
        {
            if (allWheelColliders[i].isGrounded)
            {
                ret++;
            }
        }

        return ret;
    }

    void OnObjectEntityDestroy(ObjectEntity entity)
    {
        // The cast to object compares references and bypasses any overloaded equality on the
        // entity type.
        if ((object)TankEntity == (object)entity)
        {
            AiEntity.MajorStateMachine.ClearAllState();
        }
    }

    void OnObjectEntityInited(ObjectEntity entity)
    {
        if ((object)TankEntity == (object)entity)
        {
            // On entity init the navigator is reset before the state machine starts again.
            this.MoveControl.ResetNavigator();
            AiEntity.MajorStateMachine.InitStateMachine();
        }
    }
}
