/*
 * Lays child rects out in two columns in snake order: left to right on even rows, right to left on
 * odd rows. Each child's "Line" object is sized and rotated into a connector toward the next item.
 * The layout system calls CalculateLayoutInputVertical for the height, then SetLayoutHorizontal to
 * fix anchors and sizes, then SetLayoutVertical to place children. PlaceLine runs in that last
 * pass and reads the item sizes set by the horizontal pass.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 长排列布局
/// </summary>
public class LinearGrid : LayoutGroup
{

    [SerializeField] protected Vector2 m_CellSize = new Vector2(100, 100); // 单元格尺寸

    [SerializeField] protected Vector2 m_Spacing = Vector2.zero; // 格子之间的x和y轴上的间距 

    /// <summary>
    /// Not serialized or exposed and never reassigned here, so the grid has two columns.
    /// </summary>
    private int m_Columns = 2; // 列数

    [Header("线条微调参数")]
    public float lineAnchorOffset = 10f;
    public float lineSizeOffset = 20f;
    
    public Vector2 cellSize { get { return m_CellSize; } set { SetProperty(ref m_CellSize, value); } }

    public Vector2 spacing { get { return m_Spacing; } set { SetProperty(ref m_Spacing, value); } }

    public override void CalculateLayoutInputVertical()
    {
        // 4 children give ceil(1.999)=2 rows, and 5 give ceil(2.499)=3. With cell height 100 and
        // spacing 20, three rows need 340 plus padding, reported as both min and preferred size
        // with flexible -1.
        int rows = Mathf.CeilToInt(rectChildren.Count / (float)m_Columns - 0.001f);
        float minSpace = padding.vertical + (cellSize.y + spacing.y) * rows - spacing.y;
        SetLayoutInputForAxis(minSpace, minSpace, -1, 1);
    }

    public override void SetLayoutHorizontal()
    {
        SetCellsAlongAxis(0);
    }

    public override void SetLayoutVertical()
    {
        SetCellsAlongAxis(1);
    }

    private void SetCellsAlongAxis(int axis)
    {
        if (axis == 0)
        {
            // Only set the sizes when invoked for horizontal axis, not the positions.
            for (int i = 0; i < rectChildren.Count; i++)
            { 
                RectTransform rect = rectChildren[i];
                // Registering with m_Tracker marks these properties as driven by this layout.
                // Anchors go to the top-left corner and every child gets exactly cellSize;
                // positions wait for the vertical pass.
                m_Tracker.Add(this, rect,
                              DrivenTransformProperties.Anchors |
                              DrivenTransformProperties.AnchoredPosition |
                              DrivenTransformProperties.SizeDelta);

                rect.anchorMin = Vector2.up;
                rect.anchorMax = Vector2.up;
                rect.sizeDelta = cellSize;
            }
            return;
        }
        int rows = 1;
        int cols = 1;

        cols = m_Columns;
        rows = Mathf.CeilToInt(rectChildren.Count / (float)cols - 0.001f);

        int actualCellCountX = cols;
        int actualCellCountY = rows;
        int posXCount = Mathf.Clamp(cols, 1, rectChildren.Count); 
        int posYCount = Mathf.Clamp(rows, 1, Mathf.CeilToInt(rectChildren.Count / (float)actualCellCountX));

        Vector2 requiredSpace = new Vector2(
            posXCount * cellSize.x + (posXCount - 1) * spacing.x,
            posYCount * cellSize.y + (posYCount - 1) * spacing.y
            );
        // GetStartOffset aligns the occupied block inside the padded rect by childAlignment. With
        // cell 100, spacing 20 and 5 children, the block is 220 by 340.
        Vector2 startOffset = new Vector2(
                GetStartOffset(0, requiredSpace.x),
                GetStartOffset(1, requiredSpace.y)
                );


        for (int i = 0; i < rectChildren.Count; i++)
        {
            int positionX = i % actualCellCountX;
            int positionY = i / actualCellCountX;
            // On odd rows the index shifts by one, which with two columns swaps them: i=2 lands in
            // column 1 and i=3 in column 0, so the chain continues below where the previous row
            // ended.
            if(positionY % 2 == 1){
                positionX = (i+1) % actualCellCountX;
            }
            //反向逻辑
            SetChildAlongAxis(rectChildren[i], 0, startOffset.x + (cellSize[0] + spacing[0]) * positionX, cellSize[0]);
            SetChildAlongAxis(rectChildren[i], 1, startOffset.y + (cellSize[1] + spacing[1]) * positionY, cellSize[1]);
            PlaceLine(i);
        }
    }

    private void PlaceLine(int index)
    {
        // Each child is expected to hold a child named "Line". The left-centre pivot makes the
        // line rotate about its starting point.
        Transform item = rectChildren[index].transform;
        Transform line = TransformHelper.FindChild(item, "Line");
        RectTransform lineRect = line.GetComponent<RectTransform>();
        RectTransform itemRect = rectChildren[index];
        lineRect.pivot = new Vector2(0, 0.5f);
        lineRect.anchoredPosition = Vector2.zero;
        Vector2 size = lineRect.sizeDelta;
        int lin = index / m_Columns;
        int col = index % m_Columns; 
        // The connector follows the snake. An even row's first item points right, an odd row's
        // first item points left (180°), and each row's second item points down (-90°). Length is
        // the gap plus lineSizeOffset, starting lineAnchorOffset inside the item's edge.
        if (lin % 2 == 0)
        {
            if (col == 0)
            {
                size.x = spacing.x + lineSizeOffset;
                lineRect.rotation = Quaternion.Euler(Vector3.zero);
                lineRect.anchoredPosition = new Vector2(itemRect.sizeDelta.x / 2- lineAnchorOffset, 0);
            }
            else
            {
                size.x = spacing.y + lineSizeOffset;
                lineRect.rotation = Quaternion.Euler(new Vector3(0, 0, -90));
                lineRect.anchoredPosition = new Vector2(0, -itemRect.sizeDelta.y / 2 + lineAnchorOffset);
            }
        }
        else
        {
            if (col == 0)
            {
                size.x = spacing.x + lineSizeOffset;
                lineRect.rotation = Quaternion.Euler(new Vector3(0, 0, 180));
                lineRect.anchoredPosition = new Vector2(-itemRect.sizeDelta.x / 2 + lineAnchorOffset, 0);
            }
            else
            {
                size.x = spacing.y + lineSizeOffset;
                lineRect.rotation = Quaternion.Euler(new Vector3(0, 0, -90));
                lineRect.anchoredPosition = new Vector2(0, -itemRect.sizeDelta.y / 2 + lineAnchorOffset);
            }
        }
		
        lineRect.sizeDelta = size; 
		
    }
}
