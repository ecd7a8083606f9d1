/*
 * Makes the attached camera orthographic when it wakes, then at start sets its half-height to half
 * the assigned canvas rect's height, so the canvas fills the view vertically.
 */
using UnityEngine;
using XLua;

[RequireComponent(typeof(Camera))]
public class UICamera : MonoBehaviour
{
    Camera _camera;
    private void Awake()
    {
        if (_camera == null)
        {
            _camera = GetComponent<Camera>();
            _camera.orthographic = true;
        }
    }

    public RectTransform Canvas;

    private void Start()
    {
        if (Canvas != null)
        {
            _camera.orthographicSize = Canvas.sizeDelta.y * 0.5f;
        }
    }
}
