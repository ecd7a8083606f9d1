/*
 * Fades a page's CanvasGroup by applying the z component of the tweened Vector3 as its alpha, with
 * delay, duration and ease read from animation config in Awake.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(CanvasGroup))]
public class PageAlphaTweener : DoTweenPageTweener
{
    private CanvasGroup _canvasGroup;

    void Awake()
    {
        Delay = CfgDataCollection.GetAnimationCfgData(true).PageAlphaTweenDelay;
        Duration = CfgDataCollection.GetAnimationCfgData(true).PageAlphaTweenDuration;
        Ease = CfgDataCollection.GetAnimationCfgData(true).PageAlphaTweenEase;

        _canvasGroup = GetComponent<CanvasGroup>();
    }

    protected override void UpdateValue(Vector3 newValue)
    {
        _canvasGroup.alpha = newValue.z;
    }

    /// <summary>
    /// Inspector defaults fade in from 0 to 1 over 0.2 s; at runtime Awake replaces the delay and
    /// duration.
    /// </summary>
    public void Reset()
    {
        From = new Vector3(0, 0, 0);
        To = new Vector3(1, 1, 1);
        Delay = 0;
        Duration = 0.2f;
    }
}
