/*
 * Input field that scales its target graphic when pressed: pointer down plays the forward tween
 * from From to To along with a click sound, and pointer up plays the reverse tween back. Starting
 * either tween first completes the other if it is still playing. Nothing happens while the field
 * is not interactable or has no target graphic.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ScaleInputField : InputField
{

    public AnimationCurve ForwardEase = AnimationCurve.Linear(0, 0, 1, 1);
    /// <summary>
    /// The 0.7 key reaches 2 and overshoots From: with the defaults the scale there is 0.9 + 2 ×
    /// 0.1 = 1.1 before it settles at 1.
    /// </summary>
    public AnimationCurve ReverseEase = new AnimationCurve(new Keyframe(0, 0, 2, 2), new Keyframe(0.7f, 2, 0.02159632f, 0.02159632f), new Keyframe(1, 1, 0, 0));

    public Vector3 From = Vector3.one;

    public Vector3 To = new Vector3(0.9f, 0.9f, 0.9f);

    public float ForwardDuration = 0.15f;
    public float ReverseDuration = 0.05f;
    public float Delay;

    private Tween _reverseTweener;
    private Tween _forwardTweener;

    public override void OnPointerUp(UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        PlayReverse();
    }

    public override void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        PlayForward();
        AudioHelper.PlayUIClip("BtnClick");
    }


    public void PlayReverse()
    {
        if (interactable && targetGraphic != null)
        {
            if (_forwardTweener != null && _forwardTweener.IsPlaying())
            {
                _forwardTweener.Complete();
            }
            if (_reverseTweener == null)
            {
                // The getter returns a fixed start value, so each play begins at To rather than at
                // the current scale. Auto-kill is on only in the editor; elsewhere the tween is
                // kept and restarted, and OnKill clears the field so the next call builds a new
                // tween.
                _reverseTweener = DOTween.To(() => To, UpdateValue, From, ForwardDuration).SetDelay(Delay).SetEase(ReverseEase).SetAutoKill(Application.isEditor)
                    .OnComplete(delegate
                    {
                    })
                    .OnKill(() =>
                    {
                        _reverseTweener = null;
                    });
            }
            else
            {
                _reverseTweener.Restart();
            }
        }
    }

    public void PlayForward()
    {
        if (interactable && targetGraphic != null)
        {
            if (_reverseTweener != null && _reverseTweener.IsPlaying())
            {
                _reverseTweener.Complete();
            }
            if (_forwardTweener == null)
            {
                _forwardTweener = DOTween.To(() => From, UpdateValue, To, ReverseDuration).SetDelay(Delay).SetEase(ForwardEase).SetAutoKill(Application.isEditor)
                    .OnComplete(delegate
                    {
                    })
                    .OnKill(() =>
                    {
                        _forwardTweener = null;
                    });
            }
            else
            {
                _forwardTweener.Restart();
            }
        }
    }

    private void UpdateValue(Vector3 newValue)
    {
        targetGraphic.rectTransform.localScale = newValue;
    }
    
}
