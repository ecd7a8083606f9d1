/*
 * Fades a group of child renderers when the followed camera or the tank comes close to the
 * object's centre. Awake records each renderer's original shader, shader name, render queue and
 * material name, captures its property block, and switches off shadows and probes.
 * OnWillRenderObject turns the two distances into an alpha and calls Transparent. On the first
 * alpha below 1, Transparent swaps in the shared transparent shader and then sets per-renderer
 * alpha through the property blocks. At alpha 1 it restores the recorded shader and queue.
 * _currentShaderNames tracks which shader each renderer has, so swaps happen only on change.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;

public class TransparentObj : MonoBehaviour
{
    public float MaxDiatanceSqrOfCamera = 298;
    public float MaxDiatanceSqrOfTank = 81;
    private readonly Color _defaultColor = new Color(0, 0, 0, 0);
    private Renderer[] _renderers;
    private string[] _orignalMaterialNames;
    private int _alphaID;
    private int _tintColorID;
    private Vector3 _centerPointInLocal;
    private string _transparentShaderName;
    private Shader[] _orignalShaders;
    private string[] _orignalShaderNames;
    private int[] _orignalRendererQuenes;
    private MaterialPropertyBlock[] _propertyBlocks;
    private string[] _currentShaderNames;
    private Vector3 _centerPointInWorld;

    private void Awake()
    {
        _renderers = GetComponentsInChildren<Renderer>();
        _propertyBlocks = new MaterialPropertyBlock[_renderers.Length];
        _orignalShaders = new Shader[_renderers.Length];
        _orignalShaderNames = new string[_renderers.Length];
        _orignalMaterialNames = new string[_renderers.Length];
        _currentShaderNames = new string[_renderers.Length];
        _orignalRendererQuenes = new int[_renderers.Length];
        for (var i = 0; i < _renderers.Length; i++)
        {
            var render = _renderers[i];
            // Accessing material gives the renderer its own material instance, whose name carries
            // an "(Instance)" suffix. That suffix and the space before it are removed, so that for
            // example "Oak (Instance)" becomes "Oak" for the tint lookup.
            _orignalMaterialNames[i] = render.material.name.Replace("(Instance)", string.Empty).Trim();
            render.shadowCastingMode = ShadowCastingMode.Off;
            render.receiveShadows = false;
            render.reflectionProbeUsage = ReflectionProbeUsage.Off;
            render.lightProbeUsage = LightProbeUsage.Off;

            _propertyBlocks[i] = new MaterialPropertyBlock();
            // Existing per-renderer overrides are captured, so the alpha later set on the block is
            // added alongside them.
            render.GetPropertyBlock(_propertyBlocks[i]);
            _orignalShaders[i] = render.material.shader;
            _orignalShaderNames[i] = render.material.shader.name;
            _currentShaderNames[i] = render.material.shader.name;
            _orignalRendererQuenes[i] = render.material.renderQueue;
        }

        _alphaID = Shader.PropertyToID("_Alpha");
        _tintColorID = Shader.PropertyToID("_TintColor");
        // Requires a Renderer on this object itself. The centre is stored in local space so that
        // it can be recomputed after the object moves.
        _centerPointInLocal = transform.InverseTransformPoint(GetComponent<Renderer>()
            .bounds.center);
        _centerPointInWorld = transform.TransformPoint(_centerPointInLocal);
        _transparentShaderName = MonoSingleton<ScenePersistent>.Inst.TransparentShader.name;
    }

    private const float FirstTransparentValue = 0.5f;

    public void Transparent(float alpha)
    {
        // Alpha never drops below 0.2, so even an alpha of 0 leaves the object faintly visible.
        alpha = Mathf.Clamp(alpha, 0.2f, 1f);
        for (var i = 0; i < _renderers.Length; i++)
        {
            var render = _renderers[i];
            if (alpha < 1)
            {
                if (_currentShaderNames[i] != _transparentShaderName)
                {
                    render.material.shader = MonoSingleton<ScenePersistent>.Inst.TransparentShader;
                    _currentShaderNames[i] = _transparentShaderName;
                    var etcCfgData = CfgDataCollection.GetBattlefiledEtcCfgData(true);
                    var transparentColor = etcCfgData.GetTreeTransparentColor(_orignalMaterialNames[i]);
                    //should follow the render queue on the model list, or else will have problem when two tree overlaping
                    render.material.renderQueue = 3000 + i;
                    // The tint is applied only once, at the shader swap, and only when the
                    // configured colour differs from _defaultColor. Alpha, by contrast, is updated
                    // on every call.
                    if (transparentColor != _defaultColor)
                    {
                        render.material.SetColor(_tintColorID, transparentColor);
                    }
                }

                _propertyBlocks[i].SetFloat(_alphaID, alpha);
                render.SetPropertyBlock(_propertyBlocks[i]);
            }
            else if (_currentShaderNames[i] != _orignalShaderNames[i])
            {
                render.material.shader = _orignalShaders[i];
                _currentShaderNames[i] = _orignalShaderNames[i];
                render.material.renderQueue = _orignalRendererQuenes[i];
            }
        }
    }

    private Vector3 CenterPointInWorld
    {
        get
        {
            // The world centre is recalculated only after the transform has moved. Clearing
            // hasChanged here also clears it for any other code that reads that flag.
            if (transform.hasChanged)
            {
                transform.hasChanged = false;
                _centerPointInWorld = transform.TransformPoint(_centerPointInLocal);
            }

            return _centerPointInWorld;
        }
    }

	private void OnWillRenderObject()
	{
		// The fade runs only while the view is following the player.
		if (!TankConsole.Exist() || !TankConsole.Inst.ViewSystem.FollowPlayer)
		{
		    return;
		}
        //Culling to Transparent,CurDistance to Transparent
        var calValues1 = (TankConsole.Inst.TankCamera.transform.position - CenterPointInWorld).sqrMagnitude / MaxDiatanceSqrOfCamera;
		 
		// The camera ratio is the squared distance over MaxDiatanceSqrOfCamera. At 15 units, 225 /
		// 298 ≈ 0.76 is capped to 0.5. At 10 units, 0.34 is kept, so the object gets more
		// transparent as the camera closes in. At 17.3 units or more the ratio is 1 or above,
		// which means opaque.
		if (calValues1 < 1f && calValues1 >= FirstTransparentValue)
			calValues1 = FirstTransparentValue;
		//Culling to Transparent,Tank distance to Transparent
		var calValues2 = (TankConsole.Inst.TankTrans.position - CenterPointInWorld).sqrMagnitude < MaxDiatanceSqrOfTank ? FirstTransparentValue : 1;
		var minValues = Mathf.Min(calValues1, calValues2);
		Transparent(minValues);
    }
}
