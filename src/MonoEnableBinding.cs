/*
 * Turns the chosen MonoBehaviour on or off to match the bound boolean, and does nothing when none
 * is assigned.
 */
using UnityEngine;
using DG.Tweening;

using UIBinding;

public class MonoEnableBinding : BooleanBinding
{
	public MonoBehaviour MonoBehaviour;

	protected override void ApplyNewValue(bool newValue)
	{
		if(MonoBehaviour != null)
		{
			MonoBehaviour.enabled = newValue;
		}
	}
}
