/*
 * Animates a page's local scale through the DoTweenPageTweener base; Awake takes delay, duration
 * and ease from the animation config.
 */
using UnityEngine;

public class PageScaleTweener : DoTweenPageTweener
{
    private void Awake()
    {
        IAnimationCfgData animationCfgData = CfgDataCollection.GetAnimationCfgData(true);
        this.Delay = animationCfgData.PageScaleTweenDelay;
        this.Duration = animationCfgData.PageScaleTweenDuration;
        this.Ease = animationCfgData.PageScaleTweenEase;
    }

    protected override void UpdateValue(Vector3 newValue)
    {
        this.transform.localScale = newValue;
    }

    /// <summary>
    /// Sets a shrink from 110% to normal size over 0.2 seconds with no delay; Ease keeps its
    /// current value.
    /// </summary>
    public void Reset()
    {
        this.From = new Vector3(1.1f, 1.1f, 1.1f);
        this.To = new Vector3(1f, 1f, 1f);
        this.Delay = 0.0f;
        this.Duration = 0.2f;
    }
}
