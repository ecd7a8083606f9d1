/*
 * Abstract base for page animations. Subclasses implement forward and reverse play and can use the
 * shared Duration, Delay and Ease values, as well as the OnFinish callback.
 */
using UnityEngine;

/// <summary>
///  页面动画控制器
/// </summary>
public abstract class PageTweener : MonoBehaviour
{
    /// <summary>
    /// 从前面播放
    /// </summary>
    public abstract void PlayForward();

    /// <summary>
    /// 从后面播放
    /// </summary>
    public abstract void PlayReverse();

    public System.Action OnFinish;

    protected float Duration = 0.2f;


    protected float Delay;


    /// <summary>
    /// Rises from 0 with a slope of 2 and flattens out at 1, which gives an ease-out shape.
    /// </summary>
    protected AnimationCurve Ease = new AnimationCurve(new Keyframe[]{
		new Keyframe(0,0,2f,2f),
		new Keyframe(1,1,0,0),
	});
}
