/*
 * Copies the turret's world rotation onto this object every frame, using the hierarchy keeper
 * found once among its parents; it does nothing while either is missing.
 */
using UnityEngine;

public class ArmorSyncRotation : MonoBehaviour
{
    private BaseTankHierarchyKeeper _keeper;
    private Transform _myTrans;

    private void Awake()
    {
        _myTrans = transform;
        _keeper = GetComponentInParent<BaseTankHierarchyKeeper>();
    }

    private void Update()
    {
        if (_keeper != null && _keeper.Turret != null)
        {
            _myTrans.rotation = _keeper.Turret.rotation;
        }
    }
}
