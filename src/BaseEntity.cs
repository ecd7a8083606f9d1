using UnityEngine;

/// <summary>
/// Maps the Unity lifecycle onto hooks: Start calls OnCreate, OnEnable calls OnDisplay, OnDisable
/// calls OnHide.
/// </summary>
public abstract class BaseEntity : MonoBehaviour
{

    [SerializeField]
    private string identifier = "None";

    public string Identifier { get => identifier; set => identifier = value; }

  

    // Use this for initialization
    void Awake()
    {
       
    }
    // Use this for initialization
    void Start()
    {  
        OnCreate();
    }
    /// <summary>
    /// OnEnable runs before Start, so on first activation OnDisplay runs before OnCreate.
    /// </summary>
    void OnEnable()
    {
        OnDisplay();

    }
    // Called when the object becomes disabled or inactive.
    void OnDisable()
    {
        OnHide();
    }
	void OnDestroy(){
		Destory();
	}
    protected virtual void Destory(){
      
    }
    public virtual void OnCreate()
    {

    }

    public virtual void OnDisplay()
    {

    }

    public virtual void OnHide()
    {

    }
    public abstract void Execute(CommandStream stream);
}
