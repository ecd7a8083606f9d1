using UnityEngine;

/// <summary>
/// Rotates this object every frame at speed units per second around spinAxis, in Self or World
/// space.
/// </summary>
public class SimpleSpin : MonoBehaviour {
	
	public Vector3 spinAxis;
	public float speed;
	public Space space = Space.Self;
	private Transform myTrans;
	
	// Use this for initialization
    private void Awake () {
		// The transform is cached once, so Update does not fetch it every frame.
		myTrans = transform;
	}
	
	// Update is called once per frame
    private void Update () {
		float dt = Time.deltaTime;
        myTrans.Rotate(spinAxis * speed * dt, space);
	}
}
