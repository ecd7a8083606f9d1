/*
 * Flashes EffetcImage when the player's tank loses health. The object shows the image at full
 * white, fades it out over HitEffectDuration, hides itself when the fade ends, and broadcasts
 * ShakeCamera. The listener is added in Awake and removed only in OnDestroy, so hits are still
 * heard while the object is hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HitEffectMgr : MonoBehaviour
{
	public Image EffetcImage;
	public float HitEffectDuration = 3.5f;

	private Tween _effectTween;

	private void Awake()
	{
		gameObject.SetActive (false);
		Messenger<int, int, float, bool>.AddListener ("DecreaseHp", OnDecreaseHp);
	}

	private void OnDestroy()
	{
		Messenger<int, int, float, bool>.RemoveListener ("DecreaseHp", OnDecreaseHp);
	}

	private void OnDecreaseHp(int actorNr, int attackActorNr, float decreaseHp, bool isAlive)
	{
		if (!TankConsole.Inst.CanUIOrOtherUpdate ())
		{
			return;
		}
		if (actorNr == BattlefieldMgr.Inst.PlayerTank.ActorNr)
		{
			gameObject.SetActive (true);
			EffetcImage.color = Color.white;
			if (_effectTween == null)
			{
				// Kept alive with SetAutoKill(false), so later hits restart the same fade.
				_effectTween = EffetcImage.DOFade (0, HitEffectDuration).SetAutoKill (false).OnComplete(() =>
				{
					gameObject.SetActive(false);
				});
			}
			else
			{
				_effectTween.Restart ();
			}
			Messenger.Broadcast ("ShakeCamera");
		}
	}
}
