using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Vertical layout that stacks its children in reverse order: the last child first from the top,
/// the first child last. Children keep their own sizes.
/// </summary>
public class ReverseVerticalLayoutGroup : LayoutGroup
{
    [SerializeField]
    protected float m_Spacing;

    public float spacing
    {
        get { return m_Spacing; }
        set { SetProperty(ref m_Spacing, value); }
    }

    /// <summary>
    /// Lays the children out again, e.g. after padding was changed in place.
    /// </summary>
    public void ReBuild()
    {
        LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
    }

    public override void CalculateLayoutInputHorizontal()
    {
        base.CalculateLayoutInputHorizontal();
        float width = 0f;
        foreach (RectTransform child in rectChildren)
        {
            width = Mathf.Max(width, child.rect.width);
        }
        float total = width + padding.horizontal;
        SetLayoutInputForAxis(total, total, 0f, 0);
    }

    public override void CalculateLayoutInputVertical()
    {
        float total = padding.vertical;
        for (int i = 0; i < rectChildren.Count; i++)
        {
            total += rectChildren[i].rect.height + (i > 0 ? m_Spacing : 0f);
        }
        SetLayoutInputForAxis(total, total, 0f, 1);
    }

    public override void SetLayoutHorizontal()
    {
        foreach (RectTransform child in rectChildren)
        {
            float width = child.rect.width;
            SetChildAlongAxis(child, 0, GetStartOffset(0, width), width);
        }
    }

    public override void SetLayoutVertical()
    {
        float pos = GetStartOffset(1, GetTotalPreferredSize(1) - padding.vertical);
        for (int i = rectChildren.Count - 1; i >= 0; i--)
        {
            RectTransform child = rectChildren[i];
            float height = child.rect.height;
            SetChildAlongAxis(child, 1, pos, height);
            pos += height + m_Spacing;
        }
    }
}
