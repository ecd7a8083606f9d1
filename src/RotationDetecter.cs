/*
 * Tracks the colliders currently inside this object's trigger volume. IsTouchAnyBuilding stays
 * true while any entered collider has not yet exited.
 */
using System.Collections.Generic;
using UnityEngine;

public class RotationDetecter : MonoBehaviour
{

    List<Collider> otherColliderList = new List<Collider>();
    public bool IsTouchAnyBuilding
    {
        get
        {
            return otherColliderList.Count>0;
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        otherColliderList.Add(other);
        Debug.Log(" 与建筑接触 , 接触状态："+IsTouchAnyBuilding);
    }
    private void OnTriggerExit(Collider other)
    {
        // List.Remove drops only one matching entry, so a collider that was added twice needs two
        // exits.
        otherColliderList.Remove(other);
        Debug.Log(" 离开与建筑接触：接触状态： " + IsTouchAnyBuilding);
    }
}
