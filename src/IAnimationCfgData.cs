/*
 * Animation tuning read from config, each effect given as a target value or scale, a duration or
 * delay, and an easing AnimationCurve. Groups cover component change, invincibility, button out
 * and in, chat item scaling with an enable flag, and page alpha and scale tweens.
 */
using UnityEngine;

public interface IAnimationCfgData : ICfgData
{
    float ComponentChangeTo { get; }

    AnimationCurve ComponentChangeCurve { get; }

    float ComponentChangeDuration { get; }

    float InvincibleTo { get; }

    AnimationCurve InvincibleCurve { get; }

    Vector3 ButtonOutScale { get; }

    float ButtonOutDuration { get; }

    AnimationCurve ButtonOutCurve { get; }

    Vector3 ButtonInScale { get; }

    float ButtonInDuration { get; }

    AnimationCurve ButtonInCurve { get; }

    float ChatItemScaleDuration { get; }

    AnimationCurve ChatItemScaleCurve { get; }

    bool ChatItemAnimationEnable { get; }

    AnimationCurve PageAlphaTweenEase { get; }

    float PageScaleTweenDelay { get; }

    float PageScaleTweenDuration { get; }

    AnimationCurve PageScaleTweenEase { get; }

    float PageAlphaTweenDelay { get; }

    float PageAlphaTweenDuration { get; }
}
