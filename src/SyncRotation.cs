/*
 * Copies Master's world rotation onto this object every frame while Master is set.
 */
using UnityEngine;

public class SyncRotation : MonoBehaviour {
    public Transform Master;

    private Transform _myTrans;

    private void Awake() {
        _myTrans = transform;
    }

	private void Update () {
	    if (Master != null) {
	        _myTrans.rotation = Master.rotation;
	    }
	}
}
