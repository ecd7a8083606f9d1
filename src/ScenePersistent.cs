/*
 * A singleton holding a shader and a parent transform assigned in the Inspector; Construct and
 * Release do nothing.
 */
using UnityEngine;

public class ScenePersistent : MonoSingleton<ScenePersistent>
{
	public Shader TransparentShader;
	public Transform BrokenParent;

	protected override void Construct ()
	{
	}

	protected override void Release ()
	{
	}
}
