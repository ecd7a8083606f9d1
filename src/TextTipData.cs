/*
 * Drives one floating tip. Create finds the components, clamps the start progress, builds the
 * curves if needed, and makes two paused tweens that each run from the current progress up to 1
 * over moveTime + keepTime. Restart then sets the text and replays both tweens. Only the alpha
 * tween calls TweenerUpdate, which applies both progress values to the alpha and the height.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 动画数据类
/// </summary>
public class TextTipData : MonoBehaviour
{
    private Tweener moveTweener;
    private Tweener alphaTweener;
    
    public CanvasGroup canvasGroup;
    public RectTransform rectTransform;
    public Text text;

    [Range(0, 1)]
    public float moveRange;
    [Range(0, 1)]
    public float alphaRange;

    [Header("勾上就为运行时自动计算曲线")]
    [Header("有空曲线时也自动计算计算曲线")]
    public bool CalculationCurve = false;

    #region 动画曲线参数，以及动画时间参数
    public int startPoint = 200;
    public float keepTime = 1;

    public int moveDistance = 40;
    public float moveTime = 2;
    public AnimationCurve moveAnimationCurve = new AnimationCurve();

    public float alphaTime = 0.5f;
    public AnimationCurve alphaAnimationCurve = new AnimationCurve();
    #endregion

    public void Create(float startMoveRange = 0, float startAlphaRange = 0)
    {
        // The old tweens are only paused before new ones replace them.
        if (alphaTweener != null)
        {
            alphaTweener.Pause();
        }
        if (moveTweener != null)
        {
            moveTweener.Pause();
        }
        if (canvasGroup == null)
        {
            canvasGroup = GetComponent<CanvasGroup>();
            if (canvasGroup == null)
            {
                // A CanvasGroup added here is non-interactive, ignores raycasts and starts
                // invisible.
                canvasGroup = gameObject.AddComponent<CanvasGroup>();
                canvasGroup.interactable = false;
                canvasGroup.blocksRaycasts = false;
                canvasGroup.alpha = 0;
            }
        }
        if(rectTransform== null)
        {
            rectTransform = transform as RectTransform;
        }
        if (text == null)
        {
            text = GetComponentInChildren<Text>();
        }
        moveRange = Mathf.Clamp01(startMoveRange);
        alphaRange = Mathf.Clamp01(startAlphaRange);

        if (CalculationCurve)
        {
            CalculationMoveCurve();
            CalculationAlphaCurve();
        }
        else
        {
            if (moveAnimationCurve.length == 0)
            {
                CalculationMoveCurve();
            }
            if (alphaAnimationCurve.length == 0)
            {
                CalculationAlphaCurve();
            }
        }
        // SetAutoKill(false) keeps the tweens alive so that Restart can replay them. The eased
        // curve shapes the progress, so alpha goes 0→1→1→0.
        alphaTweener = DOTween.To(() => this.alphaRange, f => this.alphaRange = f, 1, moveTime + keepTime).SetEase(alphaAnimationCurve).SetAutoKill(false).OnUpdate(() => this.TweenerUpdate()).Pause();
        moveTweener = DOTween.To(() => this.moveRange, f => this.moveRange = f, 1f, moveTime + keepTime).SetEase(moveAnimationCurve).SetAutoKill(false).Pause();
    }
    #region 初始化曲线参数（可以在运行之前就配置好，动态计算就是为了偷懒）
    public void CalculationAlphaCurve()
    {
        // With alphaTime 0.5, moveTime 2 and keepTime 1, k = 0.5/3 ≈ 0.167, so alpha is fully
        // reached at 0.167 and held until 0.833. The 0.5 cap keeps k at or before 1-k.
        float k = Mathf.Clamp(Mathf.Abs(alphaTime / (moveTime + keepTime)), 0f, 0.5f);
        Keyframe[] keys = new Keyframe[4] {
            new Keyframe(0, 0, 0f, 0f),
            new Keyframe(k, 1, 0f, 0f),
            new Keyframe(1-k, 1, 0, 0),
            new Keyframe(1, 0f, 0f, 0f)
        };
        alphaAnimationCurve.keys = keys;
    }
    public void CalculationMoveCurve()
    {
        // With keepTime 1 and moveTime 2, k ≈ 0.333, so the move ends at 0.667. The start slope k2
        // is 1/0.667 + 3 = 4.5, which makes the move steeper the sooner it ends.
        float k = Mathf.Clamp(Mathf.Abs(keepTime / (moveTime + keepTime)), 0f, 1f);
        float k2 = (1f / (1f - k) + 3);
        Keyframe[] keys = new Keyframe[3] { new Keyframe(0, 0, k2, k2), new Keyframe(1 - k, 1, 0, 0), new Keyframe(1, 1, 0, 0) };
        moveAnimationCurve.keys = keys;
    }
    #endregion

    public void Restart(string txt)
    {
        if (text != null)
        {
            text.text = txt;
        }
        if (moveTweener != null)
            moveTweener.Restart(true, -1);
        if (alphaTweener != null)
            alphaTweener.Restart(true, -1);
    }
    public void TweenerUpdate()
    {
        canvasGroup.alpha = alphaRange;
        var start = startPoint;
        var end = startPoint + moveDistance;
        // With startPoint 200 and moveDistance 40, a moveRange of 0.5 puts y at 220, and x always
        // stays 0.
        rectTransform.anchoredPosition = new Vector2(0, Mathf.Lerp(start, end, moveRange));
    }
}
