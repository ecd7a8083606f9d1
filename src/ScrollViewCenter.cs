/*
 * Coroutine helper that tweens one shared ScrollRect so that the child at a given index comes into
 * view. Callers must set the static ScrollRect first. Center waits Delay seconds, reads the
 * current normalized position, clamps the index to the child range and maps it to a normalized
 * target. It then starts a DOTween tween lasting Duration seconds that feeds UpdateValue. Only one
 * tweener is kept, and a running one is killed before a new one starts.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public static class ScrollViewCenter
{
	public static ScrollRect ScrollRect;//该工具没有写自动获取ScrollRect的方法，需要需求时进行扩展
	
	/// <summary>
	/// The OnKill callback clears this field, so a non-null value means a tween has not yet been
	/// killed.
	/// </summary>
	private static Tweener _tweener; 

	public static float Duration = 0.5f; //滑动效果的持续时间
    public static float Delay = 0.2f; //滑动前延迟的时间
	public static IEnumerator Center(int index)
	{
		if (ScrollRect != null)
		{
            //当scrollview里的一些具体item发生变化时该函数会调用外面扩展的等待效果，因此这里宜停留至少100ms
            yield return Yielders.GetWaitForSeconds(Delay);

            // Read once: the tween's getter returns this start value rather than reading the
            // ScrollRect again.
            float currentPosition = ScrollRect.vertical
                ? ScrollRect.verticalNormalizedPosition
                    : ScrollRect.horizontalNormalizedPosition;

            // With no children nothing is tweened, though the delay has already passed.
            if(ScrollRect.content.childCount > 0)
            {
                index = Mathf.Clamp(index, 0, ScrollRect.content.childCount - 1);

                // Vertically, normalised position 1 is the top, so index 0 maps to 1 and the last maps to 0;
                // with 5 children index 1 gives 0.75. Horizontally, 0 is the left end, so index 0 maps to 0.
                float progress = ScrollRect.content.childCount > 1
                    ? (ScrollRect.vertical
                        ? 1 - index / (ScrollRect.content.childCount - 1f)
                        : index / (ScrollRect.content.childCount - 1f))
                    : (ScrollRect.vertical ? 1f : 0f);

                if (_tweener != null && _tweener.IsPlaying())
                {
                    _tweener.Kill();
                }

                _tweener = DOTween.To(() => currentPosition, 
                    UpdateValue, progress, Duration)
                    .SetAutoKill(true).OnKill(() => { _tweener = null; });
            }
		}
    }

    /// <summary>
    /// The tweened value goes to the vertical position when the rect scrolls vertically. Otherwise
    /// it goes to the horizontal position, and only if horizontal scrolling is on.
    /// </summary>
    private static void UpdateValue(float newPosition)
    {
        if (ScrollRect != null)
        {
            if (ScrollRect.vertical)
            {
                ScrollRect.verticalNormalizedPosition = newPosition;
            }
            else
            {
                if (ScrollRect.horizontal)
                {
                    ScrollRect.horizontalNormalizedPosition = newPosition;
                }
            }
        }
    }
}
