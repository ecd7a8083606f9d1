using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Vertical scrolling of a ScrollRect to one of its rows.
/// </summary>
public static class ScrollEx
{
    public static float Height(this RectTransform rt)
    {
        return rt.rect.height;
    }

    /// <summary>
    /// The centre of the widget's rect in world space.
    /// </summary>
    public static Vector3 GetWidgetWorldPoint(RectTransform rt)
    {
        return rt.TransformPoint(rt.rect.center);
    }

    /// <summary>
    /// Scrolls so that the row's top edge ends offset units below the viewport's top edge, within
    /// the content's range, over smoothTime seconds after delay seconds. The coroutine runs on the
    /// ScrollRect, so it can be waited on.
    /// </summary>
    public static Coroutine ScrollRow(ScrollRect scroll, RectTransform row, float smoothTime = 0.5f, float offset = 0f, float delay = 0f)
    {
        return scroll.StartCoroutine(DoScrollRow(scroll, row, smoothTime, offset, delay));
    }

    private static IEnumerator DoScrollRow(ScrollRect scroll, RectTransform row, float smoothTime, float offset, float delay)
    {
        if (delay > 0f)
        {
            yield return new WaitForSeconds(delay);
        }

        RectTransform viewport = scroll.viewport != null ? scroll.viewport : scroll.transform as RectTransform;
        float hidden = ViewportHeightOf(viewport, scroll.content) - viewport.rect.height;
        if (hidden <= 0f)
        {
            yield break;
        }

        // A row moved up by d units (content moved up) lowers the normalized position by d / hidden.
        float rowTop = ViewportTopOf(viewport, row);
        float move = viewport.rect.yMax - offset - rowTop;
        float from = scroll.verticalNormalizedPosition;
        float to = Mathf.Clamp01(from - move / hidden);

        float time = 0f;
        while (time < smoothTime)
        {
            time += Time.deltaTime;
            scroll.verticalNormalizedPosition = Mathf.Lerp(from, to, Mathf.SmoothStep(0f, 1f, time / smoothTime));
            yield return null;
        }
        scroll.verticalNormalizedPosition = to;
    }

    private static float ViewportTopOf(RectTransform viewport, RectTransform rt)
    {
        var corners = new Vector3[4];
        rt.GetWorldCorners(corners);
        return viewport.InverseTransformPoint(corners[1]).y;
    }

    private static float ViewportHeightOf(RectTransform viewport, RectTransform rt)
    {
        var corners = new Vector3[4];
        rt.GetWorldCorners(corners);
        return viewport.InverseTransformPoint(corners[1]).y - viewport.InverseTransformPoint(corners[0]).y;
    }
}
