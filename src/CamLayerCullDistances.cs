using UnityEngine;

/// <summary>
/// Per-layer cull distances of the camera on this object, one entry per layer (0 uses the far
/// clip plane); applied at start and by SetCullDistances.
/// </summary>
[RequireComponent(typeof(Camera))]
public class CamLayerCullDistances : MonoBehaviour
{
    public float[] LayerCullDistances = new float[32];

    private void Start()
    {
        SetCullDistances();
    }

    public void SetCullDistances()
    {
        GetComponent<Camera>().layerCullDistances = LayerCullDistances;
    }
}
