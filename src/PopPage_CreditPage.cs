/*
 * Shows a credits label built from the display version and the current year. It scrolls the label
 * by tweening its anchored y position upward from 0 and hides the page when the scroll ends. The
 * tween is built on the first showing and restarted on later ones.
 */
using System;
using System.Collections;
using System.Diagnostics;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;

public class PopPage_CreditPage : AbstractPage
{
	public string Label
	{
		get
		{
			return this._privateLabelProperty.GetValue();
		}
		set
		{
			this._privateLabelProperty.SetValue(value);
		}
	}

	public virtual void OnTapClose()
	{
		base.Hide();
	}

	public override void OnCreate()
	{
		DateTime now = DateTime.Now;
		this.Label = LanguageManager.GetValue("CreditMsg", new object[]
		{
			GameConfig.DisplayVersion,
			now.Year
		});
	}

	public override void OnBringIn()
	{
		base.StartCoroutine(this.Play());
	}

	[DebuggerHidden]
	private IEnumerator Play()
	{
		// Waits until the end of the frame before reading sizes from the RectTransforms below.
		yield return Yielders.EndOfFrame;
		if (this._labelTweener != null)
		{
			this._labelTweener.Restart(true, -1f);
		}
		else
		{
			float num = base.GetComponentInParent<Canvas>().GetComponent<RectTransform>().sizeDelta.y;
			// Example: a canvas height of 1080 and a label height of 2000 give an end value of
			// 3080, covered linearly over Duration seconds after Delay.
			float endValue = this.LabelTrans.sizeDelta.y + num;
			// Auto-kill is on only in the editor; elsewhere the finished tween is kept so the
			// Restart branch can reuse it. OnKill clears the field so that a killed tween gets
			// rebuilt.
			this._labelTweener = DOTween.To(() => { return 0f; }, new DOSetter<float>(this.UpdateValue), endValue, this.Duration).SetDelay(this.Delay).SetEase(Ease.Linear).SetAutoKill(Application.isEditor).OnComplete(new TweenCallback(this.Hide)).OnKill(delegate
			{
				this._labelTweener = null;
			});
		}
		yield break;
	}

	public override void OnDismiss()
	{
		if (this._labelTweener != null && this._labelTweener.IsPlaying())
		{
			this._labelTweener.Complete();
		}
	}

	private void UpdateValue(float newValue)
	{
		this.LabelTrans.anchoredPosition = new Vector2(0f, newValue);
	}

	private readonly UIBinding.Property<string> _privateLabelProperty = new UIBinding.Property<string>();

	public RectTransform LabelTrans;

	private Tween _labelTweener;

	public float Duration = 20f;

	public float Delay;
}
