/*
 * Debug helper: while P, T or O is held, each physics step applies Force to the Rigidbody as local
 * force, local torque or world-space force at Position, with P taking precedence over T and T over
 * O.
 */
using UnityEngine;

public class AddForce : MonoBehaviour
{
    private Rigidbody _rigidbody;
    public ForceMode ForceMode;
    public Vector3 Position;
    public Vector3 Force = Vector3.up;

    private void Awake()
    {
        _rigidbody = GetComponent<Rigidbody>();
    }

    private void FixedUpdate()
    {
        if (Input.GetKey(KeyCode.P))
        {
            _rigidbody.AddRelativeForce(Force, ForceMode);
        }
        else if (Input.GetKey(KeyCode.T))
        {
            _rigidbody.AddRelativeTorque(Force, ForceMode);
        }
        else if (Input.GetKey(KeyCode.O))
        {
            _rigidbody.AddForceAtPosition(Force, Position, ForceMode);
        }
    }
}
