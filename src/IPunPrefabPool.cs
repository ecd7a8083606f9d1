/*
 * Declares a pool that hands out networked objects by prefab id, position and rotation, and takes
 * them back on destroy.
 */
using UnityEngine;


public interface IPunPrefabPool
{
    GameObject Instantiate(string prefabId, Vector3 position, Quaternion rotation);

    void Destroy(GameObject gameObject);
}
