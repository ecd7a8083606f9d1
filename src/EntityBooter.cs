/*
 * Creates a tank's runtime entity, ties it to this GameObject, and switches between the live tank
 * and a broken-tank object as the tank is destroyed and revived. InitMember builds the entity from
 * the tag and initialises it with this transform and the network proxy. It then hands off to
 * EnterBattlefield, which marks the tank alive and broadcasts "ObjectEntityInited". DestroyEntity
 * and Revive toggle between the two objects, and Update forwards each frame to the entity.
 * InitMember must run first, because the other paths read Entity and its Proxy.
 */
using UnityEngine;
using XLua;

[Hotfix]
public class EntityBooter : MonoBehaviour {
    ObjectEntity entity;
    public ObjectEntity Entity 
    {
        get
        {
            return entity;
        }
        private set
        {
            entity = value;
        }
    }

    bool isInited;
    public bool IsInited
    {
        get
        {
            return isInited;
        }
        private set
        {
            isInited = value;
        }
    }

    bool isAlive;
    public bool IsAlive
    {
        get
        {
            return isAlive;
        }
        private set
        {
            isAlive = value;
        }
    }

    ITankEffectCtrl effectCtrl;
    public ITankEffectCtrl EffectCtrl
    {
        get { return effectCtrl; }
        private set { effectCtrl = value; }
    }

    BrokenTankHierarchyKeeper _brokenTankHierarchy;

    BaseTankHierarchyKeeper _tankHierarchy;
    public BaseTankHierarchyKeeper TankHierarchy
    {
        get
        {
            return _tankHierarchy;
        }
    }

    /// <summary>
    /// Only "Player" selects the player entity; "Npc" and any other tag select the AI entity. The
    /// hierarchy keeper is fetched before EnterBattlefield, which needs it for the invincibility
    /// animation.
    /// </summary>
    public void InitMember(string tag,PhotonTank tankProxy)
    {
        switch (tag)
        {
            case "Npc":
                this.Entity = new ObjectEntity_AITank();
                break;
            case "Player":
                this.Entity = new ObjectEntity_PlayerTank();
                break;
            default:
                this.Entity = new ObjectEntity_AITank();
                break;
        }

        this._tankHierarchy = GetComponent<BaseTankHierarchyKeeper>();
        this.Entity.Init(this,transform, tankProxy);


        IsInited = true;

        // This runs after IsInited is set, so listeners of the broadcast already see an
        // initialised booter.
        EnterBattlefield();

        if (!tankProxy.IsAlive)
        {
            DisplayBrokenTank();
        }
 
    }
    public void Revive()
    {
        // The object is reactivated before EnterBattlefield, because Unity cannot start the
        // invincibility coroutine on an inactive GameObject.
        this.gameObject.SetActive(true);
        if (_brokenTankHierarchy != null)
        {
            _brokenTankHierarchy.Hide();
        }
        EnterBattlefield();
    }
    void EnterBattlefield()
    {
        if (this.Entity.Proxy.IsInvincible)
        {
            // One is added to the remaining time, so an InvincibleLeftTime of 2 requests an
            // animation of length 3.
            StartCoroutine(_tankHierarchy.DoInvincibleAnimation(this.Entity.Proxy.InvincibleLeftTime+1));
        }
        IsAlive = true;
        Messenger<ObjectEntity>.Broadcast("ObjectEntityInited", this.Entity);
    }
    
    public void DestroyEntity()
    {
        // The guard makes repeated calls harmless, so the explosion, the sound and the destroy
        // broadcast happen once per life until Revive runs again.
        if (!IsAlive) { return; }
        DisplayBrokenTank();

        
        MonoSingletonAC<EffectMgr>.Inst.MakeTankExplosionEffect(transform.position, transform.rotation);
        AudioHelper.PlayClipWithScheme("TankDestroy", transform.position, CalcVolumeDisFactorScheme.TankExplosion);


        // The destroy message goes out while IsAlive is still true, and before exposure is
        // cleared.
        Messenger<ObjectEntity>.Broadcast("ObjectEntityDestroy", this.Entity);
        IsAlive = false;
        this.Entity.ForceSetExposeState(false);
       

        if (_tankHierarchy != null)
        {
            _tankHierarchy.ResetTurretRotation();
        }
    }
    /// <summary>
    /// Hides the live tank and shows a broken version built from the proxy's TankId. The broken
    /// object is created on the first call and reused after that. If the factory returns null,
    /// nothing is shown in its place.
    /// </summary>
    void DisplayBrokenTank()
    {
        gameObject.SetActive(false);
        if (_brokenTankHierarchy == null)
        {
            GameObject brokenTank = TankFactory.CreateBrokenTank(this.Entity.Proxy.TankId);

            if (brokenTank != null)
            {
                _brokenTankHierarchy = brokenTank.GetComponent<BrokenTankHierarchyKeeper>();
            }
        }
        if (_brokenTankHierarchy != null)
        {
            _brokenTankHierarchy.Show(_tankHierarchy);
        }
    }
    public void HideAll()
    {
        gameObject.SetActive(false);

        if (_brokenTankHierarchy != null)
        {
            _brokenTankHierarchy.Hide();
        }
    }
    void OnDestroy()
    {
        // When the object is destroyed outside app quit, the destroy message is broadcast again,
        // even if DestroyEntity already sent it, so listeners must tolerate duplicates.
        if (AppSettings.AppQuit) { return; }
        Messenger<ObjectEntity>.Broadcast("ObjectEntityDestroy", this.Entity);
    }
    void Update()
    {
        // Entity stays null until InitMember runs, so frames before that are skipped.
        if (this.Entity != null)
        {
            this.Entity.ExecuteUpdate();
        }
    }
    /// <summary>
    /// The controller is only stored here; this class never calls it.
    /// </summary>
    public void BindEffectCtrl(ITankEffectCtrl value)
    {
        EffectCtrl = value;
    }
}
