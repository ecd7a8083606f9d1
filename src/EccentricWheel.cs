/*
 * Spins this object each frame by Axis scaled per component by Speed, then resets Target's world
 * rotation to none.
 */
using UnityEngine;

public class EccentricWheel : MonoBehaviour
{
    public Transform Target;
    public Vector3 Axis = new Vector3(0, 0, 1);
    public Vector3 Speed = Vector3.one;

    private void Update()
    {
        transform.Rotate(Vector3.Scale(Axis, Speed) * Time.deltaTime, Space.Self);

        Target.rotation = Quaternion.identity;
    }
}
