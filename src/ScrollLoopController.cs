/*
 * Recycles a fixed set of item views to show a long vertical list. Init collects the ItemModelView
 * children of the ScrollRect content once and hooks scrolling; initWithData sizes the content for
 * the row count, scrolls to the top and forces a Refresh. Refresh finds the first visible row from
 * the content offset, puts view i on row first+i, hides views past the last row and raises
 * onInitializeItem for views whose row changed.
 */
using System.Collections;
using System.Collections.Generic;
using UIBinding;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A vertical list that shows any number of rows with the few item views under the scroll
/// content: the views are moved and handed new rows as the list scrolls. onInitializeItem tells
/// which row (realIndex) a view (wrapIndex) shows now. Rows are as tall as the first view.
/// </summary>
public class ScrollLoopController : MonoBehaviour
{
    public delegate void InitializeItem(ItemModelView item, int wrapIndex, int realIndex);

    public event InitializeItem onInitializeItem;

    private readonly List<ItemModelView> _items = new List<ItemModelView>();
    /// <summary>
    /// Row each view last showed, by wrapIndex; it starts at 0 for every view, so the first Refresh
    /// must be forced.
    /// </summary>
    private int[] _itemRows;
    private ScrollRect _scrollRect;
    private float _rowHeight;
    private int _rowCount;

    public void Init()
    {
        if (_scrollRect != null)
        {
            return;
        }
        _scrollRect = GetComponent<ScrollRect>();
        RectTransform content = _scrollRect.content;
        for (int i = 0; i < content.childCount; i++)
        {
            var item = content.GetChild(i).GetComponent<ItemModelView>();
            if (item != null)
            {
                _items.Add(item);
            }
        }
        _itemRows = new int[_items.Count];
        if (_items.Count > 0)
        {
            _rowHeight = ((RectTransform)_items[0].transform).rect.height;
        }
        _scrollRect.onValueChanged.AddListener(position => Refresh(false));
    }

    public void initWithData(IList data)
    {
        Init();
        _rowCount = data.Count;
        RectTransform content = _scrollRect.content;
        // Content height is rows times row height, e.g. 50 rows of height 80 give 4000.
        content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, _rowCount * _rowHeight);
        content.anchoredPosition = new Vector2(content.anchoredPosition.x, 0f);
        Refresh(true);
    }

    private void Refresh(bool force)
    {
        if (_items.Count == 0 || _rowHeight <= 0f)
        {
            return;
        }
        // E.g. offset 250, row height 80, 50 rows, 8 views: floor(3.125) is 3, inside 0..42, so
        // the views show rows 3 to 10.
        int firstRow = Mathf.Clamp(Mathf.FloorToInt(_scrollRect.content.anchoredPosition.y / _rowHeight), 0, Mathf.Max(0, _rowCount - _items.Count));
        for (int wrapIndex = 0; wrapIndex < _items.Count; wrapIndex++)
        {
            ItemModelView item = _items[wrapIndex];
            int row = firstRow + wrapIndex;
            bool visible = row < _rowCount;
            item.gameObject.SetActive(visible);
            // Unforced refreshes skip views already on their row, so plain scrolling raises the
            // event only for views that move to a new row.
            if (!visible || (!force && _itemRows[wrapIndex] == row))
            {
                continue;
            }
            _itemRows[wrapIndex] = row;
            var rect = (RectTransform)item.transform;
            rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, -row * _rowHeight);
            if (onInitializeItem != null)
            {
                onInitializeItem(item, wrapIndex, row);
            }
        }
    }
}
