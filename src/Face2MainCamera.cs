/*
 * Keeps this object turned toward the main camera each frame; 0.1 seconds after Start it clones
 * itself as a child tilted 90 degrees about X, removes this script from the clone and hides its
 * own renderer, so only the tilted copy shows.
 */
using System;
using UnityEngine;

public class Face2MainCamera : MonoBehaviour
{
	private Transform trans;

	private void Awake()
	{
		trans = base.transform;
	}

	private void Start()
	{
		Invoke("Init", 0.1f);
	}

	private void Init()
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(base.gameObject);
		gameObject.transform.parent = trans.parent;
		gameObject.transform.localScale = trans.localScale;
		gameObject.transform.position = trans.position;
		gameObject.transform.rotation = trans.rotation;
		gameObject.transform.Rotate(new Vector3(90f, 0f, 0f));
		Face2MainCamera component = gameObject.GetComponent<Face2MainCamera>();
		if (component != null)
		{
			// Stops the clone from running Init and cloning itself again.
			UnityEngine.Object.Destroy(component);
		}
		gameObject.transform.parent = trans;
		Renderer component2 = trans.GetComponent<Renderer>();
		if (component2 != null)
		{
			component2.enabled = false;
		}
	}

	private void Update()
	{
		if (trans != null && Camera.main != null)
		{
			trans.LookAt(Camera.main.transform);
		}
	}
}
