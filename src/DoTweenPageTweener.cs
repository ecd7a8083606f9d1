using UnityEngine;
using DG.Tweening;

/// <summary>
/// Page animation that tweens one Vector3 from From to To (To to From when played in reverse)
/// after Delay, over Duration, along the Ease curve, and calls OnFinish at the end.
/// </summary>
public abstract class DoTweenPageTweener : PageTweener
{
    [SerializeField]
    protected Vector3 From;

    [SerializeField]
    protected Vector3 To;

    private Tweener _tweener;

    public override void PlayForward()
    {
        Play(From, To);
    }

    public override void PlayReverse()
    {
        Play(To, From);
    }

    private void Play(Vector3 from, Vector3 to)
    {
        if (_tweener != null)
        {
            _tweener.Kill();
        }

        Vector3 value = from;
        UpdateValue(value);
        _tweener = DOTween.To(() => value, v =>
            {
                value = v;
                UpdateValue(v);
            }, to, Duration)
            .SetDelay(Delay)
            .SetEase(Ease)
            .OnComplete(Finish);
    }

    private void Finish()
    {
        _tweener = null;
        if (OnFinish != null)
        {
            OnFinish();
        }
    }

    protected abstract void UpdateValue(Vector3 newValue);
}
