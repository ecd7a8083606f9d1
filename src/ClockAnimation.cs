/*
 * While enabled, turns a RectTransform by Vector3 (90 degrees about z by default) every StepTime
 * seconds in an endless incremental loop. When disabled, it pauses the tween and zeroes the
 * rotation.
 */
using DG.Tweening;
using UnityEngine;

public class ClockAnimation : MonoBehaviour
{
    public RectTransform rectTransform;
    public bool IsUse = true;
    public Vector3 Vector3 = new Vector3(0, 0, 90);
    public float StepTime = 0.5f;
    public Ease ease = Ease.OutBounce;
    private Tween Tween;

    public void OnDisable()
    {
        if (IsUse)
        {
            Tween.Pause();
            rectTransform.localRotation = Quaternion.Euler(0, 0, 0);
        }
    }
    public void OnEnable()
    {
        if (IsUse)
        {
            Tween = rectTransform.DOLocalRotate(Vector3, StepTime).SetLoops(-1, LoopType.Incremental).SetEase(ease);
        }
    }
}
