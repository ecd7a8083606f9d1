/*
 * Pools inactive GameObjects per prefab so they can be reused instead of created and destroyed.
 * createPooled finds or makes the pool for a prefab, takes an instance from its queue or
 * instantiates a new one, and records which pool the instance belongs to. destroyPooled uses that
 * record to return the object to its pool, deactivated and parented under the manager; an unknown
 * object is destroyed instead. The manager is a lazily found or created scene singleton.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//ObjectPool的设计 中用于补充Prefab实例化的部分 保存相同的Prefab GameObject以备重用
public class ObjectPool
{
    /// <summary>
    /// Used only when the queue is empty and a new instance is needed.
    /// </summary>
    public GameObject prefab;
    public Queue<GameObject> pool;

    public ObjectPool()
    {
        pool = new Queue<GameObject>();
    }

    public int Count
    {
        get { return pool.Count; }
    }

    /// <summary>
    /// A reused object gets no Unity Start call of its own, so the "Start" message re-runs that
    /// setup; DontRequireReceiver avoids an error when no component has Start.
    /// </summary>
    public GameObject instantiate(Vector3 position, Quaternion rotation)
    {
        GameObject o;
        if (pool.Count == 0)
        {
            o = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
        }
        else
        {
            o = pool.Dequeue();
            // Detaching first means the new position and rotation are world values, not values
            // relative to the manager.
            o.transform.parent = null;
            o.transform.position = position;
            o.transform.rotation = rotation;
            o.SetActive(true);
            o.SendMessage("Start", SendMessageOptions.DontRequireReceiver);
        }
        return o;
    }

    public void recycle(GameObject obj)
    {
        // Deactivated before queueing so a pooled object stops running until it is handed out
        // again.
        obj.SetActive(false);
        obj.transform.parent = ObjectPoolManager.instance.gameObject.transform;
        pool.Enqueue(obj);
    }
}

public class ObjectPoolManager : MonoBehaviour
{
    private Dictionary<GameObject, ObjectPool> prefab2pool;
    /// <summary>
    /// Entries stay after recycling, so an object handed out again is simply mapped to the same
    /// pool again.
    /// </summary>
    private Dictionary<GameObject, ObjectPool> instance2pool;

    private static ObjectPoolManager _instance = null;

    /// <summary>
    /// Looks for an existing manager in the scene first and creates a new GameObject with the
    /// component only if none is found.
    /// </summary>
    public static ObjectPoolManager instance
    {
        get
        {
            if (!_instance)
            {
                _instance = FindObjectOfType(typeof(ObjectPoolManager)) as ObjectPoolManager;
                if (!_instance)
                {
                    GameObject obj = new GameObject("ObjectPoolManager");
                    _instance = (ObjectPoolManager)obj.AddComponent<ObjectPoolManager>();
                }
            }
            return _instance;
        }
    }

    void Start()
    {
        // Recycled objects are parented here, so moving the manager moves them 5000 units forward
        // too.
        transform.position = Vector3.forward * 5000;
    }

    void OnApplicationQuit()
    {
        // After this, destroyPooled calls are ignored because _instance is null.
        _instance = null;
    }

    //public method
    public static GameObject createPooled(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        return instance.internalCreate(prefab, position, rotation);
    }

    /// <summary>
    /// Does not create the manager: when none exists the object is neither pooled nor destroyed.
    /// </summary>
    public static void destroyPooled(GameObject obj)
    {
        if (_instance == null) return;
        _instance.internalDestroy(obj);
    }

    public static void destroyPooled(GameObject obj, float delay)
    {
        if (_instance == null) return;
        // The delayed return runs as a coroutine on the manager.
        _instance.StartCoroutine(_instance.internalDestroy(obj, delay));
    }

    //implement
    void Awake()
    {
        // AddComponent runs Awake at once on an active object, so the dictionaries exist before
        // the instance getter returns a new manager.
        prefab2pool = new Dictionary<GameObject, ObjectPool>();
        instance2pool = new Dictionary<GameObject, ObjectPool>();
    }

    ObjectPool createPool(GameObject prefab)
    {
        ObjectPool pool = new ObjectPool();
        pool.prefab = prefab;
        return pool;
    }

    GameObject internalCreate(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        ObjectPool pool;
        //如果prefab2pool里找不到该Prefab则新建pool存入，否则取出已有pool
        if (!prefab2pool.ContainsKey(prefab))
        {
            pool = createPool(prefab);
            prefab2pool[prefab] = pool;
        }
        else
        {
            pool = prefab2pool[prefab];
        }

        GameObject o = pool.instantiate(position, rotation);
        // Recording the pool per instance is what lets destroyPooled find the right queue later.
        instance2pool[o] = pool;
        return o;
    }

        void internalDestroy(GameObject obj)
        {
            if (instance2pool.ContainsKey(obj))
            {
                ObjectPool pool = instance2pool[obj];
                pool.recycle(obj);
            }
            else
            {
                // Objects not made by createPooled are destroyed with a warning instead of being
                // pooled.
                Debug.LogWarning("Destroying non-pooled object " + obj.name);
                Destroy(obj);
            }
        }

        IEnumerator internalDestroy(GameObject obj, float delay)
        {
            yield return Yielders.GetWaitForSeconds(delay);
            internalDestroy(obj);
        }
    }
