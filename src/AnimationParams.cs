/*
 * ScriptableObject asset of tween targets, durations and curves. Each curve starts as a straight
 * line from (0,0) to (1,1), so an untouched asset eases linearly.
 */
using UnityEngine;

/// <summary>
/// Tween targets, durations and curves of the UI and tank effects.
/// </summary>
public class AnimationParams : ScriptableObject
{
    public float ComponentChangeTo = 1f;

    public AnimationCurve ComponentChangeCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

    public float ComponentChangeDuration = 0.5f;

    public float InvincibleTo = 1f;

    public AnimationCurve InvincibleCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

    /// <summary>
    /// Both button scales default to Vector3.one, so button tweens leave the size unchanged until
    /// the asset sets other values.
    /// </summary>
    public Vector3 ButtonOutScale = Vector3.one;

    public float ButtonOutDuration = 0.1f;

    public AnimationCurve ButtonOutCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

    public Vector3 ButtonInScale = Vector3.one;

    public float ButtonInDuration = 0.1f;

    public AnimationCurve ButtonInCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

    public float ChatItemScaleDuration = 0.2f;

    public AnimationCurve ChatItemScaleCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

    public bool ChatItemAnimationEnable = true;

    public AnimationCurve PageAlphaTweenEase = AnimationCurve.Linear(0f, 0f, 1f, 1f);

    /// <summary>
    /// Both page tween delays default to zero, so page tweens start at once unless the asset sets a
    /// delay.
    /// </summary>
    public float PageAlphaTweenDelay;

    public float PageAlphaTweenDuration = 0.2f;

    public AnimationCurve PageScaleTweenEase = AnimationCurve.Linear(0f, 0f, 1f, 1f);

    public float PageScaleTweenDelay;

    public float PageScaleTweenDuration = 0.2f;
}
