/*
 * Scrolls a water material's waves: Awake caches shader property IDs and sets a scale vector built
 * from WaveScale, then each Update derives per-component offsets from level time, WaveSpeed and
 * that scale, and writes them to _WaveOffset.
 */
using System;

using UnityEngine;

// Water control script to control the waves.
[ExecuteInEditMode]
public class WaterControl : MonoBehaviour
{
	public Material Mat;
	public Vector4 WaveSpeed;
	public float WaveScale;


	private int _waveScale4ID;
	private int _waveOffsetID;
	private Vector4 _waveScale4;



	private void Awake()
	{
		_waveOffsetID = Shader.PropertyToID("_WaveOffset");
		_waveScale4ID = Shader.PropertyToID("_WaveScale4");
		// The last two components are reduced, so a WaveScale of 10 gives (10, 10, 4, 4.5).
		_waveScale4 = new Vector4(WaveScale, WaveScale, WaveScale*0.4f, WaveScale*0.45f);
		if(Mat){
			Mat.SetVector(_waveScale4ID, _waveScale4);
		}
	}

	private void Update()
	{
	    if (!Mat) return;
		
	    double t = Time.timeSinceLevelLoad/20.0;
	    // IEEERemainder wraps each offset into [-0.5, 0.5], so values stay small as time grows.
	    var waveOffset = new Vector4(
	        (float) Math.IEEERemainder(WaveSpeed.x*_waveScale4.x*t, 1.0),
	        (float) Math.IEEERemainder(WaveSpeed.y*_waveScale4.y*t, 1.0),
	        (float) Math.IEEERemainder(WaveSpeed.z*_waveScale4.z*t, 1.0),
	        (float) Math.IEEERemainder(WaveSpeed.w*_waveScale4.w*t, 1.0)
	        );

	    Mat.SetVector(_waveOffsetID, waveOffset);
	}

}
