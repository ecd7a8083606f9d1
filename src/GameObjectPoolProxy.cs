using UnityEngine;

public static class GameObjectPoolProxy
{
    /// <summary>
    /// Gives the object back to the pool that made it; one the pool never made is destroyed.
    /// </summary>
    public static void Release(GameObject gameObject)
    {
        if (ObjectPoolManager.instance != null)
        {
            ObjectPoolManager.destroyPooled(gameObject);
        }
    }
}
