/*
 * Shows or hides its game object from a bound boolean, scaling up from zero when shown and scaling
 * down to zero before deactivating when hidden.
 */
using UIBinding;
using UnityEngine;
using DG.Tweening;

public class ActiveAnimBinding : BooleanBinding {

    public float duration = 0.5f;
    public AnimationCurve curve = AnimationCurve.Linear(0, 0, 1, 1);

    protected override void ApplyNewValue(bool newValue)
    {
        if (newValue)
        {
            // Stops a running hide tween so its OnComplete cannot deactivate the object after it
            // is shown again.
            transform.DOKill();
            gameObject.SetActive(true);
            DOTween.To(() => 0f, x => transform.localScale = Vector3.one * x, 1f, duration).SetEase(curve).SetAutoKill(true);
        }
        else
        {
            transform.DOScale(0, duration).SetEase(curve).SetAutoKill(true).OnComplete(() =>
            {
                gameObject.SetActive(false);
            });
        }
    }

}
