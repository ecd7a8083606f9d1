/*
 * Declares a Unity component that adds no fields or behaviour.
 */
using UnityEngine;

public class DrawColliders : MonoBehaviour {
	/// <summary>
	/// Empty; behaves the same as the implicit parameterless constructor.
	/// </summary>
	public DrawColliders() {
	}
}
