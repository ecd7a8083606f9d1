/*
 * Builds one DOTween tweener in Awake that moves a Vector3 from From to To, logs every
 * intermediate value and each lifecycle callback, and starts paused. Two inspector buttons replay
 * it forward or backward. Auto-kill is off, so the same tweener outlives completion and can be
 * reused. OnKill clears the field, after which both buttons only log.
 */
using DG.Tweening;
using UnityEngine;

public class TweenerTest : MonoBehaviour
{
	private Tweener _scaleTweener;

	/// <summary>
	/// 当动画结束后
	/// </summary>
	public System.Action OnFinish;

	/// <summary>
	/// 动画时长
	/// </summary>
	public float Duration = 1;

	/// <summary>
	/// 动画曲线
	/// </summary>
	public AnimationCurve Ease = AnimationCurve.Linear(0, 0, 1, 1);

	/// <summary>
	/// 起始节点
	/// </summary>
	public Vector3 From = Vector3.one;

	/// <summary>
	/// 延迟多久播放
	/// </summary>
	public float Delay;

	/// <summary>
	/// 最终节点
	/// </summary>
	public Vector3 To = Vector3.one;

	private void Awake()
	{
		// To, Duration, Delay and Ease are read once here, so editing them after Awake does not
		// change this tweener.
		_scaleTweener = DOTween.To(() => From, UpdateScale, To, Duration)
			.SetDelay(Delay)
			.SetEase(Ease)
			.SetAutoKill(false)
			.OnComplete(() =>
			{
				Debug.Log($"OnComplete");
				if (OnFinish != null)
				{
					OnFinish();
				}
			})
			.OnKill(() =>
			{
				Debug.Log($"OnKill");
				_scaleTweener = null;
			})
			.OnPlay(() => { Debug.Log($"OnPlay"); })
			.OnStart(() => { Debug.Log($"OnStart"); })
			.OnPause(() => { Debug.Log($"OnPause"); })
			;

		_scaleTweener.Pause();
	}

	private void UpdateScale(Vector3 scale)
	{
		Debug.Log(scale);
	}

	[InspectorButton()]
	public void PlayForward()
	{
		if (_scaleTweener != null)
		{
			if (_scaleTweener.IsPlaying())
			{
				Debug.Log($"IsPlayer");
			}

			// Restart(true) replays from the start and honours Delay again.
			_scaleTweener.Restart(true);
		}
		else
		{
			Debug.Log($"IS Null");
		}
	}

	[InspectorButton()]
	public void PlayReverse()
	{
		if (_scaleTweener != null)
		{
			if (_scaleTweener.IsPlaying())
			{
				// A tween that is still running is first jumped to its end, so reversing mid-play
				// snaps to To before heading back.
				_scaleTweener.Complete();
			}

			_scaleTweener.PlayBackwards();
		}
		else
		{
			Debug.Log($"IS Null");
		}
	}
}
