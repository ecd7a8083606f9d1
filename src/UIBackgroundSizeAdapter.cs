/*
 * Resizes a RectTransform so an image of originalSize covers a target area while keeping its
 * aspect ratio. The target is either fixedSize or the canvas size from CanvasScalerController.
 * Sizing reruns on Start and on every enable.
 */
using UnityEngine;

public class UIBackgroundSizeAdapter : MonoBehaviour
{
    public RectTransform rect;
    [Header("是否使用固定尺寸")]
    public bool useFixedSize = false;
    [Header("背景图片原始尺寸")]
    public Vector2 originalSize = Vector2.one;
    [Header("只有在 useFixedSize 尺寸的时候才有效")]
    public Vector2 fixedSize = Vector2.one;

    void Start()
    {
        AdapteSize();
    }

    private void OnEnable()
    {
        AdapteSize();
    }

    /// <summary>
    /// 执行尺寸适配
    /// </summary>
    public void AdapteSize()
    {
        float width = 1f;
        float height = 1f;
        if (useFixedSize)
        {
            width = fixedSize.x;
            height = fixedSize.y;
        }
        else
        {
            // On any screen other than exactly 16:9, one of these exceeds its 1920 or 1080
            // reference.
            width = CanvasScalerController.ActiveWidth;
            height = CanvasScalerController.ActiveHeight;
        }
        Vector2 screenActiveSize = new Vector2(width, height);

        float adaptScale = CalcAdaptScale(screenActiveSize, originalSize);
        SetSize(adaptScale);
    }

    /// <summary>
    /// Sets the size.
    /// </summary>
    private void SetSize(float scale)
    {
        // Rounds up, so the result never falls short by a fraction: 1316.25 becomes 1317.
        int x = Mathf.CeilToInt(originalSize.x * scale);
        int y = Mathf.CeilToInt(originalSize.y * scale);
        if (rect != null)
        {
            Vector2 size = new Vector2(x, y);
            rect.sizeDelta = size;
        }
    }

    /// <summary>
    /// 计算自适应缩放比
    /// 满足：
    /// min(deltaScaleX,deltaScaleY)>=1
    /// max(deltaScaleX,deltaScaleY is min)
    /// </summary>
    /// <param name="screenActiveSize">屏幕活动区域大小</param>
    /// <param name="itemOriginalSize">需要缩放的物体尺寸</param>
    /// <returns>自适应缩放比</returns>
    public static float CalcAdaptScale(Vector2 screenActiveSize, Vector2 itemOriginalSize)
    {
        float screenWidth = screenActiveSize.x;
        float screenHeight = screenActiveSize.y;
        float itemWidth = itemOriginalSize.x;
        float itemHeight = itemOriginalSize.y;

        // Every branch below yields the larger of the two ratios, a cover fit that fills both
        // sides and overflows in at most one. Example: a 2340x1080 area with a 1920x1080 item
        // gives 1.21875 and 1.0, so the scale is 1.21875 and the item becomes 2340x1317.
        float scaleWidth = screenWidth / itemWidth;
        float scaleHeight = screenHeight / itemHeight;

        float adaptScale = 1;
        if (itemWidth >= screenWidth && itemHeight >= screenHeight)
        {
            adaptScale = Mathf.Max(scaleWidth, scaleHeight);
        }
        else if (itemWidth < screenWidth && itemHeight < screenHeight)
        {
            adaptScale = Mathf.Max(scaleWidth, scaleHeight);
        }
        else if (itemWidth >= screenWidth && itemHeight < screenHeight)
        {
            adaptScale = scaleHeight;
        }
        else if (itemWidth < screenWidth && itemHeight >= screenHeight)
        {
            adaptScale = scaleWidth;
        }
        else
        {
            adaptScale = Mathf.Max(scaleWidth, scaleHeight);
        }

        return adaptScale;
    }
}
