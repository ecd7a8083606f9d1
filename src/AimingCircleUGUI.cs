/*
 * Draws a ring of UI dots around the aim point, with a radius that follows the tank's current
 * spread. Awake clones Dot into DotNum images and sets Progress to 1. Once TankConsole systems are
 * booted, each Update takes the camera-to-aim distance times CurrentTPM and projects that radius
 * to the screen. It scales the result to UI units and by AnimingCircleModulus, then passes it to
 * UpdateCircle. UpdateCircle clamps the radius to 25–500, eases toward it and places half of the
 * dots per call. It also plays a sound when the spread returns from its maximum to its minimum.
 */
using UnityEngine.UI;
using UnityEngine;
using System;

public class AimingCircleUGUI : MonoBehaviour {

    public GameObject Dot;

    private Image[] _dots;

    public bool clockWise = false;

    [InspectorReadOnly(InspectorDiplayMode.DisplayOnly)]
    public float RadiusInScene;

    public float AnimingCircleModulus = 5f;

    [Header("瞄准点数量")]
    [Range(10, 36)]
    public int DotNum = 32;

    private float _radius;

    private Threshold RadiusThreshold = new Threshold { Min = 25, Max = 500 };

    private void Awake() {
		MakeCircle();

        Progress = 1;
    }

    /// <summary>
    /// Slot 0 reuses Dot itself and slots 1 to DotNum-1 are clones parented under this transform;
    /// without a Dot the array stays all null.
    /// </summary>
    private void MakeCircle() {
        _dots = new Image[DotNum];
        if (Dot != null) {
            _dots[0] = Dot.GetComponent<Image>();
			for (int i = 1; i < DotNum; i++) {
				GameObject EventGo = GameObject.Instantiate(Dot, transform);
				if (EventGo != null) {
					EventGo.name = "Dot_" + i;
					_dots[i] = EventGo.GetComponent<Image>();
				}

			}
        }
    }

    [InspectorButton]
    private void UpdateCircle(float newRadius) {

        newRadius = RadiusThreshold.Clamp(newRadius);

        if (Mathf.Abs(newRadius - _radius) < 0.001) {
            return;
        }

        // Moves halfway each call, so from 100 toward 200 the radius becomes 150 and the ring
        // eases over several frames.
        _radius = Mathf.Lerp(_radius, newRadius, 0.5f);

        // Only half the dots are placed per call, continuing from lastHandleDotsIdx; with 32 dots
        // each call moves 16, and two calls cover the ring.
        int halfNum = Mathf.CeilToInt(_dots.Length * 0.5f);
        for (int k = 0; k < halfNum; k++) {
            lastHandleDotsIdx = lastHandleDotsIdx % _dots.Length;
            int i = lastHandleDotsIdx;
            lastHandleDotsIdx++;

            Image dot = _dots[i];
            if (dot == null) {
                continue;
            }

            // Dot i sits i × 360/DotNum degrees from 180, going the other way when clockWise; with
            // 32 dots, dot 8 is at 270, or at 90 when clockWise.
            float angle = clockWise ? 180 -i * (360f / DotNum) : i * (360f / DotNum) + 180;
            float XArcSin = _radius * Mathf.Cos(angle * Mathf.Deg2Rad);
			float YArcSin = _radius * Mathf.Sin(angle * Mathf.Deg2Rad);

				dot.rectTransform.anchoredPosition = new Vector2(XArcSin, YArcSin);
				// Dot size follows the clamped target radius: 25 gives round(158.5 / 31.5) = 5 and
				// 500 gives round(633.5 / 31.5) = 20.
				dot.rectTransform.sizeDelta =
					Vector2.one * Mathf.RoundToInt((newRadius + 133.5f) / 31.5f);
		}

        // More than 5 seconds after LastBuildTime, reaching the post-rotation maximum TPM arms the
        // clip, and it plays once when TPM comes back within Fac_TpmEqual of the minimum.
        if (MonoSingleton<TankConsole>.Inst.SystemsBooted) {
            if (Time.time - MonoSingleton<TankConsole>.Inst.LastBuildTime > 5f) {
                float MinTPM = MonoSingleton<TankConsole>.Inst.FireCalibrateSystem.MinTPM;
                float MaxTPM = MonoSingleton<TankConsole>.Inst.FireCalibrateSystem.MaxTPMAfterTurretRotate;
                float CurTPM = MonoSingleton<TankConsole>.Inst.CurrentTPM;
                if (Mathf.Abs(CurTPM - MaxTPM) < 0.001) {
                    playSightConvergenceClip = true;
                }
                if (playSightConvergenceClip && (Mathf.Abs(MinTPM - CurTPM) < Fac_TpmEqual)) {
                    playSightConvergenceClip = false;
                    AudioHelper.PlayUIClip("SightConvergence");
                }
            }
        }
    }

    static float Fac_TpmEqual = 0.001f;

    private bool playSightConvergenceClip;

    private int lastHandleDotsIdx = 0;

    private void Update(){

        if (!(MonoSingleton<TankConsole>.Inst.SystemsBooted)) {
            return;
        }

        RadiusInScene = Vector3.Distance(MonoSingleton<TankConsole>.Inst.TankCamera.transform.position, MonoSingleton<TankConsole>.Inst.AimingPoint) * MonoSingleton<TankConsole>.Inst.CurrentTPM;
        Vector2 center = MonoSingleton<TankConsole>.Inst.TankCamera.WorldToScreenPoint(MonoSingleton<TankConsole>.Inst.AimingPoint);
        Vector2 to = MonoSingleton<TankConsole>.Inst.TankCamera.WorldToScreenPoint(MonoSingleton<TankConsole>.Inst.AimingPoint
        + (MonoSingleton<TankConsole>.Inst.TankCamera.transform.up).normalized * RadiusInScene);
        float rad = (to - center).magnitude * MonoSingleton<ScreenHelper>.Inst.ScreenToUIScale;
        UpdateCircle(rad * AnimingCircleModulus);

    }

    private void OnDrawGizmosSelected() {
        if (!MonoSingleton<TankConsole>.Exist() || !MonoSingleton<TankConsole>.Inst.SystemsBooted) {
            return;
        }

        Gizmos.color = Color.blue;
        Gizmos.DrawSphere(MonoSingleton<TankConsole>.Inst.AimingPoint, RadiusInScene);

    }

    //处在最大和最小范围的进度
    private float _progress;


    /// <summary>
    /// Values are clamped to 0..1, and a value equal to the current one is ignored. Dots whose
    /// share i/length is below the value turn yellow and the rest red, e.g. 32 dots at 0.5 give
    /// yellow dots 0–15; at 1 every dot turns green.
    /// </summary>
    public float Progress {
        set {
            if (Mathf.Approximately(_progress, value)) {
                return;
            }
            _progress = value;

            _progress = Mathf.Clamp01(_progress);

            for (int i = 0; i < _dots.Length; i++) {
                if (((float)i / _dots.Length) < _progress) {
                    _dots[i].color = Color.yellow;
                }
                else {
                    _dots[i].color = Color.red;
                }

                if (Mathf.Approximately(_progress, 1)) {
                    _dots[i].color = Color.green;
                }
            }
        }
    }
}
