/*
 * Sways this object about its x and z axes while it is being rendered, offsetting the sway phase
 * for each object.
 */
using UnityEngine;

public class RandomTreeMove : MonoBehaviour
{
    private Transform _transform;
    private int _instanceID;
    private Vector3 _treeAngle = new Vector3(0, 0, 0);
    private Vector3 _targetAngle = new Vector3(0, 0, 0);
    private float _angleXVelocity;
    private float _angleZVelocity;
    public float Scale = 1f;

    private void Awake()
    {
        _transform = this.transform;
        _instanceID = gameObject.GetInstanceID();
    }
    void OnWillRenderObject()
    {
        if (enabled)
        {         
            // Adding the instance id to the time shifts each object's sine phase, so objects do
            // not sway in step. Scale sets the peak angle in degrees.
            var jiaodu = Mathf.Sin(Time.time + _instanceID) * Scale;
            _targetAngle.x = jiaodu;
            _targetAngle.z = jiaodu;

            _treeAngle.x = Mathf.SmoothDampAngle(_treeAngle.x, _targetAngle.x, ref _angleXVelocity, 0.8f);
            _treeAngle.z = Mathf.SmoothDampAngle(_treeAngle.z, _targetAngle.z, ref _angleZVelocity, 0.4f);
            _transform.localEulerAngles = _treeAngle;
        }
    }
}
