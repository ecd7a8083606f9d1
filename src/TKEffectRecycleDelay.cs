/*
 * Returns its GameObject to ObjectPoolManager after recycleDelayTime seconds when RecycleDelay is
 * called.
 */
using UnityEngine;

public class TKEffectRecycleDelay : MonoBehaviour
{
    public float recycleDelayTime = 1.5f;

    public void RecycleDelay()
    {
        ObjectPoolManager.destroyPooled(gameObject, recycleDelayTime);
    }
}
