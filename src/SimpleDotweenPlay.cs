/*
 * A boolean binding that replays DOTween tweens on target each time the bound value becomes true
 * while this object is active in the hierarchy. It rewinds them first, then restarts either every
 * tween on target or only those matching id.
 */
using UnityEngine;
using DG.Tweening;


public class SimpleDotweenPlay : UIBinding.BooleanBinding 
{
	public GameObject target;
	public string id = string.Empty;

	public override void Start ()
	{
		IgnoreChanges = false;

		base.Start ();
	}
	protected override void ApplyNewValue (bool newValue)
	{
		if(gameObject.activeInHierarchy && newValue)
		{		
			DOTween.Rewind(target, true);

			if(string.IsNullOrEmpty(id))
			{
				DOTween.Restart(target, true, -1); 			
			}
			else
			{
				DOTween.Restart(target, id, true, -1);
			}

		}

	}
}
