using UnityEngine;

public class RotateGo : MonoBehaviour
{
    public Vector3 Angle = Vector3.forward;

    // Update is called once per frame
    void Update()
    {
        // Angle is in degrees per second, applied as Euler rotation in local space.
        transform.Rotate(Angle * Time.deltaTime);
    }
}
