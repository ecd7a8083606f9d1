using UnityEngine;

/// <summary>
/// Component singleton. Inst returns the live instance; with none in the scene it creates one on a
/// GameObject of its own. An instance lives with the scene it is made or placed in, unless its
/// Construct keeps it across scene loads. Construct runs when an instance wakes and Release when it
/// is destroyed.
/// </summary>
public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    private static T _inst;

    public static T Inst
    {
        get
        {
            if (_inst == null)
            {
                _inst = FindObjectOfType<T>();
                if (_inst == null)
                {
                    var go = new GameObject(typeof(T).Name);
                    _inst = go.AddComponent<T>();
                }
            }
            return _inst;
        }
    }

    public static T InstAC
    {
        get { return Inst; }
    }

    /// <summary>
    /// Tells whether a live instance exists, without creating one.
    /// </summary>
    public static bool Exist()
    {
        return _inst != null;
    }

    protected virtual void Awake()
    {
        if (_inst == null)
        {
            _inst = (T)this;
        }
        Construct();
    }

    protected virtual void OnDestroy()
    {
        Release();
        if (ReferenceEquals(_inst, this))
        {
            _inst = null;
        }
    }

    protected virtual void Construct()
    {
    }

    protected virtual void Release()
    {
    }
}
