/*
 * Switches a gray effect on a UI Graphic from a bound boolean. The Graphic gets its own material
 * built from a gray shader, and that material's _GrayEnable float is set to 1 or 0. When no shader
 * is assigned, one is looked up by name.
 */
using UnityEngine;

using UIBinding;
using UnityEngine.UI;

[RequireComponent(typeof(Graphic))]
public class UGUIActiveGrayBinding : BooleanBinding
{
    [InspectorReadOnly]
    public Graphic _graphic;
    public Shader _grayShader;
    private Material _grayMat;

    void Awake()
    {
        OnValidate();
    }

    void Reset()
    {
        OnValidate();
    }

    void OnValidate()
    {
        if (_graphic == null)
        {
            _graphic = GetComponent<Graphic>();
        }
        if (_grayShader == null)
        {
            _grayShader = Shader.Find("UI/CustomGray");
        }
    }

    #region implemented abstract members of BooleanBinding
    protected override void ApplyNewValue(bool newValue)
    {
        // The material is built on the first value and then kept, so later changes only flip the
        // float on that one instance.
        if (_grayMat == null && _grayShader != null)
        {
            _grayMat = new Material(_grayShader);
            _graphic.material = _grayMat;
        }
        // A disabled component, or a shader without the property, leaves the float unchanged.
        if (enabled && _grayMat != null && _grayMat.HasProperty("_GrayEnable"))
        {
            _grayMat.SetFloat("_GrayEnable", (newValue ? 1 : 0));
        }
    }
    #endregion
}
